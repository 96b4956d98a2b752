/*
 * Checks the rules that the jobs rest on, one at a time and outside any scene: LoadSaveData's
 * ten-row table, where a card lands, how a Hole scores or loses lives, ball hits and arrival, and
 * the card texts. Holes are built directly from content, and balls are put into a hole's
 * m_Particles by hand. This lets each rule be traced with fixed positions and colours.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;
using static QuickCompo.Tests.TheGame;

namespace QuickCompo.Tests
{
    /// <summary>
    /// The rules the jobs rest on: the high-score table, cards on holes, balls at the centre.
    /// </summary>
    public class RuleTests
    {
        static List<Texture2D> BallTextures()
        {
            // Loads the six ball sprites that a Hole is built with.
            return new[] { "Ball", "Ball1", "Ball2", "Ball3", "BallShine", "BallShadow" }
                .Select(name => Instance.Content.Load<Texture2D>("Sprite/" + name)).ToList();
        }

        // A hole at the origin has its centre at (100, 100); the ball is put in it by hand.
        static Ball AddBall(Hole hole, Vector2 position, Color color)
        {
            // The 0.6 is the move length that a missed click leaves in m_v2MoveTo, and (100, 100)
            // is the centre the ball heads for.
            Ball ball = new Ball(null, position, 0.6f, 0, 0, color, 1, 5, new Vector2(100, 100), null, null, 0);
            // Adding the ball straight to m_Particles lets Update and CheckBall find it without
            // waiting for a wave.
            Get<List<Ball>>(hole, "m_Particles").Add(ball);
            return ball;
        }

        [Fact]
        public void LoadSaveData_InsertKeepsTenRowsBestFirstWithTiesBelow()
        {
            ClearScores();
            LoadSaveData loader = new LoadSaveData();
            // An empty table gives -1, so any score of 0 or more beats it.
            Assert.Equal(-1, loader.GetLowScore());
            // Scores 10 to 110 make eleven rows, but only ten are kept, so 10 falls off.
            for (int i = 1; i <= 11; i++)
                loader.InsertScore(new HighScore { Nick = "P" + i, Score = i * 10 });
            // The tie goes below the existing 50 at index 7 and pushes 20 out, which leaves 30 as
            // the lowest score.
            loader.InsertScore(new HighScore { Nick = "Tie", Score = 50 });

            List<HighScore> rows;
            loader.LoadHighScores(out rows);
            Assert.Equal(new[] { 110, 100, 90, 80, 70, 60, 50, 50, 40, 30 }, rows.Select(hs => hs.Score));
            Assert.Equal("Tie", rows[7].Nick);
            Assert.Equal(30, loader.GetLowScore());
            int best;
            loader.GetPoints(rows[0], out best);
            Assert.Equal(110, best);
        }

        [Fact]
        public void Cards_PlayedOnAHoleOrAfterMultipleOnBoth()
        {
            BallAndHoleManager manager = new BallAndHoleManager(Instance.Content);
            // Update(4) brings in m_Hole2, so both holes can be tested.
            manager.Update(4);
            Hole hole1 = Get<Hole>(manager, "m_Hole1");
            Hole hole2 = Get<Hole>(manager, "m_Hole2");
            Ball ball1 = AddBall(hole1, new Vector2(50, 50), Color.Pink);
            Ball ball2 = AddBall(hole2, new Vector2(50, 50), Color.Pink);
            hole1.m_ColorCenter = hole2.m_ColorCenter = Color.Red;

            // (790, 590) is on neither hole, so a plain card there changes nothing. (105, 105)
            // turns only the first hole's balls to its centre colour.
            manager.ChangeColor(new Vector2(790, 590));
            Assert.Equal(Color.Pink, ball1.m_Color);
            manager.ChangeColor(new Vector2(105, 105));
            Assert.Equal(Color.Red, ball1.m_Color);
            Assert.Equal(Color.Pink, ball2.m_Color);

            // After NextCardMultiple, the next card reaches both holes even from a point on
            // neither, and each goes from 1 life to 2.
            manager.NextCardMultiple();
            hole1.m_iLives = hole2.m_iLives = 1;
            manager.ExtraLife(new Vector2(790, 590));
            Assert.Equal(2, hole1.m_iLives);
            Assert.Equal(2, hole2.m_iLives);
        }

        [Fact]
        public void Hole_ABallAtTheCentreScoresOrCostsALife()
        {
            Hole hole = new Hole(Instance.Content, BallTextures(), Vector2.Zero);
            hole.m_ColorCenter = Color.Red;
            // The ball starts 10 px above the centre and arrives within 20 updates, and its
            // matching colour scores 5.
            AddBall(hole, new Vector2(100, 90), Color.Red);
            for (int i = 0; i < 20; i++)
                hole.Update(1);
            Assert.Equal(5, hole.HarvestPoints());

            // PointsX10 makes the next matching arrival worth 50. The blue ball costs a life
            // instead, which leaves 2.
            hole.PointsX10();
            AddBall(hole, new Vector2(100, 90), Color.Red);
            AddBall(hole, new Vector2(100, 90), Color.Blue);
            for (int i = 0; i < 20; i++)
                hole.Update(1);
            // The result is 50 and not 55, so HarvestPoints returns only the points earned since
            // the last harvest.
            Assert.Equal(50, hole.HarvestPoints());
            Assert.Equal(2, hole.m_iLives);
            Assert.False(hole.HoleDestroyed());

            // With one life left, a wrong-coloured arrival destroys the hole.
            hole.m_iLives = 1;
            AddBall(hole, new Vector2(100, 90), Color.Blue);
            for (int i = 0; i < 20; i++)
                hole.Update(1);
            Assert.True(hole.HoleDestroyed());
        }

        [Fact]
        public void Hole_ClickHitsTheBallAsDrawnAndLevelSevenBallsKeepTheirShape()
        {
            Hole hole = new Hole(Instance.Content, BallTextures(), Vector2.Zero);
            Ball ball = AddBall(hole, new Vector2(100, 50), Color.Red);
            // A click 20 px right of and below the ball misses and leaves the move length at 0.6.
            // One 15 px left of and above it hits, giving a move of 30 pointing up, away from the
            // centre below.
            hole.CheckBall(120, 70);
            Assert.Equal(0.6f, ball.m_v2MoveTo.Length(), 3);
            hole.CheckBall(85, 35);
            Assert.Equal(30f, ball.m_v2MoveTo.Length(), 3);
            Assert.True(ball.m_v2MoveTo.Y < 0);

            hole = new Hole(Instance.Content, BallTextures(), Vector2.Zero);
            // With m_iBallCreationCounter at 1, a single Update at level 7 brings in three balls,
            // and every one of them has m_iNumText 1.
            hole.m_iBallCreationCounter = 1;
            hole.Update(7);
            List<Ball> balls = Get<List<Ball>>(hole, "m_Particles");
            Assert.Equal(3, balls.Count);
            Assert.All(balls, b => Assert.Equal(1, b.m_iNumText));
        }

        [Fact]
        public void Ball_ArrivesOnlyAtTheCentreEvenWhenFast()
        {
            Vector2 centre = new Vector2(100, 100);
            Ball above = new Ball(null, new Vector2(100, 0), 0.6f, 0, 0, Color.Red, 1, 5, centre, null, null, 0);
            // The ball is 100 px from the centre, so its first step reports no arrival (0).
            Assert.Equal(0, above.Update());

            Ball fast = new Ball(null, new Vector2(0, 0), 0.6f, 0, 0, Color.Red, 1, 5, centre, null, null, 0);
            // Even at ten times the speed, the ball is within 6 px of the centre once Update
            // returns non-zero, and that happens within 40 steps.
            fast.m_SpeedComboMod = 10;
            for (int i = 0; i < 40 && fast.Update() == 0; i++)
                ;
            Assert.True(Vector2.Distance(fast.m_v2Position, centre) < 6);
        }

        [Fact]
        public void ComboManager_NewCardsShowTheirOwnTextAndMoreCardsWearsOff()
        {
            List<Texture2D> cards = Enumerable.Range(0, 11)
                .Select(i => Instance.Content.Load<Texture2D>("Sprite/Card" + i)).ToList();
            ComboManager combos = new ComboManager(cards);
            List<string> texts = new List<string>();
            // Seconds 0 to 132 (11 × 12) are fed in as whole seconds, the same way PlayScene
            // passes frames / 60, and each newly shown card text is recorded.
            for (int second = 0; second <= 11 * 12; second++)
            {
                combos.Update(second);
                if (combos.CheckNewCombo() != -1)
                    texts.Add(combos.GetComboText(combos.CheckNewCombo()));
            }
            Assert.Contains("Cambia Color", texts.First());
            Assert.Contains("Mas Cartas", texts.Last());

            // A second Mas Cartas while the first lasts leaves the gap as it was once both end.
            combos.MoreCards();
            combos.MoreCards();
            // Every one of the 3601 calls passes the same second, 200, and afterwards
            // m_TimeMultiple must read 5 again.
            for (int i = 0; i <= 3600; i++)
                combos.Update(200);
            Assert.Equal(5, Get<int>(combos, "m_TimeMultiple"));
        }
    }
}
