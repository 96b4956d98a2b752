/*
 * Tracks a clickable item that slides left and is used up once. Update moves a Free item 5 pixels
 * left until it is fully off the left edge, then marks it Done. CheckClick and Use also mark it
 * Done, and callers poll IsDone to find finished items. Draw stretches the texture to the item's
 * width and height.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace QuickCompo
{
    public class Combo
    {
        enum State { Free, Captured, Done };

        State m_CurrentState;

        Vector2 m_Location;
        Texture2D m_Texture;

        int m_Width;
        int m_Height;
        int m_Type;
        public int ComboType { get { return m_Type; } }

        int m_Speed;

        public Combo(Vector2 location, int width, int height, Texture2D texture, int type)
        {
            m_Texture = texture;
            m_Location = location;
            m_Height = height;
            m_Width = width;
            m_CurrentState = State.Free;
            m_Speed = 5;
            m_Type = type;
        }

        public void Update()
        {
            if ( m_CurrentState == State.Free )
            {
                m_Location.X -= m_Speed;
                // The test uses the right edge, so an item at X −10 with width 20 is still partly
                // visible and keeps moving.
                if (m_Location.X + m_Width < 0)
                {
                    m_CurrentState = State.Done;
                }
            }
        }

        public bool CheckClick(int x, int y)
        {
            Rectangle rect = new Rectangle((int)m_Location.X, (int)m_Location.Y,
                                                m_Width, m_Height);
            
            // The comparisons are strict, so a click exactly on an edge misses. A hit marks the
            // item Done whatever its current state.
            if (rect.Left < x && x < rect.Right &&
                rect.Top < y && y < rect.Bottom)
            {
                m_CurrentState = State.Done;
                return true;
            }

            return false;

        }

        public void Draw(SpriteBatch spritebatch)
        {
            Rectangle rect = new Rectangle((int)m_Location.X, (int)m_Location.Y,
                                                m_Width, m_Height);
            spritebatch.Draw(m_Texture, rect, Color.White);
        }

        public void UpdateLocation(int x)
        {
            // Turns a slot index into X with a 102-pixel pitch and a 35-pixel margin, so slot 2
            // gives X 239. Y is left unchanged.
            m_Location.X = x * (72 + 30) + 35;

        }

        public void Use() 
        { 
            m_CurrentState = State.Done; 
        }

        public bool IsDone() { return m_CurrentState == State.Done; }



    }
}
