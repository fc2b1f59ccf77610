/*
 * Holds the game's shared session state: volume settings, menus and screen flags, round timing,
 * the pad-to-player mapping, two ten-slot high score tables and the unlock record. set() must run
 * before the tables are used, because it builds the menus, the identity pad mapping and fresh
 * table slots, then seeds placeholder scores. Storage is a two-step handshake: storage_selection
 * opens the device selector, and update_storage, polled afterwards, takes the chosen device,
 * resets the tables to placeholders and loads any saved tables and unlocks over them. Each save
 * and load method opens the same container by blocking on its async handle, reads or writes one
 * XML file, and catches every exception.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using System;
using System.IO;
using System.Xml.Serialization;

namespace Papercraft_Monsters
{
    class Info
    {
        public int menu_button_hold_time = 10;
        public float music_volume = default_music_volume;
        public float effects_volume = default_effects_volume;
        public float music_volume_mod = 0.7f;
        public const int dm_start_round = 0;
        public const int max_score_limit = 10000;
        public const int min_score_limit = 50;
        public const int score_limit_default = 100;
        public PlayerUnlocks unlocks = new PlayerUnlocks();
        public int character_a_unlock_score = 10000;
        public int character_b_unlock_score = 100000;
        public bool display_new_char_unlocked_msg = false;
        public float display_msg_time = 0f;
        public float max_display_msg_time = 90f;
        public bool unlocks_save_failed = false;
        public bool unlocks_load_failed = false;

        public static float default_music_volume = 0.5f;
        public static float default_effects_volume = 0.5f;

        /// <summary>
        /// Decimal copies of the two volumes. The increment methods step these and copy the result
        /// back to the floats, so each pair must stay in step; set_volume_defaults resets both
        /// halves together.
        /// </summary>
        public decimal effects_volume_dec = (decimal)default_effects_volume;
        public decimal music_volume_dec = (decimal)default_music_volume;
        /// <summary>
        /// The value steps through decimal so repeated steps such as 0.1 land on exact values; at
        /// or below 0.5 it clamps to 0..1, above 0.5 it is capped at 0.9.
        /// </summary>
        public void increment_music_volume(float incr)
        {
            // The branch is chosen on the current float. Starting at 0.5 with incr 0.1, this
            // branch gives 0.6. The next call takes the other branch, which has no lower clamp,
            // and three more steps reach the 0.9 cap.
            if (music_volume <= 0.5f)
            {
                music_volume_dec += (decimal)incr;
                if (music_volume_dec >= 1)
                {
                    music_volume_dec = 1;
                }
                else if (music_volume_dec <= 0)
                {
                    music_volume_dec = 0;
                }
                music_volume = (float)music_volume_dec;
            }
            else
            {
                // In this branch the float is derived first and then checked, and the cap resets
                // both copies so the next step starts from exactly 0.9.
                music_volume_dec += (decimal)incr;
                music_volume = (float)music_volume_dec;
                if (music_volume >= 0.9f)
                {
                    music_volume = 0.9f;
                    music_volume_dec = 0.9m;
                }
            }
        }
        /// <summary>
        /// Follows the same stepping, clamping and capping rules as increment_music_volume, applied
        /// to the effects volume and its decimal copy.
        /// </summary>
        public void increment_effects_volume(float incr)
        {
            if (effects_volume <= 0.5f)
            {
                effects_volume_dec += (decimal)incr;
                if (effects_volume_dec >= 1)
                {
                    effects_volume_dec = 1;
                }
                else if (effects_volume_dec <= 0)
                {
                    effects_volume_dec = 0;
                }
                effects_volume = (float)effects_volume_dec;
            }
            else
            {
                effects_volume_dec += (decimal)incr;
                effects_volume = (float)effects_volume_dec;
                if (effects_volume >= 0.9f)
                {
                    effects_volume = 0.9f;
                    effects_volume_dec = 0.9m;
                }
            }
        }
        /// <summary>
        /// Both float and decimal copies are reset. If only the floats were reset, the next
        /// increment would step from the old decimal value and jump back to it.
        /// </summary>
        public void set_volume_defaults()
        {
            effects_volume = default_effects_volume;
            music_volume = default_music_volume;
            effects_volume_dec = (decimal)default_effects_volume;
            music_volume_dec = (decimal)default_music_volume;
        }

        /// <summary>
        /// Set only by update_storage and null until then, so a save or open call made earlier
        /// throws inside its try block and is caught there.
        /// </summary>
        public StorageDevice S_device;
        /// <summary>
        /// Async handle of the device selector. storage_selection sets it, update_storage polls it,
        /// and every save and open method closes its wait handle.
        /// </summary>
        private IAsyncResult result;

        public int button_graphic_width = 40;
        public int button_graphic_height = 40;
        
        public int number_of_signed_in_gamers = 0;
        
        public bool game_paused = false;
        public bool vibration_on = true;

        public float time_between_player_hurt_sfx = 15;
        public float time_since_last_player_hurt_sfx = 0;

        public HighScoresTable individual_table = new HighScoresTable();
        public HighScoresTable team_table = new HighScoresTable();
        public bool program_just_started = true;

        public int kill_limit_default = 20;
        public int kill_limit = 20;
        public int min_kill_limit = 10;
        public int max_kill_limit = 200;
        public int kill_limit_increment = 10;

        /// <summary>
        /// Inserts a score by carrying it down the ten slots. Wherever the carried score is
        /// strictly greater than a slot's score, that slot takes the carried entry and the old
        /// entry is carried on, so the last displaced entry falls off the end. Example: with scores
        /// 500, 300, 100 and 400 added, slot 1 becomes 400, slot 2 becomes 300 and slot 3 becomes
        /// 100. An equal score never displaces, so it lands below existing ties. The table must
        /// already be in descending order for the result to stay sorted.
        /// </summary>
        public void add_to_top_ten_sp(string player_name, int player_score)
        {
            string altered_player_name = player_name;
            int altered_player_score = player_score;

            string name_to_return_temp;
            int score_to_return_temp;

            for (int i = 0; i < 10; i++)
            {
                if (altered_player_score > individual_table.top_ten[i].score)
                {
                    // Only the first name of a displaced single-player entry is carried down.
                    name_to_return_temp = individual_table.top_ten[i].name[0];
                    score_to_return_temp = individual_table.top_ten[i].score;

                    individual_table.top_ten[i].add_sp_listing(altered_player_name, altered_player_score);

                    altered_player_name = name_to_return_temp;
                    altered_player_score = score_to_return_temp;
                }
            }
        }
        /// <summary>
        /// Uses the same carry-down insertion as add_to_top_ten_sp on the team table, but the whole
        /// listing moves: team size, score and all four name slots, so a displaced team keeps every
        /// member's name.
        /// </summary>
        public void add_top_ten_coop(int number_of_players, int score, string name_0, string name_1, string name_2, string name_3)
        {
            int altered_number_of_players = number_of_players;
            int altered_score = score;
            string altered_name_0 = name_0;
            string altered_name_1 = name_1;
            string altered_name_2 = name_2;
            string altered_name_3 = name_3;

            int number_of_players_temp;
            int score_temp;
            string name_0_temp;
            string name_1_temp;
            string name_2_temp;
            string name_3_temp;

            for (int i = 0; i < 10; i++)
            {
                if (altered_score > team_table.top_ten[i].score)
                {
                    number_of_players_temp = team_table.top_ten[i].number_of_players_in_team;
                    score_temp = team_table.top_ten[i].score;
                    name_0_temp = team_table.top_ten[i].name[0];
                    name_1_temp = team_table.top_ten[i].name[1];
                    name_2_temp = team_table.top_ten[i].name[2];
                    name_3_temp = team_table.top_ten[i].name[3];

                    team_table.top_ten[i].add_coop_listing(altered_number_of_players, altered_score, altered_name_0, altered_name_1, altered_name_2, altered_name_3);

                    altered_number_of_players = number_of_players_temp;
                    altered_score = score_temp;
                    altered_name_0 = name_0_temp;
                    altered_name_1 = name_1_temp;
                    altered_name_2 = name_2_temp;
                    altered_name_3 = name_3_temp;
                }
            }
        }
        /// <summary>
        /// Sets score, kills and wave to zero and team size to one in every slot of both tables;
        /// names are left as they were. update_storage follows this with set_default_highscores,
        /// whose highest-first calls then fill slots 0 to 9 in order, because each placeholder
        /// beats the next zeroed slot.
        /// </summary>
        public void clear_high_scores()
        {
            for (int i = 0; i < 10; i++)
            {
                individual_table.top_ten[i].kills = 0;
                individual_table.top_ten[i].score = 0;
                individual_table.top_ten[i].number_of_players_in_team = 1;
                individual_table.top_ten[i].wave_reached = 0;

                team_table.top_ten[i].kills = 0;
                team_table.top_ten[i].score = 0;
                team_table.top_ten[i].number_of_players_in_team = 1;
                team_table.top_ten[i].wave_reached = 0;
            }
        }
        /// <summary>
        /// Seeds each table with ten placeholder scores from 5,000,000 down to 1,000. Team entries
        /// count as one-player teams with only the first name set.
        /// </summary>
        public void set_default_highscores()
        {
            add_to_top_ten_sp("Beat This Score", 5000000);
            add_to_top_ten_sp("Beat This Score", 1000000);
            add_to_top_ten_sp("Beat This Score", 500000);
            add_to_top_ten_sp("Beat This Score", 250000);
            add_to_top_ten_sp("Beat This Score", 100000);
            add_to_top_ten_sp("Beat This Score", 50000);
            add_to_top_ten_sp("Beat This Score", 10000);
            add_to_top_ten_sp("Beat This Score", 5000);
            add_to_top_ten_sp("Beat This Score", 2500);
            add_to_top_ten_sp("Beat This Score", 1000);
            add_top_ten_coop(1, 5000000, "Beat This Score", null, null, null);
            add_top_ten_coop(1, 1000000, "Beat This Score", null, null, null);
            add_top_ten_coop(1, 500000, "Beat This Score", null, null, null);
            add_top_ten_coop(1, 250000, "Beat This Score", null, null, null);
            add_top_ten_coop(1, 100000, "Beat This Score", null, null, null);
            add_top_ten_coop(1, 50000, "Beat This Score", null, null, null);
            add_top_ten_coop(1, 10000, "Beat This Score", null, null, null);
            add_top_ten_coop(1, 5000, "Beat This Score", null, null, null);
            add_top_ten_coop(1, 2500, "Beat This Score", null, null, null);
            add_top_ten_coop(1, 1000, "Beat This Score", null, null, null);
        }
        /// <summary>
        /// Blocks until the container opens, replaces unlocks.sav with an XML serialization of
        /// unlocks, and records the outcome in unlocks_save_failed.
        /// </summary>
        public void save_unlocks()
        {
            try
            {
                IAsyncResult open_result = S_device.BeginOpenContainer("StoragePapercraftMonsters", null, null);
                open_result.AsyncWaitHandle.WaitOne();

                using StorageContainer container = S_device.EndOpenContainer(open_result);

                result.AsyncWaitHandle.Close();

                string filename = "unlocks.sav";

                if (container.FileExists(filename))
                    container.DeleteFile(filename);

                using Stream stream = container.CreateFile(filename);

                XmlSerializer serializer = new XmlSerializer(typeof(PlayerUnlocks));

                serializer.Serialize(stream, unlocks);

                unlocks_save_failed = false;
            }
            catch
            {
                unlocks_save_failed = true;
            }
        }
        /// <summary>
        /// Loads unlocks.sav into unlocks. If the file does not exist, it returns early and leaves
        /// unlocks and unlocks_load_failed unchanged.
        /// </summary>
        public void open_unlocks()
        {
            try
            {
                IAsyncResult open_result = S_device.BeginOpenContainer("StoragePapercraftMonsters", null, null);
                open_result.AsyncWaitHandle.WaitOne();

                using StorageContainer container = S_device.EndOpenContainer(open_result);
                result.AsyncWaitHandle.Close();
                string filename = "unlocks.sav";

                if (container.FileExists(filename) == false)
                {
                    return;
                }

                using Stream stream = container.OpenFile(filename, FileMode.Open);

                XmlSerializer serializer = new XmlSerializer(typeof(PlayerUnlocks));

                unlocks = serializer.Deserialize(stream) as PlayerUnlocks;

                unlocks_load_failed = false;
            }
            catch
            {
                unlocks_load_failed = true;
            }
        }
        /// <summary>
        /// Writes team_table to team_top_ten.sav the same way save_unlocks writes its file.
        /// Failures are swallowed and set no flag.
        /// </summary>
        public void save_highscores_coop()
        {
            try
            {
                IAsyncResult open_result = S_device.BeginOpenContainer("StoragePapercraftMonsters", null, null);
                open_result.AsyncWaitHandle.WaitOne();

                using StorageContainer container = S_device.EndOpenContainer(open_result);

                result.AsyncWaitHandle.Close();

                string filename = "team_top_ten.sav";

                if (container.FileExists(filename))
                    container.DeleteFile(filename);

                using Stream stream = container.CreateFile(filename);

                XmlSerializer serializer = new XmlSerializer(typeof(HighScoresTable));

                serializer.Serialize(stream, team_table);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Writes individual_table to individual_top_ten.sav. Like the team save, any failure is
        /// swallowed silently.
        /// </summary>
        public void save_highscores_sp()
        {
            try
            {
                IAsyncResult open_result = S_device.BeginOpenContainer("StoragePapercraftMonsters", null, null);
                open_result.AsyncWaitHandle.WaitOne();

                using StorageContainer container = S_device.EndOpenContainer(open_result);

                result.AsyncWaitHandle.Close();

                string filename = "individual_top_ten.sav";

                if (container.FileExists(filename))
                    container.DeleteFile(filename);

                using Stream stream = container.CreateFile(filename);

                XmlSerializer serializer = new XmlSerializer(typeof(HighScoresTable));

                serializer.Serialize(stream, individual_table);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Replaces team_table with the saved table when team_top_ten.sav exists. Otherwise the
        /// table already in memory stays; when called from update_storage, that is the placeholder
        /// set.
        /// </summary>
        public void open_highscores_coop()
        {
            try
            {
                IAsyncResult open_result = S_device.BeginOpenContainer("StoragePapercraftMonsters", null, null);
                open_result.AsyncWaitHandle.WaitOne();

                using StorageContainer container = S_device.EndOpenContainer(open_result);

                result.AsyncWaitHandle.Close();
                string filename = "team_top_ten.sav";

                if (container.FileExists(filename) == false)
                {
                    return;
                }

                using Stream stream = container.OpenFile(filename, FileMode.Open);

                XmlSerializer serializer = new XmlSerializer(typeof(HighScoresTable));

                team_table = serializer.Deserialize(stream) as HighScoresTable;

            }
            catch
            {
            }
        }
        /// <summary>
        /// Loads individual_top_ten.sav the same way open_highscores_coop loads the team file, with
        /// an extra catch around the deserialization.
        /// </summary>
        public void open_highscores_sp()
        {
            try
            {
                IAsyncResult open_result = S_device.BeginOpenContainer("StoragePapercraftMonsters", null, null);
                open_result.AsyncWaitHandle.WaitOne();

                using StorageContainer container = S_device.EndOpenContainer(open_result);

                result.AsyncWaitHandle.Close();
                string filename = "individual_top_ten.sav";

                if (container.FileExists(filename) == false)
                {
                    return;
                }

                using Stream stream = container.OpenFile(filename, FileMode.Open);

                XmlSerializer serializer = new XmlSerializer(typeof(HighScoresTable));
                // If deserialization throws, the assignment never happens, so individual_table
                // keeps its previous contents.
                try
                {
                    individual_table = serializer.Deserialize(stream) as HighScoresTable;
                }
                catch { }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Filled by set(), which calls each menu's own setup method.
        /// </summary>
        public Menu main_menu = new Menu();
        public Menu player_numbers_menu = new Menu();
        public Menu options_menu = new Menu();
        
        /// <summary>
        /// Among these screen flags, only start_screen_open starts as true.
        /// </summary>
        public bool kill_limit_selection_open = false;
        public bool credits_open = false;
        public bool game_over = false;
        public bool game_over_screen = false;
        public bool score_board_screen = false;
        public bool hall_of_fame_screen_individual = false;
        public bool hall_of_fame_screen_team = false;
        public bool start_screen_open = true;

        public bool display_storage_select = false;
        public bool finished_storage_select = false;
        public bool display_storage_not_selected_message = false;
        public string storage_not_selected_message_part_one = "A storage device has not been selected";
        public string storage_not_selected_message_part_two = "Without selecting one your highscores will not be saved";
        public string storage_not_selected_message_part_three = "You can select a device in the options menu";

        public bool controls_screen = false;
        public bool controls_screen_accessed_from_pause_menu = false;

        public int dm_round = 0;
        public int score_limit = score_limit_default;

        public bool in_between_rounds = false;
        /// <summary>
        /// Countdown lengths in time-step units. round_ended uses the 300 gap, and reset_rounds
        /// uses the shorter 180 gap while the counter sits at round 0.
        /// </summary>
        public float time_between_rounds = 300;
        public float time_between_rounds_b = 180;
        public float time_until_next_round = 0;

        public void round_ended()
        {
            in_between_rounds = true;
            // Starts the gap countdown; update_round counts it down while in_between_rounds stays
            // true.
            time_until_next_round = time_between_rounds;
        }
        /// <summary>
        /// Clears the between-rounds flag and advances the round counter. It does not look at
        /// time_until_next_round, so the caller decides when the countdown has run out.
        /// </summary>
        public void start_new_round()
        {
            in_between_rounds = false;
            dm_round++;
        }
        /// <summary>
        /// Counts the gap down by the frame's time step, but only between rounds. Nothing here
        /// clamps the value, so it can go below zero.
        /// </summary>
        public void update_round(float timeM)
        {
            if (in_between_rounds)
            {
                time_until_next_round -= timeM;
            }
        }
        /// <summary>
        /// Puts the counter back to dm_start_round and starts a between-rounds gap of
        /// time_between_rounds_b.
        /// </summary>
        public void reset_rounds()
        {
            dm_round = dm_start_round;
            in_between_rounds = true;
            time_until_next_round = time_between_rounds_b;
        }

        /// <summary>
        /// Stops the selector from opening twice. storage_selection sets it, and update_storage
        /// clears it once the selector has completed.
        /// </summary>
        private bool GameSaveRequested = false;

        public bool character_selection_open = false;

        public bool single_player = false;
        public bool co_op = false;
        public bool deathmatch = false;

        /// <summary>
        /// Indexed by pad (0 to 3); each entry holds the player slot that pad controls.
        /// </summary>
        public int[] pad_currentstate_number = new int[4];

        /// <summary>
        /// Returns the first pad mapped to players_number. If no pad is, it returns 0.
        /// </summary>
        public int get_players_gamepad_number(int players_number)
        {
            for (int i = 0; i < 4; i++)
            {
                if (pad_currentstate_number[i] == players_number) { return i; }
            }
            return 0;
        }
        /// <summary>
        /// Swaps assignments: any pad holding currentstate_number takes pad_number's old value,
        /// then pad_number takes currentstate_number. Example: from [0,1,2,3],
        /// change_controller_assignment(2, 0) first gives [2,1,2,3] and then [2,1,0,3]. If
        /// pad_number already holds that value, nothing changes.
        /// </summary>
        public void change_controller_assignment(int pad_number, int currentstate_number)
        {
            for (int i = 0; i < 4; i++)
            {
                if (pad_currentstate_number[i] == currentstate_number)
                {
                    pad_currentstate_number[i] = pad_currentstate_number[pad_number];
                }
            }

            pad_currentstate_number[pad_number] = currentstate_number;
        }
        public void default_controller_state_set()
        {
            for (int i = 0; i < 4; i++)
            {
                pad_currentstate_number[i] = i;
            }
        }

        /// <summary>
        /// Initialization entry point. The fresh listings must exist before set_default_highscores,
        /// because the insertion methods read top_ten[i].score from each slot.
        /// </summary>
        public void set()
        {
            main_menu.set_main_menu();
            options_menu.set_options_menu();
            player_numbers_menu.set_player_numbers_menu();
            default_controller_state_set();
            for (int i = 0; i < 10; i++)
            {
                individual_table.top_ten[i] = new HighScoreListing();
                team_table.top_ten[i] = new HighScoreListing();
            }
            set_default_highscores();
        }

        /// <summary>
        /// Opens the device selector only when the system guide is not showing and no request is
        /// pending. The result is collected later by update_storage.
        /// </summary>
        public void storage_selection()
        {
            if (!Guide.IsVisible && !GameSaveRequested)
            {
                GameSaveRequested = true;
                result = StorageDevice.BeginShowSelector(null, null);
            }
        }
        /// <summary>
        /// Poll this after storage_selection. It does nothing until the selector completes; then it
        /// either loads all saved data or flags the not-selected message. In both cases it closes
        /// the selection state so a new request can start.
        /// </summary>
        public void update_storage()
        {
            if (GameSaveRequested && result.IsCompleted)
            {
                S_device = StorageDevice.EndShowSelector(result);

                if (S_device != null && S_device.IsConnected)
                {
                    // The tables are reset and reseeded first, so a missing or unreadable save
                    // file leaves placeholders rather than earlier data.
                    clear_high_scores();
                    set_default_highscores();
                    open_highscores_sp();
                    open_highscores_coop();
                    open_unlocks();
                    finished_storage_select = true;
                }
                else
                {
                    display_storage_not_selected_message = true;
                }
                display_storage_select = false;
                GameSaveRequested = false;
            }
        }
    }
}
