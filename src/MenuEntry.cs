using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace QuickCompo
{
    /// <summary>
    /// One line of the main menu; the selected entry grows and turns yellow.
    /// </summary>
    public class MenuEntry
    {
        private string m_Text;
        // 0 when not selected, 1 when fully selected; it moves a tenth each update.
        private float m_fSelectionFade;

        public MenuEntry(string text)
        {
            m_Text = text;
        }

        public void Update(bool selected, Game1 game)
        {
            if (selected)
                m_fSelectionFade = Math.Min(m_fSelectionFade + 0.1f, 1.0f);
            else
                m_fSelectionFade = Math.Max(m_fSelectionFade - 0.1f, 0.0f);
        }

        public void Draw(Vector2 position, bool selected, Game1 game, SpriteFont font, SpriteBatch spriteBatch)
        {
            Color color = selected ? Color.Yellow : Color.White;
            spriteBatch.DrawString(font, m_Text, position, color, 0f, Vector2.Zero,
                1.0f + m_fSelectionFade, SpriteEffects.None, 0);
        }
    }
}
