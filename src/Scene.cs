using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace QuickCompo
{
    /// <summary>
    /// Base of every screen; GameManager updates and draws the current one.
    /// </summary>
    public abstract class Scene
    {
        public GameManager m_theGameMan;
        public Texture2D m_background;
        public Song songBG;
        // Keyboard state of the last frame, to tell when a key is released.
        public KeyboardState oldState;
        public LoadSaveData Loader;

        public Scene(GameManager gameman)
        {
            m_theGameMan = gameman;
            Loader = new LoadSaveData();
        }

        public abstract void Update(Game1 theGame);
        public abstract void HandleInput(Game1 theGame);
        public abstract void Draw(Game1 theGame);
    }
}
