/*
 * Builds the fixed list of game waves and moves play through them. Each call to update_waves
 * advances the current wave's timers, adds the monsters and score cubes it releases to the waiting
 * counters, and steps to the next wave once its mini waves are over and no monsters are alive or
 * waiting. just_completed_last_wave is true only for the update in which a wave ended or was
 * skipped. reset is the one place that clears the waiting counters and returns play to wave 0.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace Papercraft_Monsters
{
    class WaveManager
    {
        /// <summary>
        /// Must equal number_of_sets times num_of_waves_in_set plus one, because the sets fill
        /// indices 1 to 70 and index 0 sits before them.
        /// </summary>
        public static int max_waves = 71;
        public Wave[] waves = new Wave[max_waves];

        public int monsters_waiting_to_spawn = 0;
        public int one_hundred_score_cubes_waiting_to_spawn = 0;
        public int five_hundred_score_cubes_waiting_to_spawn = 0;
        public int one_hundred_score_cubes_waiting_to_spawn_incr = 0;
        public int five_hundred_score_cubes_waiting_to_spawn_incr = 0;

        public int current_wave = 0;
        public int current_displayed_wave = 0;
        public bool just_completed_last_wave = false;

        public int number_of_sets = 10;

        public int num_of_waves_in_set = 7;

        public bool display_wave_complete_text=false;
        public float display_wave_complete_time = 0;
        /// <summary>
        /// Counted in timeMod steps, so at timeMod 1 the message stays for 120 updates.
        /// </summary>
        public static float display_wave_complete_time_max = 120;
        public Vector2 wave_complete_text_pos = new Vector2(0.4f, 0.3f);

        public SoundEffect wave_complete_noise;
        public SoundEffectInstance wave_complete_instance;


        public int number_of_flying_saucers_spawned_this_wave=0;
        public int number_of_eyeballs_spawned_this_wave = 0;
        public int number_of_aztec_statues_spawned_this_wave = 0;
        public int number_of_fast_enemies_spawned_this_wave = 0;


        public WaveManager()
        {
            
            //make sure you alter max_waves if this changes
            //first set all waves to no spawns, default pickup numbers etc
            for (int i = 0; i < max_waves; i++)
            {
                waves[i] = new Wave();
                waves[i].set(i);
                waves[i].set_default_pickup_numbers();
            }

            //sets the waves in order, for each set
            for (int i = 0; i < number_of_sets; i++)
            {
                // Set i fills indices i*7+1 to i*7+7 in a fixed order of seven wave kinds; for set
                // 2 that is 15 to 21. Index 0 keeps only the default setup from the first loop.
                waves[(i * num_of_waves_in_set) + 1].set_regular_wave(i);
                waves[(i * num_of_waves_in_set) + 2].set_saucer_intro_wave(i);
                waves[(i * num_of_waves_in_set) + 3].set_aztec_statue_wave(i);
                waves[(i * num_of_waves_in_set) + 4].set_score_cube_wave(i);
                waves[(i * num_of_waves_in_set) + 5].set_flying_saucer_wave(i);
                waves[(i * num_of_waves_in_set) + 6].set_swarm_wave(i);
                waves[(i * num_of_waves_in_set) + 7].set_specials_wave(i);

            }

           
        }

        /// <summary>
        /// get the position in 2D coords that the text will be drawn
        /// </summary>
        public Vector2 get_text_pos(Viewport VP)
        {
            // Scales the stored fractions by viewport size without adding VP.X or VP.Y; a 1280 by
            // 720 viewport gives (512, 216).
            return new Vector2(wave_complete_text_pos.X * VP.Width, wave_complete_text_pos.Y * VP.Height);
        }


        public void reset_special_spawn_numbers()
        {
            number_of_aztec_statues_spawned_this_wave = 0;
            number_of_eyeballs_spawned_this_wave = 0;
            number_of_fast_enemies_spawned_this_wave = 0;
            number_of_flying_saucers_spawned_this_wave = 0; 
        }

        /// <summary>
        /// Resets every wave and clears progress, counters and the on-screen message, as on first
        /// start.
        /// </summary>
        public void reset()
        {
            for (int i = 0; i < max_waves; i++)
            {
                waves[i].reset_wave();
            }
            current_wave = 0;
            current_displayed_wave = 0;
            just_completed_last_wave = false;
            monsters_waiting_to_spawn = 0;
            one_hundred_score_cubes_waiting_to_spawn = 0;
            one_hundred_score_cubes_waiting_to_spawn_incr = 0;
            five_hundred_score_cubes_waiting_to_spawn = 0;
            five_hundred_score_cubes_waiting_to_spawn_incr = 0;
            display_wave_complete_text = false;
            display_wave_complete_time = 0;
            reset_special_spawn_numbers();
        }

        public void update_waves(float timeMod,int num_of_monsters_currently_alive,int number_of_players)
        {
            // Cleared on every call, so the flag reports only a wave change made in this same
            // update.
            just_completed_last_wave = false;//reset so we can test

            //how long is text dislpayed for?
            if (display_wave_complete_text)
            {
                // The counter grows by timeMod on each update, and the message hides on the first
                // update at or past the maximum.
                if (display_wave_complete_time >= display_wave_complete_time_max)
                {
                    display_wave_complete_text = false;
                    display_wave_complete_time = 0;
                }
                else
                {
                    display_wave_complete_time += 1 * timeMod;
                }
            }


            //check for skipping waves
            if (waves[current_wave].skip_wave)
            {
                current_wave++;
                current_displayed_wave++;
                just_completed_last_wave = true;
            }

            //only need to update fromt this wave from here on in, since they will update the previous waves
            waves[current_wave].update(timeMod);
            // The out values replace the two incr fields on each call, and those per-update
            // amounts are then added to the running totals.
            monsters_waiting_to_spawn+=waves[current_wave].get_spawn_numbers(number_of_players,out one_hundred_score_cubes_waiting_to_spawn_incr,out five_hundred_score_cubes_waiting_to_spawn_incr);
            one_hundred_score_cubes_waiting_to_spawn += one_hundred_score_cubes_waiting_to_spawn_incr;
            five_hundred_score_cubes_waiting_to_spawn += five_hundred_score_cubes_waiting_to_spawn_incr;


            //check for completed wave and go to next
            if (waves[current_wave].current_mini_wave >= waves[current_wave].num_of_mini_waves)
            {
                // A wave ends only when its last mini wave is reached and every monster, alive or
                // still queued, is gone; queued score cubes do not hold it back.
                if (num_of_monsters_currently_alive + monsters_waiting_to_spawn <= 0)
                {
                    current_wave++;
                    current_displayed_wave++;
                    // wave_complete_instance must be assigned before the first wave ends, since it
                    // is played here.
                    wave_complete_instance.Play();
                    just_completed_last_wave = true;
                    display_wave_complete_time = 0;
                    display_wave_complete_text = true;
                    reset_special_spawn_numbers();
                    // Once past the last index, play loops back to index 64, the first wave of the
                    // tenth set (9*7+1), and every wave is reset so it can run again;
                    // current_displayed_wave keeps counting up.
                    if (current_wave >= max_waves)
                    {//restart
                        current_wave = 64;
                        for (int i = 0; i < max_waves; i++)
                        {
                            waves[i].reset_wave();
                        }

                    }
                }

            }



            

        }//update waves

    }
}
