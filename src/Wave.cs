/*
 * Holds one wave's configuration and times its mini-waves. A set_*_wave method fills the spawn
 * counts, score-cube counts and per-pickup limits for one wave type, scaled by level. update adds
 * elapsed time; when a mini-wave runs out, it advances the count and raises a completion flag,
 * plus a quarter flag at mini-waves 3, 6 and 9. get_spawn_numbers consumes the completion flag,
 * restarts the timer and returns the monster and score-cube counts. It must run after update,
 * before the next update clears the quarter flags.
 */
using System;

namespace Papercraft_Monsters
{
    /// <summary>
    /// Each set_*_wave method overwrites only the fields it names. Every other field keeps its
    /// initial value or whatever an earlier call left, so applying two presets to one Wave mixes
    /// them.
    /// </summary>
    class Wave
    {
        //numbers hold the monster spawn numbers
        //pickup spawn numbers hold the max numbers of each pickup spawnable
        public bool draw_hint = false;
        /// <summary>
        /// Compared against time_since_start_of_mini_wave, which grows by timeM on each update
        /// call.
        /// </summary>
        public float mini_wave_duration = 360;
        public float time_since_start_of_mini_wave = 0;

        /// <summary>
        /// update stops advancing once current_mini_wave reaches this value. The quarter points are
        /// fixed at 3, 6 and 9, so with the 7 mini-waves that set_score_cube_wave uses, the
        /// third-quarter flag is never raised.
        /// </summary>
        public int num_of_mini_waves = 12;
        public int base_monster_numbers = 4;
        public int increase_in_monsters_per_mini_wave = 0;

        public int wave_number = 0;
        public bool skip_wave = false;
        public bool mini_wave_complete = false;
        public int current_mini_wave = 0;
        /// <summary>
        /// get_spawn_numbers gives score cubes only while current_mini_wave, already incremented,
        /// is at most this value; with 6, mini-waves 7 onward yield none.
        /// </summary>
        public int last_score_cube_mini_wave = 6;///must be divisable by 3 

        public int num_of_one_hundred_score_cubes_per_miniwave = 0;
        public int num_of_five_hundred_score_cubes_per_miniwave = 0;
        public int num_of_one_hundred_score_cubes_quarter_bonus = 0;
        public int num_of_five_hundred_score_cubes_quarter_bonus = 0;

        public int min_fast_enemies = 0;
        public int max_fast_enemies = 0;

        public int min_flying_saucers = 0;
        public int max_flying_saucers = 0;

        public int min_eyeballs = 0;
        public int max_eyeballs = 0;

        public int min_aztec_statues = 0;
        public int max_aztec_statues = 0;

        public string hint_text_line_one;
        public string hint_text_line_two;

        public bool score_cubes_only = false;
        public int max_end_of_quarter_npc_spawn_increase = 0;
        public int min_end_of_quarter_npc_spawn_increase = 0;

        private Random random = new Random();

        public bool first_quarter_just_ended = false;
        public bool second_quarter_just_ended = false;
        public bool third_quarter_just_ended = false;

        /// <summary>
        /// Per-pickup limits, indexed as listed in the constructor. Each set_*_wave method and
        /// set_default_pickup_numbers writes all six slots.
        /// </summary>
        public int[] pickup_spawn_numbers = new int[6];
        

        public Wave()
        {
            for (int i = 0; i < 6; i++)
            {
                pickup_spawn_numbers[i] = 0;

            }
            /*
            0: Magnet
            1: Shotgun
            2: Sawed off
            3: Machine Gun
            4: Rocket Launcher
            5: Flame Thrower
             */

        }

