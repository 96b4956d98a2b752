/*
 * Plays the opening transition: a background with two door images over it holds still for a while,
 * then the doors slide apart and control passes to the main menu. The constructor loads the images
 * and the door sound. Update counts down, plays the sound once when the doors start moving, widens
 * the gap, and swaps the GameManager's current scene once the doors are far enough apart. Draw
 * shifts the first door left and the second door right by the same offset.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace QuickCompo
{
    class DoorScene : Scene
    {
        private Texture2D m_LeftDoor;
        private Texture2D m_RightDoor;
        private Texture2D m_BG;

        private int m_iPosition;
        private int m_iStep;

        private bool m_bDone;
        SoundEffect Doors;

        private int m_iWaitCounter;
        bool stopped = false;
        bool firsttime = true;

        public DoorScene(GameManager gameman)
            : base(gameman)
        {
            m_BG = gameman.m_theGame.Content.Load <Texture2D>("BG/MainMenuBG");
            m_LeftDoor = gameman.m_theGame.Content.Load<Texture2D>("BG/abajofinished");
            m_RightDoor = gameman.m_theGame.Content.Load<Texture2D>("BG/arribaacuv");

            m_iPosition = 0;
            m_iStep = 20;

            m_bDone = false;
            // The counter must drop below zero, so the doors first move on update 181.
            m_iWaitCounter = 180;
            Doors = gameman.m_theGame.Content.Load<SoundEffect>("Music/mechanical_door");
        }

        public override void Update(Game1 theGame)
        {
            m_iWaitCounter--;

            if (m_iWaitCounter < 0)
            {
                if(firsttime)
                {
                    Doors.Play();
                    firsttime = false;
                }
                m_iPosition += m_iStep;
                // At 20 pixels a step, the position reaches 820 on the 41st moving update, which
                // ends the scene.
                if (m_iPosition > 800)
                    m_bDone = true;
            }
           

            if (m_bDone)
            {
                // The swap happens within this same update, so the next GameManager.Draw goes to
                // the main menu scene.
                m_theGameMan.m_currentScene = new MainMenuScene(m_theGameMan); 
            }

        }

        public override void HandleInput(Game1 theGame)
        {
           
        }

        public override void Draw(Game1 theGame)
        {
            Vector2 origin = new Vector2(0, 0);
            theGame.m_SpriteBatch.Draw(m_BG, origin, Color.White);

            Vector2 p = new Vector2(-m_iPosition, 0);
            theGame.m_SpriteBatch.Draw(m_LeftDoor, p, Color.White);

            p = new Vector2(m_iPosition, 0);
            theGame.m_SpriteBatch.Draw(m_RightDoor, p, Color.White);

        }
    }
}
