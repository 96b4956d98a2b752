namespace QuickCompo
{
    /// <summary>
    /// One row of the high-score table, as LoadSaveData writes it to scores.xml.
    /// </summary>
    public class HighScore
    {
        public string Nick;
        public int Score;
    }
}
