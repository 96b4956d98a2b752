/*
 * Runs one hole: a twirl sprite whose rim spawns balls, a rotating helix that shows the remaining
 * lives, and a tinted center sprite that decides which balls score. Center(level) picks the target
 * texture index and color. Update refills the hole to three balls when a spawn timer runs out and
 * updates each ball. When Ball.Update returns 1, it adds points or takes a life by the level's
 * matching rule. It then removes expired or off-screen balls and ticks the effect timers. Callers
 * drain the score through HarvestPoints and check HoleDestroyed. The Change, Points, Stop, Slow
 * and Speed methods affect only the balls alive at that moment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace QuickCompo
{
    public class Hole
    {
        private Random m_Random;
        public Vector2 m_v2EmitterLocation;

        private List<Ball> m_Particles;

        // We saved the textures here.
        private List<Texture2D> m_BallTextures;

        /// <summary>
        /// Sets the batch size: balls spawn only while fewer than this many are alive. m_iTotal
        /// counts them, and removing a ball decrements it.
        /// </summary>
        private int m_iTotalParticles;
        public int m_iTotal { get; set; }

        /// <summary>
        /// Hole center in screen coordinates. It also serves as the helix position, the center of
        /// the spawn circle and the target passed to each ball.
        /// </summary>
        private float m_iCentroX;
        private float m_iCentroY;
        public float m_iXBorn;
        public float m_iYBorn1;
        public float m_iYBorn2;
        public float m_fRoot;

        private Vector2 m_v2HoleLocation;
        private Vector2 m_v2HelixLocation;
        private Vector2 m_v2CenterLocation;

        private Texture2D m_THole;
        private List<Texture2D> m_THelix;
        private List<Texture2D> m_TCenter;

        public Texture2D m_TCenterNow;

        /// <summary>
        /// Starts at 3. Draw uses the values 1 to 3 to pick one of the three helix images, and
        /// reaching 0 sets m_bDestroyed.
        /// </summary>
        public int m_iLives;
        public Vector2 m_vBallBorn;

        public int m_iGateredPoints;

        private float angle = 0.0f;

        public Color m_ColorCenter;
        public int colorCenter;

        public bool m_bDestroyed;

        /// <summary>
        /// Each effect timer counts down once per Update. A value of −1 means inactive, and
        /// reaching 0 ends the effect.
        /// </summary>
        public int m_PointMultiplierCounter;
        public int m_PointMultiplier;

        public int m_StopParticlesCounter;
        public int m_SlowParticlesCounter;

        public int m_iBallCreationCounter;
        /// <summary>
        /// Number of updates between spawn batches; the first batch also waits the full 300.
        /// </summary>
        public int m_iBallCreationCounterMax = 300;

        /// <summary>
        /// m_iNumText is the last texture index set while spawning, and m_iNumTextCenter is the
        /// target index chosen by Center.
        /// </summary>
        private int m_iNumText;
        private int m_iNumTextCenter;

        public Hole(ContentManager content, List<Texture2D> ballTextures,Vector2 holeLocation)
        {
            m_BallTextures = ballTextures;
            m_Particles = new List<Ball>();
            m_Random = new Random();
            m_iTotalParticles = 3;
            m_iTotal = 0;
            m_THole = content.Load<Texture2D>("Sprite/Twirl");

            m_THelix = new List<Texture2D>();
            m_THelix.Add(content.Load<Texture2D>("Sprite/Helix1"));
            m_THelix.Add(content.Load<Texture2D>("Sprite/Helix2"));
            m_THelix.Add(content.Load<Texture2D>("Sprite/Helix3"));

            m_TCenter = new List<Texture2D>();
            m_TCenterNow = content.Load<Texture2D>("Sprite/BallSmall");
            m_TCenter.Add(content.Load<Texture2D>("Sprite/BallSmall"));
            m_TCenter.Add(content.Load<Texture2D>("Sprite/Ball1Small"));
            m_TCenter.Add(content.Load<Texture2D>("Sprite/Ball2Small"));
            m_TCenter.Add(content.Load<Texture2D>("Sprite/Ball3Small"));

            m_v2HoleLocation = holeLocation;
            // For example, a location of (100, 50) with a 200 by 200 twirl gives a center of (200,
            // 150).
            m_iCentroX = (int)m_v2HoleLocation.X + m_THole.Width / 2;
            m_iCentroY = (int)m_v2HoleLocation.Y + m_THole.Height / 2;

            m_v2HelixLocation = new Vector2(m_iCentroX, m_iCentroY);

            // Draw subtracts this offset, so the center sprite's corner sits 11.5 pixels up and
            // left of the hole center.
            m_v2CenterLocation = new Vector2(11.5f, 11.5f);

            m_iLives = 3;
            m_iGateredPoints = 0;
            m_ColorCenter = new Color(0,0,0);
            m_bDestroyed = false;

            m_PointMultiplierCounter = -1;
            m_PointMultiplier = 1;

            m_StopParticlesCounter = -1;
            m_SlowParticlesCounter = -1;

            m_iBallCreationCounter = m_iBallCreationCounterMax;
        }


        /// <summary>
        /// Hit test against a fixed 40 by 40 box centred on each ball, as Ball.Draw centres it; every
        /// ball under the point is sent away, not only the top one.
        /// </summary>
        public void CheckBall(int x, int y)
        {
            for (int i = 0; i < m_Particles.Count; i++)
            {
                if(x > m_Particles[i].m_v2Position.X - 20 && x < m_Particles[i].m_v2Position.X + 20)
                    if (y > m_Particles[i].m_v2Position.Y - 20 && y < m_Particles[i].m_v2Position.Y + 20)
                        m_Particles[i].GoAway();
            }
        }


        /// <summary> Allows the particle system to do its internal update calculations. </summary>
        /// <remarks>
        /// This function will generate new particles and will also manage the lifetimes of
        /// all of the exsisting ones.
        /// </remarks>
        /// <param name="level"> Current level. </param>
        public void Update(int level)
        {
            Random PrivateRand = new Random();
            m_iBallCreationCounter--;
            // If the timer runs out while three balls are alive, it keeps counting below zero. A
            // new batch then spawns on the first Update after a ball leaves, and the timer resets.
            if (m_iBallCreationCounter <= 0 && m_iTotal < m_iTotalParticles)
            {
                while (m_iTotal < m_iTotalParticles)
                {
                    // X is picked across the twirl's width, and the half-chord at that X comes
                    // from r² − dx², so the spawn point lies on the rim circle. For example, with
                    // width 200, center X 200 and X 260: dx is 60, the root is sqrt(10000 − 3600)
                    // = 80, and Y is the center ± 80.
                    m_iXBorn = m_Random.Next(m_THole.Width) + m_v2HoleLocation.X;
                    m_fRoot = (float)Math.Sqrt(((m_THole.Width / 2) * (m_THole.Width / 2)) - (m_iXBorn - m_iCentroX) * (m_iXBorn - m_iCentroX));

                    m_iYBorn1 = m_iCentroY + m_fRoot;
                    m_iYBorn2 = m_iCentroY - m_fRoot;
                    // Even X takes the lower rim point (larger Y) and odd X the upper one, which
                    // splits spawns between the two halves.
                    if (m_iXBorn % 2 == 0)
                        m_vBallBorn.Y = m_iYBorn1;
                    else
                        m_vBallBorn.Y = m_iYBorn2;

                    m_vBallBorn.X = m_iXBorn;

                    m_Particles.Add(GenerateNewParticle(level, m_vBallBorn, PrivateRand));

                    m_iTotal++;


                }
                m_iBallCreationCounter = m_iBallCreationCounterMax;
            }
            for (int i = 0; i < m_Particles.Count; i++)
            {
                int check = m_Particles[i].Update();
                // Scoring rule by level: levels 1 and 4 match color, levels 2 and 5 match texture
                // index, and levels 3, 6 and 7 need both. A match adds 5 times the multiplier,
                // which is 50 under PointsX10, and a miss costs a life. Any other level neither
                // scores nor loses a life.
                if (check == 1)
                {
                    switch (level)
                    {
                        case 1:
                        case 4:
                            if (m_ColorCenter.Equals(m_Particles[i].m_Color))
                            { 
                                m_iGateredPoints += 5 * m_PointMultiplier;
                            }
                            else
                            {
                                m_iLives--;
                                if (m_iLives <= 0)
                                {
                                    m_bDestroyed = true;
                                }
                            }
                            break;
                        case 2:
                        case 5:
                            if (m_iNumTextCenter == m_Particles[i].m_iNumText)
                            {
                                m_iGateredPoints += 5 * m_PointMultiplier;
                            }
                            else
                            {
                                m_iLives--;
                                if (m_iLives <= 0)
                                {
                                    m_bDestroyed = true;
                                }
                            }
                            break;
                        case 3:
                        case 6:
                        case 7:
                            // In level 7 spawned balls carry index 1, so they can match only when
                            // the center index is 1.
                            if (m_ColorCenter.Equals(m_Particles[i].m_Color) && m_iNumTextCenter == m_Particles[i].m_iNumText)
                            {
                                m_iGateredPoints += 5 * m_PointMultiplier;
                            }
                            else
                            {
                                m_iLives--;
                                if (m_iLives <= 0)
                                {
                                    m_bDestroyed = true;
                                }
                            }
                            break;
                        default:
                            Console.WriteLine("Error");
                            break;
                    }

                    
                }
                
                // Sprites remove themselves from the system when they expire
                if (m_Particles[i].m_iTTL <= 0 || m_Particles[i].m_v2Position.X > 800 || m_Particles[i].m_v2Position.X < 0 || m_Particles[i].m_v2Position.Y > 600 || m_Particles[i].m_v2Position.Y < 0)
                {
                    // Expired or off-screen balls leave the 800 by 600 area; the index is
                    // stepped back, so the ball after a removed one is updated this frame too.
                    m_Particles.RemoveAt(i--);
                    m_iTotal--;
                }
            }

            // Spins the helix by 0.1 radian per Update.
            angle += .1f;

            // PointsX10 sets this timer. When it reaches 0, the multiplier drops back to 1.
            if (m_PointMultiplierCounter > -1)
            {
                m_PointMultiplierCounter--;
                if (m_PointMultiplierCounter == 0)
                    m_PointMultiplier = 1;
            }

            // Stop and slow both end through ResumeParticles, which puts every ball back to full
            // speed. So whichever timer reaches zero first ends both effects.
            if (m_StopParticlesCounter > -1)
            {
                m_StopParticlesCounter--;
                if (m_StopParticlesCounter == 0)
                    ResumeParticles();
            }


            if (m_SlowParticlesCounter > -1)
            {
                m_SlowParticlesCounter--;
                if (m_SlowParticlesCounter == 0)
                    ResumeParticles();
            }

        }

        private  Ball GenerateNewParticle(int level, Vector2 location, Random privateRand)
        {
            m_v2EmitterLocation = location;
            // Default texture, replaced in every branch below.
            Texture2D texture = m_BallTextures[1];
            switch (level)
            {
                case 1:
                case 4:
                    // Levels 1 and 4 leave m_iNumText unchanged, so these balls carry the index
                    // from an earlier spawn.
                    texture = m_BallTextures[0];
                    break;
                case 2:
                case 3:
                case 5:
                case 6:
                    // Picks a random index from 0 to Count − 3; with six textures that is 0 to 3.
                    m_iNumText = privateRand.Next(m_BallTextures.Count - 2);
                    texture = m_BallTextures[m_iNumText];
                    break;
                default:
                    m_iNumText = 1;
                    texture = m_BallTextures[m_iNumText];
                    break;
            }
            // These are the properties that will be used to transform the (stock) Sprite class
            Vector2 position = m_v2EmitterLocation;
            float velocity = 0.6f;
            float angle = 0;
            // Random spin in the range -0.1 to 0.1 radian per update.
            float angularVelocity = 0.1f * (float)(privateRand.NextDouble() * 2 - 1);
            Color color = new Color(0,0, 0);
            // White for levels 2 and 5 matches the center's white on those levels. Other levels
            // pick one of five colors, each with a one-in-five chance, from the same set Center
            // uses.
            if (level == 2 || level == 5)
                color = Color.White;
            else
                switch (privateRand.Next(5))
                {
                    case 0:
                        color = Color.Red;
                        break;
                    case 1:
                        color = Color.Green;
                        break;
                    case 2:
                        color = Color.Blue;
                        break;
                    case 3:
                        color = Color.Yellow;
                        break;
                    default:
                        color = Color.Pink;
                        break;
                }
            float size = 1f;
            int TTL = 5;
           
            // Each ball is aimed at the hole center and also receives textures 4 and 5, so the
            // texture list needs at least six entries.
            return new Ball(texture,position, velocity, angle, angularVelocity, color, size, TTL, m_v2HelixLocation, m_BallTextures[4], m_BallTextures[5], m_iNumText);
        }

        /// <summary>
        /// Chooses the target for the level. Levels 1 and 4 use the first center texture and keep
        /// m_iNumTextCenter, while other levels pick one of the four at random. Levels 2 and 5 use
        /// white, and other levels pick a random color from the set the balls use.
        /// </summary>
        public void Center(int level)
        {
            Random PrivateRand = new Random();
            switch(level)
            {
                case 1:
                case 4:
                    m_TCenterNow = m_TCenter[0];
                    break;
                default:
                    m_iNumTextCenter = PrivateRand.Next(m_TCenter.Count);
                    m_TCenterNow = m_TCenter[m_iNumTextCenter];
                    break;
            }


            switch (level)
            {
                case 2:
                case 5:
                    m_ColorCenter = Color.White;
                    break;
                default:
                    colorCenter = PrivateRand.Next(5);
                    switch (colorCenter)
                    {
                        case 0:
                            m_ColorCenter = Color.Red;
                            break;
                        case 1:
                            m_ColorCenter = Color.Green;
                            break;
                        case 2:
                            m_ColorCenter = Color.Blue;
                            break;
                        case 3:
                            m_ColorCenter = Color.Yellow;
                            break;
                        default:
                            m_ColorCenter = Color.Pink;
                            break;
                    }
                    break;
            }

        }

        /// <summary>   Draws all of the particles that are alive right now. </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            // All we do here is iterate through all of the living particles and call Sprite.Draw.
            // Draw each Sprite in the system
            Rectangle rectangle = new Rectangle(0, 0, m_THelix[1].Width, m_THelix[1].Height);
            // The origin is the middle of the helix image, so it rotates about the hole center.
            // The size of the second helix image is used for all three lives.
            Vector2 origin = new Vector2(m_THelix[1].Width / 2, m_THelix[1].Height / 2);

            spriteBatch.Draw(m_THole, m_v2HoleLocation, Color.White);

            // Lives 1 to 3 pick helix images 0 to 2; with no lives left, no helix is drawn.
            if (m_iLives > 0 && m_iLives < 4)
                spriteBatch.Draw(m_THelix[m_iLives - 1], m_v2HelixLocation, rectangle, Color.White, angle, origin, 1.0f, SpriteEffects.None, 1);

            // Tinted with the current target color.
            spriteBatch.Draw(m_TCenterNow, m_v2HelixLocation - m_v2CenterLocation, m_ColorCenter);
            
            for (int i = 0; i < m_Particles.Count; i++)
            {
                m_Particles[i].Draw(spriteBatch);
            }
        }

        /// <summary>
        /// Returns the points and resets the count, so each point is handed out only once.
        /// </summary>
        public int HarvestPoints()
        {
            int points = m_iGateredPoints;
            m_iGateredPoints = 0;
            return points;
        }

        public bool PointInside(Vector2 point)
        {
            // The point counts as inside when it is closer to the hole center than half the twirl
            // width, using integer division for the half.
            return ((m_v2HelixLocation - point).Length() < m_THole.Width / 2);
        }

        public bool HoleDestroyed()
        {
            return m_bDestroyed;
        }


        /// <summary>
        /// Only balls alive now change; later spawns still get their own random colors.
        /// </summary>
        public void ChangeBallColor(Color color)
        {
            for (int i = 0; i < m_Particles.Count; i++)
            {
                m_Particles[i].m_Color = color;
            }
            
        }

        public void ChangeBallTexture(Texture2D texture)
        {
            for (int i = 0; i < m_Particles.Count; i++)
            {
                m_Particles[i].m_Texture = texture;
                // Also copies the target index, so texture-matching levels count these balls as
                // matches.
                m_Particles[i].m_iNumText = m_iNumTextCenter;
            }
        }

        public void PointsX10()
        {
            // Gives 10x points for 600 updates; calling again restarts the timer.
            m_PointMultiplierCounter = 600;
            m_PointMultiplier = 10;
        }

        public void StopParticles3Sec()
        {
            m_StopParticlesCounter = 300;
            for (int i = 0; i < m_Particles.Count; i++)
            {
                // Sets the speed factor to 0 for 300 updates.
                m_Particles[i].m_SpeedComboMod = 0.0f;
            }
        }

        public void SlowParticles6Sec()
        {
            // Sets quarter speed for 600 updates.
            m_SlowParticlesCounter = 600;
            for (int i = 0; i < m_Particles.Count; i++)
            {
                m_Particles[i].m_SpeedComboMod = 0.25f;
            }
        }

        public void ResumeParticles()
        {
            for (int i = 0; i < m_Particles.Count; i++)
            {
                m_Particles[i].m_SpeedComboMod = 1.0f;
            }
        }

        public void SpeedUpParticles()
        {
            for (int i = 0; i < m_Particles.Count; i++)
            {
                // Sets ten times speed with no timer. It lasts until ResumeParticles runs, for
                // example when a stop or slow timer ends.
                m_Particles[i].m_SpeedComboMod = 10.0f;
            }
        }

        public Texture2D GetCenterTextureForCombo()
        {
            // Looks up the ball texture list, not m_TCenter, using the target index.
            return m_BallTextures[m_iNumTextCenter];
        }
    }
}