        /// <summary>
        /// Monsters are off here: base_monster_numbers is 0, and score_cubes_only makes
        /// get_spawn_numbers return 0. That leaves score cubes only: 12 hundred-point and 2
        /// five-hundred-point cubes per mini-wave, with 10 and 2 more at quarter ends. The hint is
        /// set only at level 0.
        /// </summary>
        public void set_score_cube_wave(int level)
        {
            if (level == 0)
            {
                draw_hint = true;
                hint_text_line_one = "Shoot the flying cubes";
                hint_text_line_two = "to increase your score!";
            }
            num_of_five_hundred_score_cubes_per_miniwave = 2;
            num_of_one_hundred_score_cubes_per_miniwave = 12;
            num_of_five_hundred_score_cubes_quarter_bonus = 2;
            num_of_one_hundred_score_cubes_quarter_bonus = 10;
            base_monster_numbers = 0;
            score_cubes_only = true;
            num_of_mini_waves = 7;

            // The magnet limit falls with level: 2 at level 0 and 1 at level 1, and the override
            // below sets it to 0 at level 2 and above.
            pickup_spawn_numbers[0] = 2 - level;
            if (level >= 2)
            {
                pickup_spawn_numbers[0] = 0;

            }
            pickup_spawn_numbers[1] = 2;
            pickup_spawn_numbers[2] = 2;
            pickup_spawn_numbers[3] = 3;
            pickup_spawn_numbers[4] = 0;
            pickup_spawn_numbers[5] = 0;

        }
        /// <summary>
        /// Level 1 gives 5 base monsters, exactly 4 saucers, and an end-of-quarter increase drawn
        /// by Random.Next(3, 5), so 3 or 4.
        /// </summary>
        public void set_saucer_intro_wave(int level)
        {
            if (level == 0)
            {
                draw_hint = true;
                hint_text_line_one = "Rocket Launchers are effective";
                hint_text_line_two = "against flying saucers!";
            }
            base_monster_numbers = 4 + level;
            min_eyeballs = 0;
            max_eyeballs = 12;

            min_flying_saucers = 2 + ( level * 2 );
            max_flying_saucers = 2 + ( level * 2 );

            num_of_five_hundred_score_cubes_quarter_bonus = 1;
            num_of_one_hundred_score_cubes_per_miniwave = 1;
            num_of_one_hundred_score_cubes_quarter_bonus = 2;

            min_end_of_quarter_npc_spawn_increase = 2 + level;
            max_end_of_quarter_npc_spawn_increase = 4 + level;

            
            // Unlike set_score_cube_wave, this method floors the magnet limit at 1 for level 2 and
            // above.
            pickup_spawn_numbers[0] = 2 - level;
            if (level >= 2)
            {
                pickup_spawn_numbers[0] = 1;

            }
            pickup_spawn_numbers[1] = 3;
            pickup_spawn_numbers[2] = 1;
            pickup_spawn_numbers[3] = 2;
            pickup_spawn_numbers[4] = 1;
            pickup_spawn_numbers[5] = 2;
        }
        /// <summary>
        /// Min and max are equal, so the saucer, statue and eyeball counts are fixed per level;
        /// level 1 gives 7 saucers, 6 statues and 23 eyeballs.
        /// </summary>
        public void set_specials_wave(int level)
        {
            base_monster_numbers = 4 + level;

            min_flying_saucers = 4 + ( level * 3 );
            max_flying_saucers = 4 + ( level * 3 );

            min_aztec_statues = 3 + ( level * 3 );
            max_aztec_statues = 3 + ( level * 3 );

            max_eyeballs = 17 + ( level * 6 );
            min_eyeballs = 17 + ( level * 6 );

            // Only the maximum increase is set here; the minimum keeps its previous value.
            max_end_of_quarter_npc_spawn_increase = 0;


            num_of_five_hundred_score_cubes_quarter_bonus = 1;
            num_of_one_hundred_score_cubes_per_miniwave = 1;
            num_of_one_hundred_score_cubes_quarter_bonus = 2;

            pickup_spawn_numbers[0] = 2 - level;
            if (level >= 2)
            {
                pickup_spawn_numbers[0] = 0;

            }
            pickup_spawn_numbers[1] = 4;
            pickup_spawn_numbers[2] = 4;
            pickup_spawn_numbers[3] = 3;
            pickup_spawn_numbers[4] = 0;
            pickup_spawn_numbers[5] = 3;

        }
        /// <summary>
        /// Level 0 gives 2 base monsters and 5 statues; each level adds 1 monster and 2 statues.
        /// </summary>
        public void set_aztec_statue_wave(int level)
        {
            base_monster_numbers = 2 + level;
            min_eyeballs = 0;
            max_eyeballs = 12;

            min_aztec_statues = 5 + (level * 2);
            max_aztec_statues = 5 + (level * 2);

            num_of_five_hundred_score_cubes_quarter_bonus = 1;
            num_of_one_hundred_score_cubes_per_miniwave = 1;
            num_of_one_hundred_score_cubes_quarter_bonus = 2;

            // At level 0 the end-of-quarter increase is Random.Next(5, 6), which always returns 5.
            min_end_of_quarter_npc_spawn_increase = 5 + level;
            max_end_of_quarter_npc_spawn_increase = 6 + level;

            pickup_spawn_numbers[0] = 2 - level;
            if (level >= 2)
            {
                pickup_spawn_numbers[0] = 0;

            }
            pickup_spawn_numbers[1] = 4;
            pickup_spawn_numbers[2] = 1;
            pickup_spawn_numbers[3] = 4;
            pickup_spawn_numbers[4] = 0;
            pickup_spawn_numbers[5] = 0;

        }
        /// <summary>
        /// Level 0 uses 3 base monsters, then level 1 jumps to 5, since the else branch starts from
        /// 4 + level.
        /// </summary>
        public void set_regular_wave(int level)
        {
            if (level == 0)
            {
                base_monster_numbers = 3;
            }
            else
            {
                base_monster_numbers = 4 + level;
            }
            min_eyeballs = 0;
            max_eyeballs = 12;

            num_of_five_hundred_score_cubes_quarter_bonus = 1;
            num_of_one_hundred_score_cubes_per_miniwave = 1;
            num_of_one_hundred_score_cubes_quarter_bonus = 2;

            min_end_of_quarter_npc_spawn_increase = 2 + level;
            max_end_of_quarter_npc_spawn_increase = 4 + level;
           

            pickup_spawn_numbers[0] = 2 - level;
            if (level >= 2)
            {
                pickup_spawn_numbers[0] = 1;

            }
            pickup_spawn_numbers[1] = 2;
            pickup_spawn_numbers[2] = 1;
            pickup_spawn_numbers[3] = 2;
            pickup_spawn_numbers[4] = 1;
            pickup_spawn_numbers[5] = 0;
        }
        /// <summary>
        /// Sets the largest end-of-quarter increase of the presets: level 1 draws from
        /// Random.Next(9, 10), which always returns 9. The shotgun limit is 4 at level 0 and 3
        /// above it.
        /// </summary>
        public void set_swarm_wave(int level)
        {
            if (level == 0)
            {
                draw_hint = true;
                hint_text_line_one = "Shotguns are effective against";
                hint_text_line_two = "large crowds of Monsters!";
            }
            base_monster_numbers = 5 + level;

            max_eyeballs = 12;

            num_of_five_hundred_score_cubes_quarter_bonus = 1;
            num_of_one_hundred_score_cubes_per_miniwave = 1;
            num_of_one_hundred_score_cubes_quarter_bonus = 2;

            min_end_of_quarter_npc_spawn_increase = 7 + level * 2;
            max_end_of_quarter_npc_spawn_increase = 8 + level * 2;


            pickup_spawn_numbers[0] = 2 - level;
            if (level >= 2)
            {
                pickup_spawn_numbers[0] = 1;

            }
            if (level == 0)
            {
                pickup_spawn_numbers[1] = 4;
            }
            else
            {
                pickup_spawn_numbers[1] = 3;
            }
            pickup_spawn_numbers[2] = 1;
            pickup_spawn_numbers[3] = 0;
            pickup_spawn_numbers[4] = 3;
            pickup_spawn_numbers[5] = 0;
        }
        /// <summary>
        /// Level 0 gives exactly 7 saucers and 29 eyeballs; each level adds 3 saucers and 6
        /// eyeballs.
        /// </summary>
        public void set_flying_saucer_wave(int level)
        {
            base_monster_numbers = 3 + level;

            min_flying_saucers = 7 + (level * 3);
            max_flying_saucers = 7 + (level * 3);

            max_eyeballs = 29 + (level * 6);
            min_eyeballs = 29 + (level * 6);

            max_end_of_quarter_npc_spawn_increase = 0;

            num_of_five_hundred_score_cubes_quarter_bonus = 1;
            num_of_one_hundred_score_cubes_per_miniwave = 1;
            num_of_one_hundred_score_cubes_quarter_bonus = 2;

            pickup_spawn_numbers[0] = 2 - level;
            if (level >= 2)
            {
                pickup_spawn_numbers[0] = 0;

            }
            pickup_spawn_numbers[1] = 3;
            pickup_spawn_numbers[2] = 4;
            pickup_spawn_numbers[3] = 0;
            pickup_spawn_numbers[4] = 0;
            pickup_spawn_numbers[5] = 4;

        }

