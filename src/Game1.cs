using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace QuickCompo
{
    /// <summary>
    /// The game: an 800 by 600 window whose GameManager runs the scenes.
    /// </summary>
    public class Game1 : Game
    {
        GraphicsDeviceManager graphics;
        public SpriteBatch m_SpriteBatch;
        public SpriteFont m_Font;
        GameManager m_GameManager;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 800;
            graphics.PreferredBackBufferHeight = 600;
            Content.RootDirectory = "Content";
            IsMouseVisible = true;
        }

        protected override void LoadContent()
        {
            m_SpriteBatch = new SpriteBatch(GraphicsDevice);
            m_Font = Content.Load<SpriteFont>("SpriteFont1");
            // Made once the device and content are ready, since the first scene loads its art.
            m_GameManager = new GameManager(this);
        }

        protected override void Update(GameTime gameTime)
        {
            m_GameManager.Update(this);
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            m_SpriteBatch.Begin();
            m_GameManager.Draw(this);
            m_SpriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
