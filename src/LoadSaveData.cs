/*
 * Keeps a top-ten high-score table as XML in scores.xml, inside the HHSaveGames container of a
 * storage device picked when the object is built. LoadHighScores reads the table and sorts it
 * highest first. GetLowScore relies on that order to report the lowest stored score. InsertScore
 * loads the table, merges one new entry in order, keeps at most ten and writes the result back
 * through SaveHighScores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using System.IO;
using System.Xml.Serialization;


namespace QuickCompo
{
    public class LoadSaveData
    {
        IAsyncResult m_resultStorage = null;
        StorageDevice m_storage = null;
        /// <summary>
        /// Begin is followed at once by End, so construction waits until the player has picked a
        /// storage device.
        /// </summary>
        public LoadSaveData()
        {
            m_resultStorage = Guide.BeginShowStorageDeviceSelector(null, null);
            m_storage = Guide.EndShowStorageDeviceSelector(m_resultStorage);

            
        }

        public void SaveHighScores(List<HighScore> score)
        {
            // A list with more than ten entries is reported on the console and not written at all.
            if (score.Count > 10)
            {
                System.Console.WriteLine("ERROR: La lista es demasiado larga");
            }
            else
            {
                StorageContainer container = m_storage.OpenContainer("HHSaveGames");
                string filename = Path.Combine(container.Path, "scores.xml");

                // FileMode.Create replaces any earlier file, so the list written becomes the whole
                // table.
                FileStream stream = File.Open(filename, FileMode.Create);
                XmlSerializer xmlser = new XmlSerializer(typeof(List<HighScore>));
                xmlser.Serialize(stream, score);
                stream.Close();
                container.Dispose();

            }
        }


        public void LoadHighScores(out List<HighScore> lista)
        {
            StorageContainer container = m_storage.OpenContainer("HHSaveGames");
            string filename = Path.Combine(container.Path, "scores.xml");

            // This null is overwritten below. When no file exists, OpenOrCreate makes an empty
            // one, and the zero-length check then gives null.
            if (!File.Exists(filename))
                lista = null;


            FileStream stream = File.Open(filename, FileMode.OpenOrCreate, FileAccess.Read);
            XmlSerializer xmlser = new XmlSerializer(typeof(List<HighScore>));
            try
            {
                if(stream.Length!=0)
                    lista=(List<HighScore>)xmlser.Deserialize(stream);
                else
                    lista=null;
            }
            finally
            {
                stream.Close();
                container.Dispose();
            }

            // Bubble sort by Score, highest first. Only a strictly lower left score causes a swap,
            // so equal scores keep their order.
            if (lista != null)
            {
                for (int i = 0; i < lista.Count; i++)
                {
                    for (int j = 0; j < lista.Count - 1; j++)
                    {
                        if (lista[j].Score < lista[j + 1].Score)
                        {
                            HighScore aux = lista[j];
                            lista[j] = lista[j + 1];
                            lista[j + 1] = aux;

                        }
                    }
                }
            }
        }

        public void GetPoints(HighScore hs, out int points)
        {
            points = hs.Score;
        }

		/// <summary>
		/// Returns -1 unless the table holds ten entries. When it does, it returns the last score,
		/// which after sorting is the lowest.
		/// </summary>
		public int GetLowScore()
		{
			List<HighScore> lista;
			LoadHighScores(out lista);

			if (lista == null)
				return -1;
			else
			{
				if (lista.Count < 10)
					return -1;
				else
					return lista[lista.Count - 1].Score;
			}
		}

        //Ordenar lista al meter nueva puntuacion
        public void InsertScore(HighScore newscore)
        {
            List<HighScore> lista;
            List<HighScore> lista2 = new List<HighScore>();
            LoadHighScores(out lista);

            bool introducida = false;

            if (lista == null)
                lista2.Add(newscore);
            else
            {
                foreach (HighScore h in lista)
                {
                    // The new score goes in before the first stored score strictly below it, so it
                    // ranks after equal scores. Inserting 60 into 90, 60, 50 gives 90, 60, 60, 50.
                    if (h.Score < newscore.Score && !introducida)
                    {
                        lista2.Add(newscore);
                        introducida = true;
                        if (lista2.Count < 10)
                            lista2.Add(h);
                    }
                    else
                    {
                        // Stored entries stop being copied once ten are kept, which drops the
                        // lowest when a full table takes a new score.
                        if (lista2.Count < 10)
                            lista2.Add(h);
                    }
                }

                // The new score is lower than or equal to every stored score, so it is appended
                // only when fewer than ten are kept.
                if ((!introducida) && (lista2.Count < 10))
                    lista2.Add(newscore);
               
            }

            SaveHighScores(lista2);

        }



    }

}
