/*
 * Stores one high score entry, either for a single player or for a team of up to four named
 * players.
 */
namespace Papercraft_Monsters
{
    public class HighScoreListing
    {
        const int max_players=4;
        public string[] name = new string[max_players];//only for use in net version
        public bool team_score=false;
        public int number_of_players_in_team = 1;
        public int rank = 1;
        public int score = 0;
        public int wave_reached = 0;
        public int kills = 0;

        /// <summary>
        /// Fills only the first name slot and the score; team settings and the other name slots
        /// keep whatever they held.
        /// </summary>
        public void add_sp_listing(string p_name, int p_score)
        {
            name[0] = p_name;
            score = p_score;
        }

        /// <summary>
        /// All four name slots are written whatever number_of_players is, so a smaller team still
        /// overwrites the later slots with the values passed in.
        /// </summary>
        public void add_coop_listing(int number_of_players,int p_score, string p_name_0, string p_name_1, string p_name_2, string p_name_3)
        {
            name[0] = p_name_0;
            name[1] = p_name_1;
            name[2] = p_name_2;
            name[3] = p_name_3;
            score = p_score;
            number_of_players_in_team = number_of_players;
        }
    }
}