        /// <summary>
        /// Writes only the pickup limits; the spawn and score-cube fields stay as they are.
        /// </summary>
        public void set_default_pickup_numbers()
        {
            pickup_spawn_numbers[0] = 1;
            pickup_spawn_numbers[1] = 2;
            pickup_spawn_numbers[2] = 1;
            pickup_spawn_numbers[3] = 2;
            pickup_spawn_numbers[4] = 2;
            pickup_spawn_numbers[5] = 0;
        }

        /// <summary>
        /// Restarts progress within the wave but keeps the configuration, wave_number, skip_wave
        /// and draw_hint.
        /// </summary>
        public void reset_wave()
        {
            current_mini_wave = 0;
            time_since_start_of_mini_wave = 0;
            mini_wave_complete = false;

            first_quarter_just_ended = false;
            second_quarter_just_ended = false;
            third_quarter_just_ended = false;

        }//end reset_wave

        /// <summary>
        /// Returns 0 and zero cubes unless update has marked a mini-wave complete since the last
        /// call. Then it clears the flag, restarts the timer, and returns base_monster_numbers plus
        /// player_numbers, with a random increase at a quarter end. Example: a fresh Wave after
        /// set_regular_wave(1), 2 players, mini-wave 3 just ended. That gives 5 + (3 or 4) + 2 = 10
        /// or 11 monsters, 3 hundred-point cubes and 1 five-hundred cube.
        /// </summary>
        public int get_spawn_numbers(int player_numbers, out int score_cube_onehundred_num, out int score_cube_fivehundred_num)
        {
            if (mini_wave_complete)
            {
                // The timer is reset only here and in reset_wave; without this reset, the next
                // update would find it still expired and complete another mini-wave.
                mini_wave_complete = false;
                time_since_start_of_mini_wave = 0;
                // update clears the quarter flags at its start, so this sees them only when called
                // after the update that raised them.
                if (new_quarter_started())
                {
                    
                    if (current_mini_wave <= last_score_cube_mini_wave)
                    {
                        score_cube_onehundred_num = num_of_one_hundred_score_cubes_per_miniwave + num_of_one_hundred_score_cubes_quarter_bonus;
                        score_cube_fivehundred_num = num_of_five_hundred_score_cubes_per_miniwave + num_of_five_hundred_score_cubes_quarter_bonus;
                    }
                    else
                    {
                        score_cube_onehundred_num = 0;
                        score_cube_fivehundred_num = 0;
                    }

                    if (!score_cubes_only)
                    {
                        // Random.Next(min, max) excludes max: bounds of 2 and 4 give 2 or 3, equal
                        // bounds give that value, and a min above max throws
                        // ArgumentOutOfRangeException.
                        return base_monster_numbers + random.Next(min_end_of_quarter_npc_spawn_increase, max_end_of_quarter_npc_spawn_increase) + player_numbers;
                    }
                    else
                    {
                        
                        return 0;
                    }
                }
                else
                {
                    //its not a new quarter
                    if (current_mini_wave <= last_score_cube_mini_wave)
                    {
                        score_cube_onehundred_num = num_of_one_hundred_score_cubes_per_miniwave;
                        score_cube_fivehundred_num = num_of_five_hundred_score_cubes_per_miniwave;
                    }
                    else
                    {
                        score_cube_onehundred_num = 0;
                        score_cube_fivehundred_num = 0;
                    }

                    if (!score_cubes_only)
                    {
                        return base_monster_numbers + player_numbers;
                    }
                    else
                    {
                        return 0;
                    }
                }

            }
            else
            {
                score_cube_onehundred_num = 0;
                score_cube_fivehundred_num = 0;
                return 0;
            }



        }//end get_spawn_numbers

