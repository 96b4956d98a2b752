/*
 * Holds the game reference, the score, the game-over flag and the active scene, which starts as
 * the door transition. Update and Draw only forward to whichever scene is current, and scenes
 * switch by assigning m_currentScene.
 */
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace QuickCompo
{
        public class GameManager
    {
        public Game1 m_theGame;
        public Scene m_currentScene { get; set; }
        public int Score;
        public bool GameOver = false;
        public  GameManager(Game1 theGame)
        {
            m_theGame = theGame;
            m_currentScene = new DoorScene(this);
        }

        public void Update(Game1 theGame)
        {
            m_currentScene.Update(theGame);
        }

        public void Draw(Game1 theGame)
        {
            m_currentScene.Draw(theGame);
        }
    }
}
