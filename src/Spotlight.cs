/*
 * Moves a sprite around the fixed point (200, 300) along a path chosen by type. Each Update
 * advances the angle by the speed and recomputes the offset. Draw places the texture's top-left
 * corner at the center plus that offset.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace QuickCompo
{
    public class Spotlight
    {
        float m_fAngle;
        float m_fSpeed;

        Vector2 m_v2Center;
        Vector2 m_v2Position;
        float m_fDistance;

        Texture2D m_Texture;

        int m_Type;


        public Spotlight(float speed, Texture2D texture, int type)
        {
            m_v2Center = new Vector2(200.0f, 300.0f);
            m_v2Position = new Vector2(0, 0);
            m_fDistance = 100.0f;

            m_fSpeed = speed;
            m_Texture = texture;
            m_Type = type;
        }


        public void Update()
        {
            m_fAngle += m_fSpeed;

            switch(m_Type)
            {
                // Ellipse: the offset reaches 50 pixels each way in X and 200 each way in Y.
                case 1:
                    m_v2Position.X = (float)Math.Cos(m_fAngle) * m_fDistance * 0.5f;
                    m_v2Position.Y = (float)Math.Sin(m_fAngle) * m_fDistance * 2;
                    break;
                case 2:
                    // The tangent grows without bound near odd multiples of π/2, so X jumps far
                    // across the screen there.
                    m_v2Position.X = (float)Math.Tan(m_fAngle) * m_fDistance;
                    m_v2Position.Y = (float)Math.Cos(m_fAngle) * m_fDistance;
                    break;
                case 3:
                    // X and Y are equal, so the sprite swings along a diagonal between −100 and
                    // +100. Any other type leaves the offset at zero.
                    m_v2Position.X = (float)Math.Sin(m_fAngle) * m_fDistance;
                    m_v2Position.Y = (float)Math.Sin(m_fAngle) * m_fDistance;
                    break;

            }

        }

        public void Draw (SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(m_Texture, m_v2Center + m_v2Position, Color.White);
        }
    }
}