        /// <summary>
        /// True when the latest update raised any of the three quarter flags.
        /// </summary>
        public bool new_quarter_started()
        {
            if (first_quarter_just_ended || second_quarter_just_ended || third_quarter_just_ended)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// If the timer is still at or past mini_wave_duration, each further call increments
        /// current_mini_wave again, up to num_of_mini_waves. With a duration of 360 and timeM 1 per
        /// call, the first mini-wave completes on call 360.
        /// </summary>
        public void update(float timeM)
        {
            time_since_start_of_mini_wave += 1 * timeM;
            first_quarter_just_ended = false;
            second_quarter_just_ended = false;
            third_quarter_just_ended = false;
            if (current_mini_wave < num_of_mini_waves)
            {
                if (time_since_start_of_mini_wave >= mini_wave_duration)
                {
                    current_mini_wave++;
                    mini_wave_complete = true;

                    // current_mini_wave holds one value, so at most one quarter flag is raised per
                    // call.
                    if (current_mini_wave == 9)
                    {
                        third_quarter_just_ended = true;
                    }
                    else if (current_mini_wave == 6)
                    {
                        second_quarter_just_ended = true;
                    }
                    else if (current_mini_wave == 3)
                    {
                        first_quarter_just_ended = true;
                    }
                }
            }

            
            
        }//end update

        /// <summary>
        /// Wave number 0 sets skip_wave; other numbers leave skip_wave unchanged rather than
        /// clearing it.
        /// </summary>
        public void set(int Wave_num)
        {
            wave_number = Wave_num;
            if (wave_number == 0)
            {
                skip_wave = true;
            }
        }//end set

    }//end Wave class
}
