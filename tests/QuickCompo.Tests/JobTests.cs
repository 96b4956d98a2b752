/*
 * Runs each job of the game end to end on a GameManager built over the shared game instance: the
 * doors, the menu keys, the high-score table, ball waves and clicks, cards, and saving a score
 * after a lost game. Helpers imported from TheGame step the scenes, click and type into them, and
 * read private members by name. Tests that depend on the saved table clear it first, because the
 * save folder stays on disk between runs.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xunit;
using static QuickCompo.Tests.TheGame;

namespace QuickCompo.Tests
{
    /// <summary>
    /// Each job of the game, through the scenes as GameManager runs them.
    /// </summary>
    public class JobTests
    {
        [Fact]
        public void Start_DoorsWaitThenOpenOntoTheMenu()
        {
            GameManager gameman = new GameManager(Instance);
            // After 220 updates the doors are still showing, and the 221st switches GameManager to
            // the main menu.
            for (int i = 0; i < 220; i++)
                gameman.Update(Instance);
            Assert.IsType<DoorScene>(gameman.m_currentScene);
            gameman.Update(Instance);
            Assert.IsType<MainMenuScene>(gameman.m_currentScene);
        }

        [Fact]
        public void MainMenu_KeysWrapTheSelectionToggleMusicAndChooseEntries()
        {
            GameManager gameman = new GameManager(Instance);
            // The menu is made the current scene, so the scene it picks replaces it inside
            // gameman.
            Scene menu = gameman.m_currentScene = new MainMenuScene(gameman);
            // V toggles the music. The first release stops it and the second plays it again.
            Release(menu, Keys.V);
            Assert.Equal(MediaState.Stopped, MediaPlayer.State);
            Release(menu, Keys.V);
            Assert.Equal(MediaState.Playing, MediaPlayer.State);

            // Escape, and Enter on the entries these arrow releases leave selected, each report an
            // exit. After the last Up, Enter starts a PlayScene instead.
            Release(menu, Keys.Escape);
            Assert.True(Exited());
            Release(menu, Keys.Down);
            Release(menu, Keys.Enter);
            Assert.True(Exited());
            Release(menu, Keys.Down);
            Release(menu, Keys.Up);
            Release(menu, Keys.Enter);
            Assert.True(Exited());
            Release(menu, Keys.Up);
            Release(menu, Keys.Enter);
            Assert.False(Exited());
            Assert.IsType<PlayScene>(gameman.m_currentScene);
        }

        [Fact]
        public void HighScoreTable_ShowsSavedRowsBestFirst()
        {
            GameManager gameman = new GameManager(Instance);
            ClearScores();
            // With no saved scores, HSList stays null rather than holding an empty list.
            Assert.Null(Get<List<HighScore>>(new MainMenuScene(gameman), "HSList"));

            new LoadSaveData().SaveHighScores(new List<HighScore> {
                new HighScore { Nick = "B", Score = 50 }, new HighScore { Nick = "A", Score = 80 } });
            // The rows were saved B (50) before A (80), yet they come back A first.
            List<HighScore> rows = Get<List<HighScore>>(new MainMenuScene(gameman), "HSList");
            Assert.Equal(new[] { "A", "B" }, rows.Select(hs => hs.Nick));
        }

        [Fact]
        public void Play_WavesReachTheCentreClicksSendBallsAwayAndLevelFourAddsAHole()
        {
            PlayScene play = StartPlay(new GameManager(Instance));
            Hole hole1 = Get<Hole>(play.m_BallsAndHoles, "m_Hole1");
            // A thousand lives keep wrong-coloured arrivals from ending the game during the test.
            hole1.m_iLives = 1000;
            Run(play, 300);
            List<Ball> balls = Get<List<Ball>>(hole1, "m_Particles");
            Assert.Equal(3, balls.Count);

            // The wave arrives within 300 updates; each ball scores 5 or costs a life.
            Run(play, 299);
            Assert.Empty(balls);
            // Each of the three balls adds 5 points or costs a life, so the sum is always 15. For
            // example, two matches and one miss give 10 + 5 × 1.
            Assert.Equal(15, play.m_BallsAndHoles.m_iPoints + 5 * (1000 - hole1.m_iLives));

            Run(play, 1);
            Ball clicked = balls[0];
            // Clicking a ball's own position hits it, and within 30 updates it has left the hole's
            // list.
            Click(play, (int)clicked.m_v2Position.X, (int)clicked.m_v2Position.Y);
            Run(play, 30);
            Assert.DoesNotContain(clicked, balls);

            // The earlier runs add up to 630 updates, so the total reaches 10800, and PlayScene's
            // level becomes 1 + 10800 / 3600 = 4.
            Run(play, 3 * 3600 - 630);
            Assert.Equal(4, play.m_iLevel);
            Assert.True(Get<bool>(play.m_BallsAndHoles, "bDosAgujeros"));
        }

        [Fact]
        public void Cards_FlyInAreCollectedSelectedPlayedOnAHoleAndDropped()
        {
            PlayScene play = StartPlay(new GameManager(Instance));
            Hole hole1 = Get<Hole>(play.m_BallsAndHoles, "m_Hole1");
            hole1.m_iLives = 1000;
            // At 12 s the first card type comes in, with its text.
            Run(play, 720);
            // 720 updates make 12 whole seconds, which is the value PlayScene passes to
            // ComboManager.Update as frames / 60.
            Assert.Contains("Cambia Color", play.m_Combos.GetComboText(play.m_Combos.CheckNewCombo()));

            List<Combo> obtained = Get<List<Combo>>(play.m_Combos, "m_vObtainedCombos");
            Vector2 card = Get<Vector2>(Get<List<Combo>>(play.m_Combos, "m_vCombos").Last(), "m_Location");
            // Clicking 30 px inside the newest card's location collects it into m_vObtainedCombos.
            Click(play, (int)card.X + 30, (int)card.Y + 30);
            Assert.Single(obtained);

            // Releasing 1 selects the first obtained card, and CheckForCombo then gives its type,
            // 0, which LeftClick plays as ChangeColor.
            Type(play, Keys.D1);
            Assert.Equal(0, play.m_Combos.CheckForCombo());
            // (105, 105) lies near the first hole's centre. The card is played there, and
            // ComboDone clears the selection back to -1.
            Click(play, 105, 105);
            Assert.Equal(-1, play.m_Combos.CheckForCombo());
            List<Ball> balls = Get<List<Ball>>(hole1, "m_Particles");
            Assert.NotEmpty(balls);
            Assert.All(balls, ball => Assert.Equal(hole1.m_ColorCenter, ball.m_Color));

            // Six seconds later a new card has arrived. The list holds just this one after it is
            // collected, which shows that the played card was used up.
            Run(play, 360);
            card = Get<Vector2>(Get<List<Combo>>(play.m_Combos, "m_vCombos").Last(), "m_Location");
            Click(play, (int)card.X + 30, (int)card.Y + 30);
            Run(play, 1);
            Assert.Single(obtained);
            // The click with true goes to ComboManager.RightClick on the first slot, at (35, 530)
            // plus 30, and drops the card.
            Click(play, 35 + 30, 530 + 30, true);
            Run(play, 1);
            Assert.Empty(obtained);
        }

        [Fact]
        public void GameOver_AQualifyingScoreIsSavedUnderTheTypedNick()
        {
            ClearScores();
            GameManager gameman = new GameManager(Instance);
            PlayScene LoseAGame()
            {
                // The shared gameman is passed in, so the loss sets its GameOver and Score.
                PlayScene lost = StartPlay(gameman);
                Run(lost, 1);
                // No ball is black, so the first to arrive takes the last life.
                Hole hole1 = Get<Hole>(lost.m_BallsAndHoles, "m_Hole1");
                hole1.m_ColorCenter = Color.Black;
                hole1.m_iLives = 1;
                Run(lost, 600);
                return lost;
            }
            PlayScene play = LoseAGame();
            Assert.True(gameman.GameOver);
            Assert.Equal(play.m_BallsAndHoles.m_iPoints, gameman.Score);

            // The table was cleared, so GetLowScore is -1 and any score qualifies. Enter with an
            // empty nick is therefore ignored.
            Type(play, Keys.Enter);
            Assert.Same(play, gameman.m_currentScene);
            // Q then C give "QC", and Back leaves "Q". D1 is not a letter, so it is ignored, and
            // Enter saves "Q" and opens the main menu.
            foreach (Keys key in new[] { Keys.Q, Keys.C, Keys.Back, Keys.D1, Keys.Enter })
                Type(play, key);
            List<HighScore> rows = Get<List<HighScore>>(gameman.m_currentScene, "HSList");
            Assert.Equal("Q", rows.Single().Nick);

            // With a full table that the score does not beat, Enter alone goes back to the menu.
            for (int i = 0; i < 9; i++)
                new LoadSaveData().InsertScore(new HighScore { Nick = "Z", Score = 100 });
            // Nine rows of 100 plus Q's row make ten. A high score needs Score strictly above
            // GetLowScore, and the test relies on this loss, set up like the first, not beating
            // that.
            Type(LoseAGame(), Keys.Enter);
            Assert.IsType<MainMenuScene>(gameman.m_currentScene);
        }
    }
}
