using System.Xml.Serialization;


namespace Papercraft_Monsters
{
    /// <summary>
    /// A table of player high scores, kept in a sorted sequence from top to bottom.
    /// </summary>
    public class HighScoresTable
    {
        /// <summary>
        /// Fixed at 10 slots, and each slot is null until a listing is assigned.
        /// </summary>
        public HighScoreListing[] top_ten = new HighScoreListing[10];

    }// end of class HighScoresTable
}
