/*
 * Runs one hole, or two once the level passes 3. Update advances each active hole, adds the points
 * it harvests to m_iPoints, sets GameOver when either hole reports itself destroyed, and recenters
 * each hole on its own 800-step countdown. CheckBall and Draw pass through to the active holes.
 * Most card effects act on the hole or holes that contain the given point, or on both holes when
 * NextCardMultiple has set m_bAffectBothHoles and the second hole is active. Every effect method
 * clears that flag on exit, so it covers only the next effect.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System;

namespace QuickCompo
{
    public class BallAndHoleManager
    {
        /// <summary>
        /// Always active. The constructor places it at (5, 5).
        /// </summary>
        private Hole m_Hole1;
        /// <summary>
        /// Placed at (400, 120). It is updated, drawn, hit-tested and changed by cards only while
        /// bDosAgujeros is true.
        /// </summary>
        private Hole m_Hole2;
        public Random m_Random;
        public float i_Auxx, i_Auxy;
        public Vector2 m_vBallBorn;
        /// <summary>
        /// Update reassigns it on every call from the holes' HoleDestroyed results, so this class
        /// does not latch it.
        /// </summary>
        public bool GameOver;   //hacerlo public para saber si el juego ha terminado
        /// <summary>
        /// NextCardMultiple sets it, and every effect method clears it at the end, whether or not
        /// the second hole exists.
        /// </summary>
        public bool m_bAffectBothHoles;
        private SpriteFont font;
        /// <summary>
        /// Update turns it on once level exceeds 3, and nothing in this class turns it off again.
        /// </summary>
        private bool bDosAgujeros = false;
        /// <summary>
        /// Counts Update calls until Hole1 is recentered. It starts at 0, so the first Update
        /// recenters at once. After that it resets to 800 and counts down, which recenters on every
        /// 801st call.
        /// </summary>
        public int m_iCounter = 0;
        /// <summary>
        /// The same countdown for Hole2. It only runs while that hole is active, so the first
        /// Update with two holes recenters Hole2 straight away.
        /// </summary>
        public int m_iCounter2 = 0;

        private int points;

        public int m_iPoints
        {
            get { return points; }
            set { points = value; }
        }
        /// <summary>
        /// Both holes get the same list of six ball textures, loaded in a fixed order, so any index
        /// Hole uses into it depends on that order.
        /// </summary>
        public BallAndHoleManager(ContentManager content)
        {


            m_Random = new Random();

            List<Texture2D> vTextureList = new List<Texture2D>();
            vTextureList.Add(content.Load<Texture2D>("Sprite/Ball"));
            vTextureList.Add(content.Load<Texture2D>("Sprite/Ball1"));
            vTextureList.Add(content.Load<Texture2D>("Sprite/Ball2"));
            vTextureList.Add(content.Load<Texture2D>("Sprite/Ball3"));
            vTextureList.Add(content.Load<Texture2D>("Sprite/BallShine"));
            vTextureList.Add(content.Load<Texture2D>("Sprite/BallShadow"));

            Vector2 Position1 = new Vector2(5, 5);
            Vector2 Position2 = new Vector2(400, 120);
            m_vBallBorn = new Vector2(0,0);
            
            m_Hole1 = new Hole(content,vTextureList, Position1);
            m_Hole2 = new Hole(content,vTextureList,Position2);

            font = content.Load<SpriteFont>("SpriteFont1");

            m_iPoints = 0;
            GameOver = false;
            m_bAffectBothHoles = false;


        }
        /// <summary>
        /// A level of 4 or more adds the second hole. The flag is never cleared here, so a later
        /// drop in level still keeps both holes.
        /// </summary>
        public void Update(int level)
        {
            if (level > 3)
                bDosAgujeros = true;

            m_Hole1.Update(level);
            m_iPoints += m_Hole1.HarvestPoints();
            // This overwrites the value from the last frame. The Hole2 check below can only set it
            // to true, so the result is Hole1 destroyed or Hole2 destroyed.
            GameOver = m_Hole1.HoleDestroyed();

            if (m_iCounter == 0)
            {
                m_Hole1.Center(level);
                m_iCounter = 800;
            }

            else
                m_iCounter--;

            if (bDosAgujeros)
            {
                
                

                if (m_iCounter2 == 0)
                {
                    m_Hole2.Center(level);
                    m_iCounter2 = 800;
                }

                else
                    m_iCounter2--;

                m_Hole2.Update(level);
                m_iPoints += m_Hole2.HarvestPoints();
                if(!GameOver)
                    GameOver= m_Hole2.HoleDestroyed();
            }

            
            
        }
        /// <summary>
        /// A click is tested against each active hole, so both holes can react to the same point.
        /// </summary>
        public void CheckBall(int x,int y)
        {
            m_Hole1.CheckBall(x, y);
            if(bDosAgujeros)
                m_Hole2.CheckBall(x, y);
        }
        public void Draw(SpriteBatch spriteBatch)
        {
            m_Hole1.Draw(spriteBatch);
            if(bDosAgujeros)
                m_Hole2.Draw(spriteBatch);
            // Shows the Hole1 recenter countdown, not the score. Joining it to the empty string
            // turns the int into text.
            spriteBatch.DrawString(font, "" + m_iCounter, new Vector2(10, 10), Color.White);
            
        }

        /// <summary>
        /// Each hole's balls take that hole's own m_ColorCenter, not one shared colour. Without the
        /// flag, a point that lies inside both holes still changes both.
        /// </summary>
        public void ChangeColor(Vector2 point)
        {
            if (m_bAffectBothHoles && bDosAgujeros)
            {
                m_Hole1.ChangeBallColor(m_Hole1.m_ColorCenter);
                m_Hole2.ChangeBallColor(m_Hole2.m_ColorCenter);
            }
            else
            {
                if (m_Hole1.PointInside(point))
                {
                    m_Hole1.ChangeBallColor(m_Hole1.m_ColorCenter);
                }
                if (bDosAgujeros)
                    if (m_Hole2.PointInside(point))
                    {
                        m_Hole2.ChangeBallColor(m_Hole2.m_ColorCenter);
                    }
            }
            // Clearing it here makes a Multiple card cover only this effect. With a single hole
            // the flag is used up without widening anything.
            m_bAffectBothHoles = false;
        }

        /// <summary>
        /// Works like ChangeColor, but each hole's balls take the texture from that hole's
        /// GetCenterTextureForCombo.
        /// </summary>
        public void ChangeShape(Vector2 point)
        {
            if (m_bAffectBothHoles && bDosAgujeros)
            {
                m_Hole1.ChangeBallTexture(m_Hole1.GetCenterTextureForCombo());
                m_Hole2.ChangeBallTexture(m_Hole2.GetCenterTextureForCombo());
            }
            else
            {
                if (m_Hole1.PointInside(point))
                {
                    m_Hole1.ChangeBallTexture(m_Hole1.GetCenterTextureForCombo());
                }
                if (bDosAgujeros)
                    if (m_Hole2.PointInside(point))
                    {
                        m_Hole2.ChangeBallTexture(m_Hole2.GetCenterTextureForCombo());
                    }
            }
            m_bAffectBothHoles = false;
        }

        public void PointsX10(Vector2 point)
        {
            if (m_bAffectBothHoles && bDosAgujeros)
            {
                m_Hole1.PointsX10();
                m_Hole2.PointsX10();
            }
            else
            {
                if (m_Hole1.PointInside(point))
                {
                    
                    m_Hole1.PointsX10();
                }
                if (bDosAgujeros)
                    if (m_Hole2.PointInside(point))
                    {
                        m_Hole2.PointsX10();
                        
                    }
            }
            m_bAffectBothHoles = false;
        }

        /// <summary>
        /// Lives only go up while below 3: a hole at 2 goes to 3, and a hole already at 3 stays at
        /// 3.
        /// </summary>
        public void ExtraLife(Vector2 point)
        {
            if (m_bAffectBothHoles && bDosAgujeros)
            {
                if (m_Hole1.m_iLives < 3)
                    m_Hole1.m_iLives+=1;
                if (m_Hole2.m_iLives < 3)
                    m_Hole2.m_iLives+=1;
            }
            else
            {
                if (m_Hole1.PointInside(point))
                {
                    if (m_Hole1.m_iLives < 3)
                        m_Hole1.m_iLives+=1;
                }
                if (bDosAgujeros)
                    if (m_Hole2.PointInside(point))
                    {
                        if (m_Hole2.m_iLives < 3)
                            m_Hole2.m_iLives+=1;
                    }
            }
            m_bAffectBothHoles = false;
        }

        public void PauseBalls(Vector2 point)
        {
            if (m_bAffectBothHoles && bDosAgujeros)
            {
                m_Hole1.StopParticles3Sec();
                m_Hole2.StopParticles3Sec();
            }
            else
            {
                if (m_Hole1.PointInside(point))
                {
                    m_Hole1.StopParticles3Sec();
                }
                if (bDosAgujeros)
                    if (m_Hole2.PointInside(point))
                    {
                        m_Hole2.StopParticles3Sec();
                    }
            }
            m_bAffectBothHoles = false;
        }

        public void SlowBalls(Vector2 point)
        {
            if (m_bAffectBothHoles && bDosAgujeros)
            {
                m_Hole1.SlowParticles6Sec();
                m_Hole2.SlowParticles6Sec();
            }
            else
            {
                if (m_Hole1.PointInside(point))
                {
                    m_Hole1.SlowParticles6Sec();
                }
                if (bDosAgujeros)
                    if (m_Hole2.PointInside(point))
                    {
                        m_Hole2.SlowParticles6Sec();
                    }
            }
            m_bAffectBothHoles = false;
        }

        /// <summary>
        /// Both branches are empty. The only effect is clearing m_bAffectBothHoles, which still
        /// uses up a pending Multiple card.
        /// </summary>
        public void Chaos(Vector2 point)
        {
            if (m_bAffectBothHoles && bDosAgujeros)
            {
                ;//nada
            }
            else
            {

            }
            m_bAffectBothHoles = false;//AL FINAL TODOS HACEN ESO
        }


        /// <summary>
        /// Only sets the flag. The next effect method that runs reads it and clears it.
        /// </summary>
        public void NextCardMultiple()
        {
            m_bAffectBothHoles = true;
        }

        public void SuckBalls(Vector2 point)
        {
            if (m_bAffectBothHoles && bDosAgujeros)
            {
                m_Hole1.SpeedUpParticles();
                m_Hole2.SpeedUpParticles();
            }
            else
            {
                if (m_Hole1.PointInside(point))
                {
                    m_Hole1.SpeedUpParticles();
                }
                if (bDosAgujeros)
                    if (m_Hole2.PointInside(point))
                    {
                        m_Hole2.SpeedUpParticles();
                    }
            }
            m_bAffectBothHoles = false;
        }

        /// <summary>
        /// Like Chaos, its only effect is clearing m_bAffectBothHoles.
        /// </summary>
        public void BallHitCombo(Vector2 point)
        {
            if (m_bAffectBothHoles && bDosAgujeros)
            {
                ;//nada
            }
            else
            {

            }
            m_bAffectBothHoles = false;//AL FINAL TODOS HACEN ESO
        }
    }
}
