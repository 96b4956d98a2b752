using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace QuickCompo
{
    /// <summary>
    /// The game itself: drives the holes and the cards, turns clicks and keys into their calls and,
    /// once a hole is destroyed, takes a nick for the high-score table.
    /// </summary>
    internal class PlayScene : Scene
    {
        public BallAndHoleManager m_BallsAndHoles;
        public ComboManager m_Combos;
        private MouseState m_OldMouse;

        // Updates since the game started, 60 to a second.
        private int m_iFrames;
        public int m_iLevel;

        private bool m_bHighScore;
        private string m_Nick;

        public PlayScene(GameManager gameman) : base(gameman)
        {
            m_background = gameman.m_theGame.Content.Load<Texture2D>("BG/MainMenuBG");
            m_BallsAndHoles = new BallAndHoleManager(gameman.m_theGame.Content);

            // The index in the list is the card type.
            List<Texture2D> cards = new List<Texture2D>();
            for (int i = 0; i < 11; i++)
                cards.Add(gameman.m_theGame.Content.Load<Texture2D>("Sprite/Card" + i));
            m_Combos = new ComboManager(cards);

            m_iFrames = 0;
            m_iLevel = 1;
            m_Nick = "";
            gameman.GameOver = false;
        }

        public override void Update(Game1 theGame)
        {
            if (!m_theGameMan.GameOver)
            {
                m_iFrames++;
                // One level more every minute, up to 7, the last one Hole.Update judges.
                m_iLevel = Math.Min(1 + m_iFrames / 3600, 7);
                m_BallsAndHoles.Update(m_iLevel);
                m_Combos.Update(m_iFrames / 60);

                if (m_BallsAndHoles.GameOver)
                {
                    m_theGameMan.Score = m_BallsAndHoles.m_iPoints;
                    m_theGameMan.GameOver = true;
                    m_bHighScore = m_theGameMan.Score > Loader.GetLowScore();
                }
            }
            HandleInput(theGame);
        }

        public override void HandleInput(Game1 theGame)
        {
            HandleInput(Mouse.GetState(), Keyboard.GetState());
        }

        /// <summary>
        /// Mouse buttons act when they go down, keys when they are released, as in the menu.
        /// </summary>
        public void HandleInput(MouseState mouse, KeyboardState newState)
        {
            if (m_theGameMan.GameOver)
            {
                foreach (Keys key in oldState.GetPressedKeys())
                    if (newState.IsKeyUp(key))
                        TypeNick(key);
            }
            else
            {
                if (mouse.LeftButton == ButtonState.Pressed && m_OldMouse.LeftButton == ButtonState.Released)
                    LeftClick(mouse.X, mouse.Y);
                if (mouse.RightButton == ButtonState.Pressed && m_OldMouse.RightButton == ButtonState.Released)
                    m_Combos.RightClick(mouse.X, mouse.Y);
                for (int i = 1; i <= 5; i++)
                    if (newState.IsKeyUp(Keys.D0 + i) && oldState.IsKeyDown(Keys.D0 + i))
                        m_Combos.NumberPress(i);
            }
            oldState = newState;
            m_OldMouse = mouse;
        }

        /// <summary>
        /// Plays the selected card at the point, or with none selected sends balls away and
        /// collects or selects a card. Card types follow ComboManager.GetComboText, less one.
        /// </summary>
        private void LeftClick(int x, int y)
        {
            Vector2 point = new Vector2(x, y);
            switch (m_Combos.CheckForCombo())
            {
                case -1:
                    m_BallsAndHoles.CheckBall(x, y);
                    m_Combos.CheckClick(x, y);
                    return;
                case 0: m_BallsAndHoles.ChangeColor(point); break;
                case 1: m_BallsAndHoles.ChangeShape(point); break;
                case 2: m_BallsAndHoles.PointsX10(point); break;
                case 3: m_BallsAndHoles.ExtraLife(point); break;
                case 4: m_BallsAndHoles.PauseBalls(point); break;
                case 5: m_BallsAndHoles.SlowBalls(point); break;
                case 6: m_BallsAndHoles.Chaos(point); break;
                case 7: m_BallsAndHoles.NextCardMultiple(); break;
                case 8: m_BallsAndHoles.SuckBalls(point); break;
                case 9: m_BallsAndHoles.BallHitCombo(point); break;
                case 10: m_Combos.MoreCards(); break;
            }
            m_Combos.ComboDone();
        }

        /// <summary>
        /// After the game: letters and Back edit a qualifying nick, and Enter saves it, if any,
        /// and goes back to the menu.
        /// </summary>
        private void TypeNick(Keys key)
        {
            if (key == Keys.Enter && !(m_bHighScore && m_Nick.Length == 0))
            {
                if (m_bHighScore)
                    Loader.InsertScore(new HighScore { Nick = m_Nick, Score = m_theGameMan.Score });
                m_theGameMan.m_currentScene = new MainMenuScene(m_theGameMan);
            }
            else if (m_bHighScore && key >= Keys.A && key <= Keys.Z)
                m_Nick += key.ToString();
            else if (m_bHighScore && key == Keys.Back && m_Nick.Length > 0)
                m_Nick = m_Nick.Substring(0, m_Nick.Length - 1);
        }

        public override void Draw(Game1 theGame)
        {
            SpriteBatch spriteBatch = theGame.m_SpriteBatch;
            spriteBatch.Draw(m_background, Vector2.Zero, Color.White);
            m_BallsAndHoles.Draw(spriteBatch);
            m_Combos.Draw(spriteBatch);
            spriteBatch.DrawString(theGame.m_Font, "Points: " + m_BallsAndHoles.m_iPoints + "   Level: " + m_iLevel,
                new Vector2(580, 10), Color.White);

            int newCombo = m_Combos.CheckNewCombo();
            if (newCombo != -1)
                spriteBatch.DrawString(theGame.m_Font, m_Combos.GetComboText(newCombo), new Vector2(0, 400), Color.White);

            if (m_theGameMan.GameOver)
            {
                string text = "GAME OVER\n\nPoints: " + m_theGameMan.Score + "\n\n";
                if (m_bHighScore)
                    text += "New high score! Type your nick: " + m_Nick + "_\nEnter saves it";
                else
                    text += "Press Enter";
                spriteBatch.DrawString(theGame.m_Font, text, new Vector2(250, 220), Color.Yellow);
            }
        }
    }
}
