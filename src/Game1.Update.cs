/*
 * Runs the game's per-frame update: it reads input, applies volume, toggles pause, runs or halts
 * the main game loop, and drives a menu state machine made of boolean screen flags held on info
 * and on each player. Update calls its steps in a fixed order: the start hook, storage, gamepad
 * polling, connection checks and button presses come first, then volume, pause, the time step, the
 * game loop or a vibration stop, then at most one menu branch, then sign-in name tracking and
 * cameras. Menu transitions usually call reset_menu_stuff to clear every screen flag and then set
 * the single flag for the next screen. The helper methods count players and monsters, sum scores,
 * track gamer sign-ins, and run deathmatch rounds.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

namespace Papercraft_Monsters
{
    /// <summary>
    /// This is the main type for your game.
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        protected override void Update(GameTime gameTime)
        {
            // on_program_start clears program_just_started, so the music starts on the first frame
            // only.
            if (info.program_just_started)
                on_program_start();

            info.update_storage();

            get_gamepad_states();

            update_active_controllers();

            // This is true only when the gamepad mapped to each of players 0 to num_of_players-1
            // is connected. It runs after update_active_controllers so it uses this frame's
            // connection state.
            all_used_controllers_active = all_active_players_controllers_are_active();

            // The menu branches below read controls.*.just_pressed, so this call comes after the
            // gamepad states are polled and before any menu logic.
            update_player_button_presses();

            //sound volume
            music_01_instance.Volume = info.music_volume * info.music_volume_mod;
            // Volumes are set again on every frame, so option changes take effect at once. For
            // example, a music volume of 0.8 with a modifier of 0.5 plays at 0.4.
            wave_manager.wave_complete_instance.Volume = info.effects_volume;

            // Pausing can only be toggled when no screen other than the pause menu is open, so
            // start and back presses on other screens don't pause the game.
            if (!any_menu_other_than_pause_menu_open())
            {
                game_pause_toggle();
            }

            // This is the frame length in milliseconds, about 16.7 at 60 frames per second.
            // update_elapsedtimeMod derives time.elapsed_time_modifier from it, and update_rounds
            // uses that modifier.
            time.elapsed_since_last_update = (float)gameTime.ElapsedGameTime.TotalMilliseconds;
            time.update_elapsedtimeMod();

            // game is not paused and no menu is open
            if (!info.game_paused && !any_menu_other_than_pause_menu_open())
                update_main_game_loop();
            else
                stop_all_vibration();

            #region menu update
            // The else-if order sets priority: only the first screen flag found true is handled
            // this frame, so a stray second flag is ignored rather than updated.
            if (info.main_menu.open)
            {
                // Every pad slot up to max_players can drive the main menu, not only the
                // participating players.
                for (int i = 0; i < max_players; i++)
                {
                    //easy exit from main menu
                    if (players[i].controls.B.just_pressed)
                    {
                        // B backs out to the start screen. reset_menu_stuff clears main_menu.open,
                        // which ends the menu handling for the rest of this loop.
                        reset_menu_stuff();
                        num_of_players = 1;
                        info.start_screen_open = true;
                    }

                    // The flag is checked again because an earlier pad's B press or menu choice in
                    // this same loop may already have closed the main menu.
                    if (info.main_menu.open)
                        update_menu(info.main_menu, players[i]);
                }
            }
            else if (info.credits_open)
            {

                // Credits advance before the exit check, so scroll_amount is current. Once it
                // passes max_scroll the credits close on their own, with no input needed.
                credits.update();

                for (int i = 0; i < max_players; i++)
                {                    
                    //easy exit from credits
                    if (players[i].controls.B.just_pressed || players[i].controls.back.just_pressed || credits.scroll_amount > credits.max_scroll)
                    {
                        reset_menu_stuff();
                        num_of_players = 1;
                        info.main_menu.open = true;

                        // The break makes the reset run once, even if several pads press B at the
                        // same time.
                        break;
                    }

                }
            }
            else if (info.start_screen_open)
            {
                press_start.pulse();

                //press start
                for (int i = 0; i < max_players; i++)
                {
                    if (players[i].controls.start.just_pressed)
                    {
                        // Any pad's start opens the sign-in guide, once, with room for four panes.
                        // Storage selection is deferred until the guide is no longer visible,
                        // because the guide takes over input while it is shown.
                        Guide.ShowSignIn(4, false);
                        // Storage selection is only requested here; the actual selection waits for
                        // the check below.
                        info.display_storage_select = true;
                        break;
                    }
                }

                // This runs on each frame where a selection has been requested and the guide is
                // hidden.
                if (info.display_storage_select && !Guide.IsVisible)
                {
                    info.storage_selection();
                }

                // A completed storage choice goes straight to the main menu.
                if (info.finished_storage_select)
                {
                    reset_menu_stuff();
                    num_of_players = 1;
                    info.main_menu.open = true;
                }
                else if (info.display_storage_not_selected_message)
                {
                    // If no storage was chosen, any pad's A dismisses the message and continues to
                    // the main menu. With no break here, each pad that presses A in the same frame
                    // repeats the same reset.
                    for (int i = 0; i < max_players; i++)
                    {
                        if (players[i].controls.A.just_pressed)
                        {
                            reset_menu_stuff();
                            num_of_players = 1;
                            info.main_menu.open = true;
                        }
                    }
                }
            }
            else if (info.controls_screen)
            {
                for (int i = 0; i < max_players; i++)
                {
                    if (players[i].controls.B.just_pressed)
                    {
                        // When the controls screen was opened from pause, the excluding reset
                        // keeps each player's Pause_menu flags. game_paused is then set to true
                        // again because that reset cleared it.
                        if (info.controls_screen_accessed_from_pause_menu)
                        {
                            reset_menu_stuff_excluding_pausemenus();
                            info.game_paused = true;
                        }
                        else
                        {
                            num_of_players = 1;
                            reset_menu_stuff();
                            info.main_menu.open = true;
                        }

                        break;
                    }
                }
            }
            else if (info.options_menu.open)
            {
                for (int i = 0; i < max_players; i++)
                {
                    // The flag is checked again because a B press from an earlier pad in this loop
                    // may have closed the options menu.
                    if (info.options_menu.open)
                        update_menu(info.options_menu, players[i]);

                    // The open check is repeated because update_menu for this same pad may have
                    // just closed the menu.
                    if (players[i].controls.B.just_pressed && info.options_menu.open)
                    {
                        if (info.options_menu.accessed_from_pause_menu)
                        {
                            reset_menu_stuff_excluding_pausemenus();
                            info.game_paused = true;
                        }
                        else
                        {
                            reset_menu_stuff();
                            num_of_players = 1;
                            info.main_menu.open = true;
                        }
                    }
                }
            }
            else if (info.kill_limit_selection_open)
            {
                for (int i = 0; i < max_players; i++)
                {
                    if (players[i].controls.right.just_pressed)
                    {
                        // The limit steps up only while it is below max_kill_limit. For example,
                        // with a limit of 20, an increment of 5 and a max of 25, one right press
                        // gives 25 and a further press does nothing.
                        if (info.kill_limit < info.max_kill_limit)
                            info.kill_limit += info.kill_limit_increment;
                    }
                    else if (players[i].controls.left.just_pressed)
                    {
                        // Left and right have no break, so two pads pressing in the same frame
                        // each move the limit one step.
                        if (info.kill_limit > info.min_kill_limit)
                            info.kill_limit -= info.kill_limit_increment;
                    }
                    else if (players[i].controls.A.just_pressed)
                    {
                        // A confirms the kill limit and moves on to character selection. The break
                        // stops any other pad from acting on the now closed screen.
                        reset_menu_stuff();
                        info.character_selection_open = true;
                        break;
                    }
                    else if (players[i].controls.B.just_pressed)
                    {
                        // B returns to choosing the player count. Ready and activated are cleared
                        // on every slot so that character selection starts empty next time.
                        reset_menu_stuff();
                        un_ready_players();
                        deactivate_players();
                        num_of_players = 1;
                        info.player_numbers_menu.open = true;
                        break;
                    }
                }
            }
            else if (info.game_over)
            {
                // Game over moves through sub-screens in this order: game over, score board, then
                // the individual or team hall of fame, and then the main menu.
                if (info.game_over_screen)
                {
                    for (int i = 0; i < max_players; i++)
                    {
                        if (players[i].controls.A.just_pressed)
                        {
                            info.game_over_screen = false;
                            info.score_board_screen = true;
                            break;
                        }
                    }
                }
                else if (info.score_board_screen)
                {
                    for (int i = 0; i < max_players; i++)
                    {
                        if (players[i].controls.A.just_pressed)
                        {
                            // Deathmatch goes straight back to the main menu, so no high scores or
                            // unlocks are recorded.
                            if (info.deathmatch)
                            {
                                num_of_players = 1;
                                reset_menu_stuff();
                                info.main_menu.open = true;
                                break;
                            }
                            info.score_board_screen = false;

                            // A solo game records players[0] alone. Co-op records the combined
                            // score of the first num_of_players slots, passes the player count,
                            // and always passes all four slot names.
                            if (num_of_players == 1)
                            {
                                info.add_to_top_ten_sp(players[0].name, players[0].score);
                                info.hall_of_fame_screen_individual = true;
                            }
                            else
                            {
                                info.add_top_ten_coop(num_of_players, combined_score(),
                                    players[0].name, players[1].name,
                                    players[2].name, players[3].name);
                                info.hall_of_fame_screen_team = true;
                            }

                            // Both score tables and the unlocks are saved after every
                            // non-deathmatch score board.
                            info.save_highscores_sp();
                            info.save_highscores_coop();

                            info.save_unlocks();

                            break;
                        }
                    }
                }
                else if (info.hall_of_fame_screen_individual)
                {
                    for (int i = 0; i < max_players; i++)
                    {
                        if (players[i].controls.A.just_pressed)
                        {
                            num_of_players = 1;
                            reset_menu_stuff();
                            info.main_menu.open = true;

                            break;
                        }
                    }
                }
                else if (info.hall_of_fame_screen_team)
                {
                    for (int i = 0; i < max_players; i++)
                    {
                        if (players[i].controls.A.just_pressed)
                        {
                            num_of_players = 1;
                            reset_menu_stuff();
                            info.main_menu.open = true;

                            break;
                        }
                    }
                }
            }
            else if (info.game_paused)
            {
                // Only the participating players' pause menus are updated, and each one reads its
                // own player's controls.
                for (int i = 0; i < num_of_players; i++)
                {
                    update_menu(players[i].Pause_menu, players[i]);
                }
            }
            else if (info.character_selection_open)
            {
                // The dev flag activates and readies every participating slot, so
                // all_players_ready passes and the game starts on this same frame.
                if (dev_mode.auto_activate_players)
                {
                    for (int i = 0; i < num_of_players; i++)
                    {
                        players[i].activated = true;
                        players[i].ready = true;
                    }
                }

                press_start.pulse();

                //character select
                for (int i = 0; i < max_players; i++)
                {
                    // A pad on an unactivated slot can claim a place, but only while fewer slots
                    // are activated than num_of_players chose.
                    if (!players[i].activated)
                    {
                        if (num_of_active_players() < num_of_players)
                        {
                            // The claimed slot can differ from i. For example, with slot 0 taken
                            // and the pad on slot 2 pressing start, slot 1 is activated. The
                            // gamepad mapped to players[i]'s array_number is then reassigned to
                            // slot 1, and the name is read through the new mapping.
                            int player_num = lowest_available_player_number();
                            if (players[i].controls.start.just_pressed)
                            {
                                players[player_num].activated = true;
                                players[player_num].reset_character_model_spin();
                                info.change_controller_assignment(info.get_players_gamepad_number(players[i].array_number), player_num);
                                players[player_num].name = set_player_name(info.get_players_gamepad_number(player_num), out players[player_num].signed_in);

                                
                            }
                            else if (players[i].controls.B.just_pressed)
                            {
                                // B on an unclaimed slot backs out of character selection:
                                // deathmatch returns to kill limit selection, and other modes
                                // return to the player count menu.
                                if (!info.deathmatch)
                                {
                                    reset_menu_stuff();
                                    un_ready_players();
                                    deactivate_players();
                                    num_of_players = 1;
                                    info.player_numbers_menu.open = true;
                                }
                                else
                                {
                                    reset_menu_stuff();
                                    un_ready_players();
                                    deactivate_players();
                                    info.kill_limit_selection_open = true;
                                }

                                break;

                            }
                        }
                    }
                    else
                    {
                        if (players[i].controls.B.just_pressed)
                        {
                            // In a solo game B leaves for the main menu. With more players, the
                            // player only gives up the slot, which frees it for
                            // lowest_available_player_number.
                            if (num_of_players == 1)
                            {
                                num_of_players = 1;
                                reset_menu_stuff();
                                info.main_menu.open = true;

                                break;
                            }
                            else
                            {
                                players[i].activated = false;
                                players[i].ready = false;
                            }
                        }
                        else if (!players[i].ready)
                            update_menu(players[i].character_select_menu, players[i]);
                    }

                    // Every slot's camera is placed at its character select position on each
                    // frame. Its rotation uses the player's Y as yaw, X as pitch and zero roll.
                    cams[i].pos = cams[i].character_select_pos;
                    cams[i].rotationMatrix = Matrix.CreateFromYawPitchRoll(players[i].character_select_cam_rot.Y, players[i].character_select_cam_rot.X, 0);

                    players[i].spin_character_model();
                }

                update_cams();

                // all_players_ready only checks slots below num_of_players, so the unused slots
                // don't block the start.
                if (all_players_ready())
                {
                    start_maingame();
                }
            }
            else if (info.player_numbers_menu.open)
            {
                for (int i = 0; i < max_players; i++)
                {
                    // The flag is checked again because a B press or a menu choice from an earlier
                    // pad may have closed this menu during the loop.
                    if (info.player_numbers_menu.open)
                    {
                        if (players[i].controls.B.just_pressed)
                        {

                            num_of_players = 1;
                            reset_menu_stuff();
                            info.main_menu.open = true;

                            break;
                        }

                        update_menu(info.player_numbers_menu, players[i]);

                    }

                }
            }
            #endregion

            // This runs after the menu chain, so a sign-out found here can still reset the game to
            // the main menu at the end of the frame.
            update_player_names();

            cam_setup();

            // base.Update runs the framework's registered game components after all of this game's
            // own logic.
            base.Update(gameTime);
        }

        /// <summary>
        /// The two character unlocks are checked against the total score of the participating
        /// players, and each unlock happens once. The unlock message then stays on screen for
        /// max_display_msg_time calls, counted one per call; with 120, it shows for 120 calls.
        /// </summary>
        private void update_character_unlocks()
        {
            // The score is only summed while at least one character is still locked.
            if (!info.unlocks.character_b_unlocked || !info.unlocks.character_a_unlocked)
            {
                int score = 0;
                for (int i = 0; i < num_of_players; i++)
                    score += players[i].score;

                if (!info.unlocks.character_b_unlocked)
                {
                    if (score >= info.character_b_unlock_score)
                    {
                        info.unlocks.character_b_unlocked = true;
                        info.display_new_char_unlocked_msg = true;
                        // The timer restarts at zero, so a second unlock that comes during a
                        // message shows it for the full time again.
                        info.display_msg_time = 0;
                        multiplier_sound_cha_ching.play(info.effects_volume);
                    }
                }

                if (!info.unlocks.character_a_unlocked)
                {

                    if (score >= info.character_a_unlock_score)
                    {
                        info.unlocks.character_a_unlocked = true;
                        info.display_new_char_unlocked_msg = true;
                        info.display_msg_time = 0;
                        multiplier_sound_cha_ching.play(info.effects_volume);
                    }
                }
            }

            if (info.display_new_char_unlocked_msg)
            {
                info.display_msg_time++;
                if (info.display_msg_time >= info.max_display_msg_time)
                {
                    info.display_new_char_unlocked_msg = false;
                }
            }
        }

        /// <summary>
        /// Names are refreshed only when the number of signed-in gamers changes. On an increase,
        /// each unsigned participating player is looked up again; on a decrease, each signed-in
        /// player is probed.
        /// </summary>
        private void update_player_names()
        {
            bool player_just_signed_in, player_just_signed_out;
            update_signed_in_gamers(out player_just_signed_in, out player_just_signed_out);

            if (player_just_signed_in)
            {
                for (int i = 0; i < num_of_players; i++)
                {
                    if (!players[i].signed_in)
                    {
                        // If the lookup throws, the exception is swallowed and the player stays
                        // unsigned until the next change in the count.
                        try
                        {
                            players[i].name = Gamer.SignedInGamers[info.get_players_gamepad_number(i)].Gamertag;
                            players[i].signed_in = true;
                        }
                        catch { }
                    }
                }
            }
            else if (player_just_signed_out)
            {
                for (int i = 0; i < num_of_players; i++)
                {
                    if (players[i].signed_in)
                    {
                        try
                        {
                            // The lookup only tests whether the player's gamer can still be read.
                            // A throw is treated as that player having signed out.
                            string name = Gamer.SignedInGamers[info.get_players_gamepad_number(i)].Gamertag;
                        }
                        catch
                        {
                            // A sign-out ends the session and returns to the main menu. The break
                            // stops the loop because num_of_players has just been set to 1.
                            players[i].signed_in = false;
                            num_of_players = 1;
                            reset_menu_stuff();
                            info.main_menu.open = true;

                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gamers are counted by enumerating the collection and compared with the count stored last
        /// frame. At most one output is true, and the new count is stored for the next call. If one
        /// gamer signs in while another signs out in the same frame, the count is unchanged and
        /// both outputs are false.
        /// </summary>
        private void update_signed_in_gamers(out bool player_just_signed_in, out bool player_just_signed_out)
        {
            int i = 0;
            foreach (SignedInGamer gamer in Gamer.SignedInGamers)
            {
                i++;
            }
            if (i > info.number_of_signed_in_gamers)
            {
                player_just_signed_in = true;
                player_just_signed_out = false;
            }
            else if (i < info.number_of_signed_in_gamers)
            {
                player_just_signed_out = true;
                player_just_signed_in = false;
            }
            else
            {
                player_just_signed_in = false;
                player_just_signed_out = false;
            }

            info.number_of_signed_in_gamers = i;
        }

        /// <summary>
        /// Counts activated slots across all max_players slots, not only the first num_of_players.
        /// </summary>
        private int num_of_active_players()
        {
            int num = 0;
            for (int i = 0; i < max_players; i++)
            {
                if (players[i].activated) num++;
            }
            return num;
        }

        /// <summary>
        /// Returns false as soon as any participating player's mapped pad is disconnected. With
        /// zero players it returns true.
        /// </summary>
        private bool all_active_players_controllers_are_active()
        {
            for (int i = 0; i < num_of_players; i++)
            {
                if (!controller_active[info.get_players_gamepad_number(i)])
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Array indices 0 to 3 come from the PlayerIndex values. The connection state is read on
        /// every frame.
        /// </summary>
        private void update_active_controllers()
        {
            controller_active[(int)PlayerIndex.One] = GamePad.GetState(PlayerIndex.One).IsConnected;
            controller_active[(int)PlayerIndex.Two] = GamePad.GetState(PlayerIndex.Two).IsConnected;
            controller_active[(int)PlayerIndex.Three] = GamePad.GetState(PlayerIndex.Three).IsConnected;
            controller_active[(int)PlayerIndex.Four] = GamePad.GetState(PlayerIndex.Four).IsConnected;
        }

        /// <summary>
        /// Sums only the participating slots. The result is the team score given to the co-op hall
        /// of fame.
        /// </summary>
        private int combined_score()
        {
            int num = 0;
            for (int i = 0; i < num_of_players; i++)
            {
                num += players[i].score;
            }
            return num;
        }

        /// <summary>
        /// Casting i to PlayerIndex assumes max_players is no larger than the four pad indices. It
        /// is called on every frame while paused or while a menu is open.
        /// </summary>
        private void stop_all_vibration()
        {
            for (int i = 0; i < max_players; i++)
                GamePad.SetVibration((PlayerIndex)i, 0, 0);
        }

        /// <summary>
        /// Counts living players among the participating slots; update_rounds uses this to end a
        /// round.
        /// </summary>
        private int num_player_left_alive()
        {
            int num = 0;
            for (int i = 0; i < num_of_players; i++)
            {
                if (players[i].alive) num++;
            }
            return num;
        }

        /// <summary>
        /// Deathmatch starts with zero lives and bombs for each participating player, and the round
        /// counters are reset.
        /// </summary>
        private void set_deathmatch()
        {
            dev_mode.set_deathmatch();
            info.reset_rounds();
            for(int i = 0; i < num_of_players; i++)
            {
                players[i].lives = 0;
                players[i].num_of_bombs = 0;
            }
        }

        private void unset_deathmatch()
        {
            dev_mode.set_not_deathmatch();
        }

        /// <summary>
        /// A round ends when at most one participating player is alive. The countdown then advances
        /// by the frame's time modifier.
        /// </summary>
        private void update_rounds()
        {
            if (!info.in_between_rounds)
            {
                if (num_player_left_alive() <= 1) info.round_ended();
            }

            info.update_round(time.elapsed_time_modifier);

            if (info.in_between_rounds)
            {
                // Once the countdown falls to time_between_rounds_b, all players are marked dead
                // and blocked from respawning, which clears the arena before the next round.
                if (info.time_until_next_round <= info.time_between_rounds_b)
                {
                    for (int i = 0; i < num_of_players; i++)
                    {
                        players[i].alive = false;
                        players[i].no_live_left_cant_respawn = true;
                    }
                }
                // When the countdown reaches zero, a new round starts. Players are released to
                // respawn with their weapons reset and no bombs.
                if (info.time_until_next_round <= 0)
                {
                    info.start_new_round();

                    for (int i = 0; i < num_of_players; i++)
                    {
                        players[i].no_live_left_cant_respawn = false;
                        players[i].ready_to_respawn = true;
                        players[i].reset_weapons();
                        players[i].num_of_bombs = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first unactivated slot. If every slot is activated, it falls back to slot 3.
        /// </summary>
        private int lowest_available_player_number()
        {
            for (int i = 0; i < max_players; i++)
            {
                if (!players[i].activated)
                {
                    return i;
                }
            }
            return 3;
        }

        /// <summary>
        /// Only the first num_of_players slots must be ready.
        /// </summary>
        private bool all_players_ready()
        {
            for (int i = 0; i < num_of_players; i++)
            {
                if (!players[i].ready)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// True for the screens before a game begins: the player count menu, the main menu and the
        /// start screen.
        /// </summary>
        private bool main_menu_system_is_open()
        {
            if (info.player_numbers_menu.open)
                return true;
            if (info.main_menu.open)
                return true;
            if (info.start_screen_open)
                return true;
            return false;
        }

        /// <summary>
        /// game_paused is left out, so the pause menu does not count here. game_over is also left
        /// out, and only its sub-screens are checked. This list gates both pause toggling and the
        /// main game loop.
        /// </summary>
        private bool any_menu_other_than_pause_menu_open()
        {
            if (info.player_numbers_menu.open)
                return true;
            if (info.credits_open)
                return true;
            if (info.start_screen_open)
                return true;
            if (info.controls_screen)
                return true;
            if (info.main_menu.open)
                return true;
            if (info.character_selection_open)
                return true;
            if (info.game_over_screen)
                return true;
            if (info.score_board_screen)
                return true;
            if (info.hall_of_fame_screen_individual)
                return true;
            if (info.hall_of_fame_screen_team)
                return true;
            if (info.kill_limit_selection_open)
                return true;
            if (info.options_menu.open)
                return true;
            return false;
        }

        /// <summary>
        /// Clears the same flags as reset_menu_stuff but leaves each player's Pause_menu and
        /// pause_menu_system_open as they are, so a pause menu can be resumed.
        /// </summary>
        private void reset_menu_stuff_excluding_pausemenus()
        {
            info.main_menu.open = false;
            info.game_paused = false;
            info.character_selection_open = false;
            info.player_numbers_menu.open = false;
            info.score_board_screen = false;
            info.game_over_screen = false;
            info.game_over = false;
            info.hall_of_fame_screen_individual = false;
            info.hall_of_fame_screen_team = false;
            info.kill_limit_selection_open = false;
            info.options_menu.open = false;
            info.controls_screen = false;
            info.start_screen_open = false;
            info.display_storage_not_selected_message = false;
            info.display_storage_select = false;
            info.finished_storage_select = false;
            info.credits_open = false;
        }

        /// <summary>
        /// Closes every slot's pause menu and then clears every screen and storage flag. Callers
        /// set one screen flag afterwards to choose the next screen.
        /// </summary>
        private void reset_menu_stuff()
        {
            for (int i = 0; i < max_players; i++)
            {
                players[i].Pause_menu.open = false;
                players[i].pause_menu_system_open = false;
            }
            info.main_menu.open = false;
            info.game_paused = false;
            info.character_selection_open = false;
            info.player_numbers_menu.open = false;
            info.score_board_screen = false;
            info.game_over_screen = false;
            info.game_over = false;
            info.hall_of_fame_screen_individual = false;
            info.hall_of_fame_screen_team = false;
            info.kill_limit_selection_open = false;
            info.options_menu.open = false;
            info.controls_screen = false;
            info.start_screen_open = false;
            info.display_storage_not_selected_message = false;
            info.display_storage_select = false;
            info.finished_storage_select = false;
            info.credits_open = false;
        }

        private void on_program_start()
        {
            // The music is looped and started once; Update sets its volume on every frame after
            // that.
            music_01_instance.IsLooped = true;
            music_01_instance.Play();

            info.program_just_started = false;
        }

        /// <summary>
        /// Checks every monster slot up to max_monsters and counts the ones alive.
        /// </summary>
        private int count_living_monsters()
        {
            int num = 0;
            for (int i = 0; i < max_monsters; i++)
            {
                if (monsters[i].alive) num++;
            }

            return num;
        }

        private void un_ready_players()
        {
            for (int i = 0; i < max_players; i++)
            {
                players[i].ready = false;
            }
        }

        private void deactivate_players()
        {
            for (int i = 0; i < max_players; i++)
            {
                players[i].activated = false;
            }
        }
        
    }
}
