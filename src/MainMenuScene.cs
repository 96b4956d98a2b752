/*
 * Runs the main menu: the constructor loads the background, three spotlights, looping menu music,
 * the Play and Exit entries, saved high scores and a font. Each frame Update advances the
 * spotlights and entries, then HandleInput compares the keyboard with the previous frame's state
 * and acts on released keys. Draw paints the background, spotlights, stacked entries and a
 * two-column high-score table. Choosing Play replaces the game manager's current scene with a new
 * PlayScene.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System;
using System.Collections.Generic;
using System.Linq;


namespace QuickCompo
{
    internal class MainMenuScene : Scene
    {
        #region Variables
        // Logic Variables
        private int EntrySelected = 0;
        /// <summary>
        /// True while the V key has turned the music off.
        /// </summary>
        private bool stopped = false;

        // Components
        private List<Spotlight> m_vSpotlights;
        private List<MenuEntry> m_vMenuEntries;

        // Highscores
        private List<HighScore> HSList;

        // Draw things
        SpriteFont font;
        #endregion
        
        public MainMenuScene(GameManager gameman) : base(gameman)
        {
            m_background = gameman.m_theGame.Content.Load<Texture2D>("BG/MainMenuBG");
            m_vSpotlights = new List<Spotlight>();
            // All three spotlights share one texture and differ only in their first and last
            // constructor arguments.
            m_vSpotlights.Add(new Spotlight(0.015f, gameman.m_theGame.Content.Load<Texture2D>("Sprite/White"), 1));
            m_vSpotlights.Add(new Spotlight(-0.02f, gameman.m_theGame.Content.Load<Texture2D>("Sprite/White"), 2));
            m_vSpotlights.Add(new Spotlight(0.025f, gameman.m_theGame.Content.Load<Texture2D>("Sprite/White"), 3));

            songBG = gameman.m_theGame.Content.Load<Song>("Music/Menu1");
            // Set before Play so the menu song loops.
            MediaPlayer.IsRepeating = true;
            MediaPlayer.Play(songBG);

            m_vMenuEntries = new List<MenuEntry>();
            m_vMenuEntries.Add(new MenuEntry("Play"));
            m_vMenuEntries.Add(new MenuEntry("Exit"));

            Loader.LoadHighScores(out HSList);

            font = gameman.m_theGame.Content.Load<SpriteFont>("SpriteFont1");
        }
        public override void Update(Game1 theGame)
        {
            for (int i = 0; i < m_vSpotlights.Count; i++)
            {
                m_vSpotlights[i].Update();
            }
            for (int i = 0; i < m_vMenuEntries.Count; i++)
            {
                // Only the entry at EntrySelected receives true.
                m_vMenuEntries[i].Update((i == EntrySelected), theGame);
            }

            // Input runs after the updates, so a selection change reaches the entries on the next
            // frame.
            HandleInput(theGame);
        }

        public override void HandleInput(Game1 theGame)
        {
            KeyboardState newState = Keyboard.GetState();

            // Keys act on release: up now but down last frame, so holding a key triggers once;
            // oldState is inherited from Scene.
            if (newState.IsKeyUp(Keys.Escape) && oldState.IsKeyDown(Keys.Escape))
            {
                System.Console.WriteLine("Escape pressed. HERE");
                m_theGameMan.m_theGame.Exit();
            }
            if (newState.IsKeyUp(Keys.Up) && oldState.IsKeyDown(Keys.Up))
            {
                EntrySelected--;
                // Wraps to the last entry: with two entries, Up from 0 gives -1, which becomes 1.
                if (EntrySelected < 0)
                    EntrySelected = m_vMenuEntries.Count() - 1;

            }
            if (newState.IsKeyUp(Keys.Down) && oldState.IsKeyDown(Keys.Down))
            {
                EntrySelected++;
                // Wraps to the first entry: Down from 1 gives 2, which becomes 0.
                if (EntrySelected > m_vMenuEntries.Count() - 1)
                    EntrySelected = 0;
            }

            if (newState.IsKeyUp(Keys.V) && oldState.IsKeyDown(Keys.V))
            {
                if (!stopped)
                {
                    stopped = true;
                    MediaPlayer.Stop();
                }
                else
                {
                    stopped = false;
                    MediaPlayer.Play(songBG);
                }
            }

            if (newState.IsKeyUp(Keys.Enter) && oldState.IsKeyDown(Keys.Enter))
            {
                // Every index other than 0 exits the game.
                if (EntrySelected == 0)
                    m_theGameMan.m_currentScene = new PlayScene(m_theGameMan);
                else
                    m_theGameMan.m_theGame.Exit();
            }
            // Must run last so the next frame compares against this frame's keys; without it
            // release detection breaks.
            oldState = newState;
        }

        public override void Draw(Game1 theGame)
        {
            Vector2 backgroundPos = new Vector2(0.0f, 0.0f);
            theGame.m_SpriteBatch.Draw(m_background, backgroundPos, Color.White);

            for (int i = 0; i < m_vSpotlights.Count; i++)
            {
                m_vSpotlights[i].Draw(theGame.m_SpriteBatch);
            }
            // Entries start at (150, 250) and step 80 pixels down, so Exit sits at y 330.
            Vector2 drawPos = new Vector2(150, 250);
            for (int i = 0; i < m_vMenuEntries.Count; i++)
            {
                m_vMenuEntries[i].Draw(drawPos, (i == EntrySelected), theGame, theGame.m_Font, theGame.m_SpriteBatch);
                drawPos.Y += 80;
            }
            Vector2 HSPos = new Vector2(600, 150);
            // Draw skips the table when the loader left HSList null.
            if (HSList != null)
            {
                foreach (HighScore hs in HSList)
                {
                    theGame.m_SpriteBatch.DrawString(font, hs.Nick, HSPos, Color.White);
                    // The score is drawn 100 pixels right of the nick, then X is restored; each
                    // row is 35 pixels below the last, starting at (600, 150).
                    HSPos.X = HSPos.X + 100;
                    theGame.m_SpriteBatch.DrawString(font, hs.Score.ToString(), HSPos, Color.White);
                    HSPos.X = HSPos.X - 100;
                    HSPos.Y = HSPos.Y + 35;
                }
            }
        }
    }
}
