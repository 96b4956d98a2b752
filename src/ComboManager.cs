/*
 * Spawns collectable cards and manages the player's tray of them. Update takes a running time
 * value and spawns a card at x 800 once the spawn gap has passed. It unlocks card types 0 to 10 in
 * order, at most once per m_NewCardTime, and otherwise draws a random unlocked type. Finished
 * cards are removed. CheckClick moves clicked cards into a tray of up to five and selects tray
 * cards; NumberPress selects by key. CheckForCombo keeps reporting the selection, and no other
 * card can be selected, until ComboDone. MoreCards halves the spawn gap for a fixed number of
 * Update calls.
 */
using System.Collections.Generic;
using System.Linq;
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
    public class ComboManager
    {
        //VARIABLES ESTATICAS
        const int m_NumberOfDistinctCombos=2*5+1;//Potenciadores + enemigos + Next card multiple (siempre el último)
        /// <summary>
        /// Tray capacity: once five cards are held, clicks on field cards are ignored.
        /// </summary>
        const int m_iMaxNumberOfObtainedCombos = 5;

        //VARIABLES
        List<Combo> m_vCombos;
        /// <summary>
        /// Indexed by card type. Types up to 10 get drawn, with 6 to 9 remapped to 4, so index 10
        /// must exist.
        /// </summary>
        public List<Texture2D> m_Textures;
        /// <summary>
        /// Time value of the last spawn, compared against Update's argument.
        /// </summary>
        int m_LastUpdateTime;
        /// <summary>
        /// The spawn gap: a spawn needs the time since the last one to be greater than this.
        /// </summary>
        int m_TimeMultiple = 5;
        /// <summary>
        /// The time that must pass before the next type is unlocked.
        /// </summary>
        int m_NewCardTime = 10;
        int m_LastNewCardUpdateTime;
        /// <summary>
        /// The number of unlocked types. It is also the index of the next type to unlock, and
        /// random draws stay below it.
        /// </summary>
        int m_FirstCardCounter;
        /// <summary>
        /// -1 while nothing is selected, otherwise the type of the chosen card.
        /// </summary>
        int m_iSelectedCombo;
        /// <summary>
        /// False from the moment a card is selected until ComboDone, so only one card can be
        /// pending at a time.
        /// </summary>
        bool m_bCanSelectCombo;

        bool m_bMoreCardsSelected;
        /// <summary>
        /// The Update calls left before the MoreCards effect ends.
        /// </summary>
        int m_iMoreCardsCounter;
        int m_iTimeMultipleBeforeMoreCards;
        /// <summary>
        /// True when the last spawn unlocked a new type. CheckNewCombo reads it.
        /// </summary>
        bool m_bGotNewCard;
        Random m_Random;

        List<Combo> m_vObtainedCombos;
        int m_iLastComboDiscovered;

        public ComboManager(List<Texture2D> textures)
        {
           //variables
            m_Textures=textures;
            // Cards on the field, kept apart from the tray list below.
            m_vCombos = new List<Combo>();

            m_LastUpdateTime = 0;
            m_LastNewCardUpdateTime = 0;
            m_FirstCardCounter = 0;
            m_Random = new Random();

            //obtain
            m_vObtainedCombos = new List<Combo>();

            //select
            m_bCanSelectCombo = true;
            m_iSelectedCombo = -1;

            m_bMoreCardsSelected = false;
            m_iMoreCardsCounter = 0;

            //news
            m_iLastComboDiscovered = 0;
            m_bGotNewCard = false;
        }

        /// <summary>
        /// timeElapsed is compared with values stored on earlier calls, so it works as a running
        /// total rather than a per-frame delta.
        /// </summary>
        public void Update(int timeElapsed)
        {
            

			//Mas cartas
			if(m_bMoreCardsSelected)
			{
			    // Counts Update calls, not timeElapsed. Putting back the gap MoreCards kept when the
			    // counter runs out undoes its halving.
			    m_iMoreCardsCounter--;
			    if (m_iMoreCardsCounter< 0)
				{
				    m_bMoreCardsSelected=false;
				    m_TimeMultiple=m_iTimeMultipleBeforeMoreCards;
				}
			}

			//cada cierto tiempo sacamos una combo de las disponibles
		    if(timeElapsed-m_LastUpdateTime>m_TimeMultiple)
			{
			    // Reached only when more than m_TimeMultiple units have passed since the last
			    // spawn. With a gap of 5 a card appears every 6 units; with the halved gap of 2,
			    // every 3.
			    int combo;

				//si es la primera carta que sacamos la hacemos a capón y, si no hemos llegado aun al numero de comos deseado tambien
			    if(timeElapsed-m_LastNewCardUpdateTime>m_NewCardTime&&m_FirstCardCounter<m_NumberOfDistinctCombos)
			    {
					// Unlock branch: the card is the next new type, and the unlock clock restarts.
					// The unlock clock starts at 0, so the first unlock needs a time above 10.
					combo=m_FirstCardCounter;
					m_FirstCardCounter++;
					m_LastNewCardUpdateTime=timeElapsed;
					m_bGotNewCard=true;
			    }
				
				//si no, seleccionamos una carta de las obtenidas
			    else
			    {
			        // Random.Next(0) returns 0, so before the first unlock this draws type 0.
			        // After that it picks evenly among types 0 to m_FirstCardCounter - 1.
			        combo = m_Random.Next(m_FirstCardCounter);
					m_bGotNewCard=false;
			    }

				// Types 6 to 9 spawn as type 4 in either branch. For example, unlocking type 7
				// still advances the counter and sets m_bGotNewCard, but puts a type-4 card on the
				// field.
				if(combo==6||combo==7||combo==8||combo==9)
					combo=4;

				 // The card spawns at x 800 with y from 0 to 399, and its size is taken from its
				 // texture.
				 m_vCombos.Add(new Combo(new Vector2(800, m_Random.Next(400)), m_Textures[combo].Width, m_Textures[combo].Height, m_Textures[combo],combo));
			  
				 // Only spawns restart this clock. The unlock clock only moves when a type is
				 // unlocked.
				 m_LastUpdateTime=timeElapsed;
			}

			
		    //hacemos update de las cartas
			for(int i=0;i<m_vCombos.Count;i++)
			{
				m_vCombos[i].Update();
				// RemoveAt(i--) keeps the loop on the same slot, which now holds the next card, so
				// no card is skipped.
				if(m_vCombos[i].IsDone())
					m_vCombos.RemoveAt(i--);
			}

            //hacemos update de las cartas obtenidas
		    for (int i = 0; i < m_vObtainedCombos.Count; i++)
		    {
		        // Finished tray cards are removed with the same step back of the index.
		        if (m_vObtainedCombos[i].IsDone())
		            m_vObtainedCombos.RemoveAt(i--);
		    }

            //hacemos update de su location
		    for (int i = 0; i < m_vObtainedCombos.Count; i++)
		    {
		        // Slot indices are handed out after the removals, so each remaining card gets its
		        // new position in the tray.
		        m_vObtainedCombos[i].UpdateLocation(i);
		    }
        }

        /// <summary>
        /// Keys count from 1: key 1 picks tray slot 0. A number beyond the tray size is ignored,
        /// and so is any press while a selection is pending.
        /// </summary>
        public void NumberPress(int number)
        {
            number--;
            if(m_bCanSelectCombo)
            {
                if(number<m_vObtainedCombos.Count)
                {
                    m_iSelectedCombo = m_vObtainedCombos[number].ComboType;
                    // Unlike a selection by click, this path calls Use on the tray card.
                    m_vObtainedCombos[number].Use();
                    m_bCanSelectCombo = false;
                    
                }
            }
        }

        public void CheckClick(int mouseX, int mouseY)
        {
            for(int i=0;i<m_vCombos.Count;i++)
            {
                // This is checked for each field card, so one click can fill the tray up to five
                // cards but never past that.
                if (m_iMaxNumberOfObtainedCombos > m_vObtainedCombos.Count)
                {
                    if (m_vCombos[i].CheckClick(mouseX, mouseY))
                    {
                        // Adds a card of the same type to the next tray slot at x = 35 + count *
                        // 102 and y 530, so the third card goes to x 239. The field card stays in
                        // m_vCombos.
                        m_vObtainedCombos.Add(new Combo(new Vector2(35 + m_vObtainedCombos.Count * 102, 530), m_Textures[m_vCombos[i].ComboType].Width, m_Textures[m_vCombos[i].ComboType].Height, m_Textures[m_vCombos[i].ComboType],m_vCombos[i].ComboType));
                    }
                }    
            }

            for (int i = 0; i < m_vObtainedCombos.Count;i++)
            {
                // Only the first tray card that reports a hit while selection is allowed gets
                // chosen. Once it is, later cards are not even hit-tested.
                if (m_bCanSelectCombo)
                {
                    if (m_vObtainedCombos[i].CheckClick(mouseX, mouseY))
                    {
                        m_iSelectedCombo = m_vObtainedCombos[i].ComboType;
                        m_bCanSelectCombo = false;
                    }
                }
            }
        }

        /// <summary>
        /// Calls CheckClick on each tray card only for what that call does itself. The result is
        /// ignored and nothing gets selected.
        /// </summary>
        public void RightClick(int mouseX, int mouseY)
        {
            for (int i = 0; i < m_vObtainedCombos.Count; i++)
            {
                m_vObtainedCombos[i].CheckClick(mouseX, mouseY);
            }
        }

        /// <summary>
        /// Field cards are drawn after the tray, so they appear on top of it.
        /// </summary>
        public void Draw(SpriteBatch spritebatch)
        {
            for (int i = 0; i < m_vObtainedCombos.Count; i++)
            {
                m_vObtainedCombos[i].Draw(spritebatch);
            }

            for (int i = 0; i < m_vCombos.Count; i++)
            {
                m_vCombos[i].Draw(spritebatch);
            }
            
        }

        /// <summary>
        /// Returns -1 until something is selected, then the same type on every call until
        /// ComboDone.
        /// </summary>
        public int CheckForCombo()
        {
            return m_iSelectedCombo;
        }

		/// <summary>
		/// Call this once the selected card has been handled. Until then, clicks and number keys
		/// cannot select another card.
		/// </summary>
		public void ComboDone()
		{
		    m_bCanSelectCombo = true;
		    m_iSelectedCombo = -1;
		}

		public void MoreCards()
		{
		    // Lasts 3600 Update calls. Integer halving drops the remainder: a gap of 5 becomes 2.
		    // Another Mas Cartas while it lasts halves the same kept gap, so only the count restarts.
		    m_iMoreCardsCounter = 60*60;
		    if(!m_bMoreCardsSelected)
		        m_iTimeMultipleBeforeMoreCards = m_TimeMultiple;
		    m_TimeMultiple = m_iTimeMultipleBeforeMoreCards/2;
		    m_bMoreCardsSelected = true;
		}

        

        public int CheckNewCombo()
        {
            // Stays true until a spawn takes the random branch, so repeated calls between spawns
            // return the same value.
            if (m_bGotNewCard)
            {
                return m_FirstCardCounter;//Update ya lo ha avanzado: es la carta nueva +1, porque el 0 significa vacio.
            }

            else return -1;
            
        }

        /// <summary>
        /// Expects the value from CheckNewCombo, which is the type plus 1: once type 0 is unlocked,
        /// 1 gives the first text. 0 and any value above 11 give Error.
        /// </summary>
        public string GetComboText(int combo)
        {
            string comboText;

            switch (combo)
            { 
                
                case 1:
                     comboText= "          COMBO NUEVA!! _____  \r\n                             Combo:\r\n                              - Cambia Color\r\n                             Uso:\r\n                              - Selecciona el combo y haz click sobre la espiral para que \r\n                                cambie el color de todas las bolas al de la espiral\r\n                            ";
                     break;
                 case 2:
                     comboText = "          COMBO NUEVA!! _____  \r\n                             Combo:\r\n                              - Cambia Forma\r\n                             Uso:\r\n                              - Selecciona el combo y haz click sobre la espiral para que \r\n                                cambie la forma de todas las bolas a la de la espiral\r\n                            ";
                     break;
                case 3:
                         comboText = "          COMBO NUEVA!! _____  \r\n                             Combo:\r\n                              - X10 Puntos\r\n                             Uso:\r\n                              - Selecciona el combo y haz click sobre la espiral para que \r\n                                todas las bolas en esa espiral den x10 veces mas puntos\r\n                            ";
                         break;
                case 4:
                         comboText = "          COMBO NUEVA!! _____  \r\n                             Combo:\r\n                              - Vida Extra\r\n                             Uso:\r\n                              - Selecciona el combo y haz click sobre la espiral para que \r\n                                recupere un aspa\r\n                            ";
                         break;
                case 5:
                         comboText = "          COMBO NUEVA!! _____  \r\n                             Combo:\r\n                              - Pausar Bolas\r\n                             Uso:\r\n                              - Selecciona el combo y haz click sobre la espiral para que \r\n                                todas las bolas se detengan unos instantes\r\n                            ";
                         break;
                case 6:
                         comboText = "          COMBO NUEVA!! _____  \r\n                             Combo:\r\n                              - Ralentizar Bolas\r\n                             Uso:\r\n                              - Selecciona el combo y haz click sobre la espiral para que \r\n                                todas sus bolas se ralentizen durante unos segundos\r\n                            ";
                         break;
                         
                case 7:
                         comboText = "          COMBO NUEVA!! _____  \r\n                             Combo:\r\n                              - Caos\r\n                             Uso:\r\n                              - Selecciona el combo y haz click sobre la espiral para que \r\n                                esta genere un monton de bolas\r\n                            ";
                         break;
                case 8:
                    comboText = "          COMBO NUEVA!! _____  \r\n                             Combo:\r\n                              - Multiple\r\n                             Uso:\r\n                              - Selecciona el combo y haz click sobre la espiral para que \r\n                                la siguiente carta afecte a todas las espirales\r\n                            ";
                    break;
                case 9:
                    comboText = "          COMBO NUEVA!! _____  \r\n                             Combo:\r\n                              - Succion\r\n                             Uso:\r\n                              - Selecciona el combo y haz click sobre la espiral para que \r\n                                la espiral absorba todas las bolas\r\n                            ";
                    break;
                case 10:
                    comboText = "          COMBO NUEVA!! _____  \r\n                             Combo:\r\n                              - Combo HITS!\r\n                             Uso:\r\n                              - Selecciona el combo y haz click sobre la espiral para que \r\n                                aumente el multiplicador de puntos si mantienes un ritmo de 1 bola\r\n                                por cada medio segundo al menos.\r\n                            ";
                    break;
                case 11:
                    comboText = "          COMBO NUEVA!! _____  \r\n                             Combo:\r\n                              - Mas Cartas\r\n                             Uso:\r\n                              - Selecciona el combo y haz click en cualquier lugar para que\r\n                                se doble la velocidad con la que aparecen cartas.\r\n                                \r\n                            ";
                    break;
                default:
                    comboText = "Error";
                    break;
             
            }

            return comboText;
        }

    }
  }
