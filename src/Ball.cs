/*
 * A ball sprite that moves in a straight line toward an objective point by a fixed step per
 * update, spins as it goes, and draws itself as three layers: a shadow, a body and a light. The
 * constructor turns the objective into a step vector. Update applies that step, scaled by
 * m_SpeedComboMod, and reports when the ball arrives. GoAway instead points the step away from the
 * objective at fifty times the speed. Arriving, or calling Eliminar, sets the time-to-live to
 * zero.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace QuickCompo
{
    public class Ball
    {
        public Vector2		  m_v2Position;
        public float		  m_velocity;
        public float		  m_comboVelocity;
        /// <summary>
        /// Displacement added to the position on each Update, before it is scaled by
        /// m_SpeedComboMod.
        /// </summary>
        public Vector2        m_v2MoveTo;
        public int            m_iNumText;

        private Texture2D     texture;
        private Texture2D     textureShadow;
        private Texture2D     textureLight;
        private float         angle;
        private float         angular;
        private Vector2       m_v2Objective;
        private Color         color;
        private float         size;
        private int           ttl;

        public bool m_bCentro = false;
        public float m_SpeedComboMod = 1.0f;

        public Texture2D m_Texture { get { return this.texture; } set { this.texture = value; } }
        public Texture2D m_TextureShadow { get { return this.textureShadow; } set { this.textureShadow = value; } }
        public Texture2D m_TextureLight { get { return this.textureLight; } set { this.textureLight = value; } }
        public float m_fAngle { get { return this.angle; } set { this.angle = value; } }
        public float m_fAngular { get { return this.angular; } set { this.angular = value; } }
        public Color m_Color { get { return this.color; } set { this.color = value; } }
        public float m_fSize { get { return this.size; } set { this.size = value; } }
        public int m_iTTL { get { return this.ttl; } set { this.ttl = value; } }

        public Ball(Texture2D texture, Vector2 position, float velocity, float angle,
            float angularVelocity, Color color, float size, int ttl, Vector2 objective,
            Texture2D lightT, Texture2D shadowT, int numText)
        {

			m_iNumText = numText;

            m_Texture = texture;
            m_v2Position = position;
            m_velocity = velocity;
            m_fAngle = angle;
            m_fAngular = angularVelocity;
            m_Color = color;
            m_fSize = size;
            m_iTTL = ttl;
            m_v2Objective = objective;
            // Example: going from (0,0) toward (30,40) at velocity 2, the unit direction (0.6,0.8)
            // becomes a step of (1.2,1.6).
            m_v2MoveTo = new Vector2(m_v2Objective.X - m_v2Position.X, m_v2Objective.Y - m_v2Position.Y);
            m_v2MoveTo.Normalize();
            m_v2MoveTo *= m_velocity;
			m_comboVelocity = m_velocity;
            m_TextureShadow = shadowT;
            m_TextureLight = lightT;
        }

        public void GoAway()
        {
            // Normalize cancels the -1000 factor, leaving only the direction from the objective
            // through the current position, so the ball moves away from the objective; with a
            // velocity of 2 the step length becomes 100.
            m_v2MoveTo = new Vector2(-1000 * (m_v2Objective.X - m_v2Position.X), -1000 * (m_v2Objective.Y - m_v2Position.Y));
            m_v2MoveTo.Normalize();
            m_v2MoveTo *= m_velocity * 50;
        }

        /// <summary>
        /// Returns 1 on the update that reaches the objective, after zeroing the TTL, and 0
        /// otherwise. It never reads the TTL itself, so it keeps moving the ball for as long as it
        /// is called.
        /// </summary>
        public int Update()
		{
            m_v2Position += m_v2MoveTo * m_SpeedComboMod;
            m_fAngle += m_fAngular;
			// The target is reached once the ball is within one step of it, so a step bigger
			// than one pixel cannot skip past it.
			if(Vector2.Distance(m_v2Position, m_v2Objective) <= (m_v2MoveTo * m_SpeedComboMod).Length())
			{
				Eliminar();
				return 1;
            }
            return 0;
        }

        public void Eliminar()
        {
            m_iTTL = 0;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // The shadow and light layers use this source rectangle and origin from the main
            // texture, so they line up only when their textures are the same size.
            Rectangle source = new Rectangle(0, 0, m_Texture.Width, m_Texture.Height);
            Vector2 sombra = new Vector2(m_v2Position.X - 3, m_v2Position.Y + 3);
            Vector2 origin = new Vector2(m_Texture.Width / 2, m_Texture.Height / 2);
            // The shadow sits 3 pixels left and 3 down and never rotates; the light layer is drawn
            // last, untinted and unrotated, over the spinning body.
            spriteBatch.Draw(m_TextureShadow, sombra, source, m_Color, 0f,
                origin, m_fSize, SpriteEffects.None, 0);
            spriteBatch.Draw(m_Texture, m_v2Position, source, m_Color, m_fAngle,
                origin, m_fSize, SpriteEffects.None, 0);
            spriteBatch.Draw(m_TextureLight, m_v2Position, source, Color.White, 0f,
                origin, m_fSize, SpriteEffects.None, 0);
        }
    }
}
