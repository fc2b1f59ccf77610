/*
 * Handles menu input and runs the per-frame update for the main game. update_menu moves a menu's
 * selection and, when A is pressed, acts on the selected item by setting screen flags on info and
 * the player count; restart_game and start_maingame reset the game state for a new match.
 * game_pause_toggle works out the shared pause flag from each player's pause menu.
 * update_main_game_loop steps every active player's movement, camera, weapons and bombs, then
 * checks for game over and updates cameras, projectiles, pickups and monsters in a fixed order.
 * All of it works on the shared players, cams and monsters arrays, the first num_of_players of
 * which are active.
 */
namespace Papercraft_Monsters
{
    using BoxCollider;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.GamerServices;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    using Microsoft.Xna.Framework.Media;
    using Microsoft.Xna.Framework.Storage;

    public partial class Game1 : Game
    {
        /// <summary>
        /// Reads one player's pad for one menu. A vertical menu steps with up/down and a horizontal
        /// one with left/right, and the selection wraps at both ends. Left/right also change the
        /// volume when a volume item is selected. A press of A runs the action of the selected
        /// item, or readies the player on a character select menu. Each action is a flag checked in
        /// a fixed else-if order, so an item acts only on the first flag that is set.
        /// </summary>
        private void update_menu(Menu menu, Player player)
        {
            if (menu.vertical)
            {
                // A step happens on the first press or once the button has been held for
                // menu_button_hold_time.
                if ((player.controls.up.just_pressed) || (player.controls.up.held_time >= info.menu_button_hold_time))
                {
                    // Zeroing held_time restarts the hold count, so a held button steps once every
                    // menu_button_hold_time instead of on every frame past the threshold.
                    player.controls.up.held_time = 0;
                    menu.selected--;
                    this.menu_click_lanrora.Play(this.info.effects_volume, 0f, 0f);
                }
                else if ((player.controls.down.just_pressed) || (player.controls.down.held_time >= info.menu_button_hold_time))
                {
                    player.controls.down.held_time = 0;
                    menu.selected++;
                    this.menu_click_lanrora.Play(this.info.effects_volume, 0f, 0f);
                }
            }
            else if ((player.controls.left.just_pressed) || (player.controls.left.held_time >= info.menu_button_hold_time))
            {
                player.controls.left.held_time = 0;
                menu.selected--;
                this.menu_click_lanrora.Play(this.info.effects_volume, 0f, 0f);
                // On a character select menu a new selection starts the preview model's spin over.
                if (menu.character_select)
                {
                    player.reset_character_model_spin();
                }
            }
            else if ((player.controls.right.just_pressed) || (player.controls.right.held_time >= info.menu_button_hold_time))
            {
                player.controls.right.held_time = 0;
                menu.selected++;
                this.menu_click_lanrora.Play(this.info.effects_volume, 0f, 0f);
                if (menu.character_select)
                {
                    player.reset_character_model_spin();
                }
            }
            // Wraps the selection. With num_of_items 4, stepping down from 3 gives 4, which wraps
            // to 0; stepping up from 0 gives -1, which becomes 3.
            if (menu.selected >= menu.num_of_items)
            {
                menu.selected = 0;
            }
            if (menu.selected < 0)
            {
                menu.selected = menu.num_of_items - 1;
            }
            // On character select the preview model follows the selection, so the model index
            // equals the slot number.
            if (menu.character_select)
            {
                player.model = menu.selected;
            }
            // Volume changes take only fresh left/right presses in steps of 0.1; unlike navigation
            // they do not repeat while held.
            if (menu.item[menu.selected].music_volume)
            {
                if (player.controls.right.just_pressed)
                {
                    this.info.increment_music_volume(0.1f);
                    this.menu_click_lanrora.Play(this.info.effects_volume, 0f, 0f);
                }
                else if (player.controls.left.just_pressed)
                {
                    this.info.increment_music_volume(-0.1f);
                    this.menu_click_lanrora.Play(this.info.effects_volume, 0f, 0f);
                }
            }
            else if (menu.item[menu.selected].sound_effects_volume)
            {
                if (player.controls.right.just_pressed)
                {
                    this.info.increment_effects_volume(0.1f);
                    this.menu_click_lanrora.Play(this.info.effects_volume, 0f, 0f);
                }
                else if (player.controls.left.just_pressed)
                {
                    this.info.increment_effects_volume(-0.1f);
                    this.menu_click_lanrora.Play(this.info.effects_volume, 0f, 0f);
                }
            }
            // The menu-level character_select check sits between the item flags, so on a character
            // select menu none of the flags after it are ever tested.
            if (player.controls.A.just_pressed)
            {
                if (menu.item[menu.selected].game_continue)
                {
                    // Closes only this player's pause menu; game_pause_toggle unpauses the game
                    // only when no active player has one open.
                    player.Pause_menu.open = false;
                    player.pause_menu_system_open = false;
                }
                else if (menu.item[menu.selected].exit_game)
                {
                    Exit();
                }
                else if (menu.item[menu.selected].change_storage_device)
                {
                    this.info.storage_selection();
                }
                else if (menu.item[menu.selected].controls)
                {
                    // Opened from the main menu, so the plain reset is used and the flag records
                    // that going back leads to the main menu.
                    this.reset_menu_stuff();
                    this.info.controls_screen = true;
                    this.info.controls_screen_accessed_from_pause_menu = false;
                }
                else if (menu.item[menu.selected].controls_from_pause)
                {
                    // The pause variant of the reset is used here, and the flag records that the
                    // controls screen was reached from a pause menu.
                    this.reset_menu_stuff_excluding_pausemenus();
                    this.info.controls_screen = true;
                    this.info.controls_screen_accessed_from_pause_menu = true;
                }
                else if (menu.item[menu.selected].reset_volume_defaults)
                {
                    this.info.set_volume_defaults();
                }
                else if (menu.item[menu.selected].go_back)
                {
                    // Going back returns to the paused game when the menu was opened from a pause
                    // menu; otherwise it returns to the main menu with the player count set back
                    // to one.
                    if (menu.accessed_from_pause_menu)
                    {
                        this.reset_menu_stuff_excluding_pausemenus();
                        this.info.game_paused = true;
                    }
                    else
                    {
                        this.reset_menu_stuff();
                        this.num_of_players = 1;
                        this.info.main_menu.open = true;
                    }
                }
                else if (menu.item[menu.selected].roll_credits)
                {
                    this.reset_menu_stuff();
                    this.info.main_menu.open = false;
                    this.info.credits_open = true;
                    this.credits.reset();
                }
                else if (menu.item[menu.selected].open_options_menu)
                {
                    this.reset_menu_stuff();
                    this.info.main_menu.open = false;
                    this.info.options_menu.open = true;
                    // The options menu is laid out against the default viewport and font each time
                    // it is opened, before it is shown.
                    this.info.options_menu.arrange_options_menu(this.defaultviewport, this.sFont1);
                    this.info.options_menu.accessed_from_pause_menu = false;
                }
                else if (menu.item[menu.selected].open_pause_options_menu)
                {
                    this.reset_menu_stuff_excluding_pausemenus();
                    this.info.options_menu.open = true;
                    this.info.options_menu.arrange_options_menu(this.defaultviewport, this.sFont1);
                    this.info.options_menu.accessed_from_pause_menu = true;
                }
                else if (menu.item[menu.selected].game_restart)
                {
                    this.reset_menu_stuff();
                    this.restart_game();
                }
                else if (menu.item[menu.selected].end_game)
                {
                    // Ending a game saves unlocks before returning to the main menu with one
                    // player.
                    this.num_of_players = 1;
                    this.reset_menu_stuff();
                    this.info.save_unlocks();
                    this.info.main_menu.open = true;
                }
                else if (menu.item[menu.selected].start_singleplayer_mode)
                {
                    this.num_of_players = 1;
                    // Moves the gamepad of the player who pressed A onto slot 0, so whoever chose
                    // single player becomes player 0.
                    this.info.change_controller_assignment(this.info.get_players_gamepad_number(player.array_number), 0);
                    this.reset_menu_stuff();
                    this.un_ready_players();
                    this.info.character_selection_open = true;
                    this.info.deathmatch = false;
                    this.players[0].activated = true;
                    this.players[0].controls.A.held = true;
                    // set_player_name returns the name and reports through the out value whether
                    // that gamepad is signed in.
                    this.players[0].name = this.set_player_name(this.info.get_players_gamepad_number(0), out bool signedin);
                    this.players[0].signed_in = signedin;
                }
                else if (menu.character_select)
                {
                    // Slots 0 to 3 can always be chosen, slot 4 needs character_a_unlocked and
                    // slot 5 needs character_b_unlocked. For example, selecting 5 while character
                    // B is locked leaves ready unchanged, and any slot above 5 never readies the
                    // player.
                    if (menu.selected <= 3)
                    {
                        player.ready = true;
                    }
                    else if (menu.selected == 4)
                    {
                        if (this.info.unlocks.character_a_unlocked)
                        {
                            player.ready = true;
                        }
                    }
                    else if ((menu.selected == 5) && this.info.unlocks.character_b_unlocked)
                    {
                        player.ready = true;
                    }
                }
                else if (menu.item[menu.selected].start_co_op)
                {
                    // Co-op and deathmatch take the same path to the player-count menu and differ
                    // only in the deathmatch flag; the player who chose is deactivated along with
                    // the rest.
                    this.reset_menu_stuff();
                    this.un_ready_players();
                    player.activated = false;
                    this.deactivate_players();
                    this.info.player_numbers_menu.open = true;
                    this.info.deathmatch = false;
                }
                else if (menu.item[menu.selected].start_dm)
                {
                    this.reset_menu_stuff();
                    this.un_ready_players();
                    player.activated = false;
                    this.deactivate_players();
                    this.info.player_numbers_menu.open = true;
                    this.info.deathmatch = true;
                }
                else if (menu.item[menu.selected].twoplayers)
                {
                    // The two-, three- and four-player items differ only in the count set here.
                    // Deathmatch then goes to kill-limit selection and co-op to character
                    // selection.
                    this.num_of_players = 2;
                    this.reset_menu_stuff();
                    this.un_ready_players();
                    if (!this.info.deathmatch)
                    {
                        this.info.character_selection_open = true;
                    }
                    else
                    {
                        this.info.kill_limit_selection_open = true;
                    }
                }
                else if (menu.item[menu.selected].threeplayers)
                {
                    this.num_of_players = 3;
                    this.reset_menu_stuff();
                    this.un_ready_players();
                    if (!this.info.deathmatch)
                    {
                        this.info.character_selection_open = true;
                    }
                    else
                    {
                        this.info.kill_limit_selection_open = true;
                    }
                }
                else if (menu.item[menu.selected].fourplayers)
                {
                    this.num_of_players = 4;
                    this.reset_menu_stuff();
                    this.un_ready_players();
                    if (!this.info.deathmatch)
                    {
                        this.info.character_selection_open = true;
                    }
                    else
                    {
                        this.info.kill_limit_selection_open = true;
                    }
                }
            }
        }

        /// <summary>
        /// Resets players, monsters, pickups and waves, clears game over, and then applies the
        /// setup for the current mode, so that setup works on freshly reset objects.
        /// </summary>
        private void restart_game()
        {
            this.reset_players();
            this.reset_monsters();
            this.reset_pickups();
            this.wave_manager.reset();
            this.un_ready_players();
            this.info.game_over = false;
            if (this.info.deathmatch)
            {
                this.set_deathmatch();
            }
            else
            {
                this.unset_deathmatch();
            }
        }

        /// <summary>
        /// With the dev flag set the match is forced to four players, and players 1 to 3 get models
        /// 1 to 3 while player 0 keeps its chosen model. Players are un-readied here and again
        /// inside restart_game.
        /// </summary>
        private void start_maingame()
        {
            if (this.dev_mode.auto_set_4_players)
            {
                this.num_of_players = 4;
                this.players[1].model = 1;
                this.players[2].model = 2;
                this.players[3].model = 3;
            }
            this.reset_menu_stuff();
            this.un_ready_players();
            this.restart_game();
        }

        /// <summary>
        /// Returns true only when every active player has no lives left and cannot respawn. With
        /// num_of_players at 0 the loop does not run and the result is true.
        /// </summary>
        private bool all_players_are_dead_and_cant_respawn()
        {
            for (int i = 0; i < this.num_of_players; i++)
            {
                if (!this.players[i].no_live_left_cant_respawn)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Resets every monster slot up to max_monsters, not only the living ones.
        /// </summary>
        private void reset_monsters()
        {
            for (int i = 0; i < max_monsters; i++)
            {
                this.monsters[i].reset();
            }
        }

        /// <summary>
        /// Resets all max_players slots, including players not in the current match.
        /// </summary>
        private void reset_players()
        {
            for (int i = 0; i < max_players; i++)
            {
                this.players[i].reset();
            }
        }

        /// <summary>
        /// Each active player's start press flips that player's own pause menu. The game is paused
        /// if any active player has a pause menu open or the system Guide overlay is visible. For
        /// example, with player 1's menu open, player 0 closing theirs leaves the game paused.
        /// </summary>
        private void game_pause_toggle()
        {
            bool is_player_paused = false;
            for (int i = 0; i < this.num_of_players; i++)
            {
                if (this.players[i].controls.start.just_pressed)
                {
                    if (!this.players[i].pause_menu_system_open)
                    {
                        this.players[i].pause_menu_system_open = true;
                        this.players[i].Pause_menu.open = true;
                    }
                    else
                    {
                        this.players[i].pause_menu_system_open = false;
                        this.players[i].Pause_menu.open = false;
                    }
                }
                if (this.players[i].pause_menu_system_open)
                {
                    is_player_paused = true;
                }
            }
            if (Guide.IsVisible)
            {
                is_player_paused = true;
            }

            if (is_player_paused)
            {
                this.info.game_paused = true;
            }
            else
            {
                this.info.game_paused = false;
            }
        }

        /// <summary>
        /// Runs one frame of play. Round logic (deathmatch only) and respawns come first. Then each
        /// active player's input, physics, camera data and weapons are handled, followed by the
        /// game-over checks, camera matrices, projectiles, bombs, the multiplier sound, blasts,
        /// collisions, waves and the monster and pickup updates. Cameras are built after the player
        /// loop so they use this frame's positions.
        /// </summary>
        private void update_main_game_loop()
        {
            int player;
            if (this.info.deathmatch)
            {
                this.update_rounds();
            }
            this.spawn_players();
            // One hurt sound timer is shared by all players and counts once a frame, so several
            // players hurt in the same frame produce only one sound, and the timer stops counting
            // once it reaches the gap.
            if (info.time_since_last_player_hurt_sfx < info.time_between_player_hurt_sfx)
            {
                info.time_since_last_player_hurt_sfx += time.elapsed_time_modifier;
            }
            for (player = 0; player < num_of_players; player++)
            {
                if (dev_mode.ignore_controller_disconnects != true)
                {
                    // controller_active is indexed by gamepad number, not player slot. A
                    // disconnected pad forces that player's pause menu open and pauses the game,
                    // unless a dev flag turns this off.
                    if (controller_active[info.get_players_gamepad_number(player)] == false)
                    {
                        players[player].pause_menu_system_open = true;
                        players[player].Pause_menu.open = true;
                        info.game_paused = true;
                    }
                }

                // Dev option: RB moves gamepad 0 onto the next player slot, cycling 0, 1, 2, 3 and
                // back to 0; a press by player 3 gives slot 0.
                if (dev_mode.can_change_players_midgame)
                {
                    if (players[player].controls.RB.just_pressed == true)
                    {
                        if (player < 3)
                        {
                            info.change_controller_assignment(0, (player + 1));
                        }
                        else
                        {
                            info.change_controller_assignment(0, 0);
                        }
                    }
                }

                // LB flips the shared AI_disabled flag. Since this runs inside the per-player
                // loop, two players pressing LB in the same frame flip it twice and leave it as it
                // was.
                if (dev_mode.toggle_ai_with_lb_button == true)
                {
                    if (players[player].controls.LB.just_pressed == true)
                    {
                        if (dev_mode.AI_disabled == true)
                        {
                            dev_mode.AI_disabled = false;
                        }
                        else
                        {
                            dev_mode.AI_disabled = true;
                        }
                    }
                }

                // Everything in this block is skipped for dead players, so they get no movement,
                // camera, weapon or game-over checks this frame.
                if (players[player].alive == true)
                {
                    // Horizontal velocity is rebuilt from the stick every frame; only vertical
                    // velocity carries over between frames.
                    players[player].velocity.X = 0;
                    players[player].velocity.Z = 0;

                    // Above the floor, gravity lowers vertical velocity by fall_rate scaled by
                    // frame time until it passes terminal_velocity. At or below the floor the
                    // player is snapped to it and stops falling.
                    if (players[player].position.Y > map.floor)
                    {
                        if (players[player].velocity.Y > players[player].terminal_velocity)
                        {
                            players[player].velocity.Y -= players[player].fall_rate * time.elapsed_time_modifier;
                        }
                    }
                    else
                    {
                        players[player].position.Y = map.floor;
                        players[player].velocity.Y = 0;
                        players[player].falling = false;
                    }

                    // The right stick turns the view, scaled by sensitivity and frame time. Yaw is
                    // wrapped and pitch is clamped to plus or minus 72 degrees.
                    players[player].rot.Y -= currentState[player].ThumbSticks.Right.X * players[player].X_axis_look_sensitivity * time.elapsed_time_modifier;
                    players[player].rot.X -= currentState[player].ThumbSticks.Right.Y * players[player].Y_axis_look_sensitivity * time.elapsed_time_modifier;
                    players[player].rot.Y = wrapAngle(players[player].rot.Y);

                    players[player].rot.X = MathHelper.Clamp(players[player].rot.X, -MathHelper.ToRadians(72), MathHelper.ToRadians(72));

                    if (players[player].falling == false)
                    {
                        // On the ground the left stick gives full movement along the view's
                        // forward and side vectors, and a speed powerup multiplies it. The stick's
                        // Y is negated before scaling the forward vector.
                        if (players[player].has_speed_powerup == false)
                        {
                            players[player].velocity += getPlayerVector(players[player].rot) * -currentState[player].ThumbSticks.Left.Y * time.elapsed_time_modifier;
                            players[player].velocity += getPlayerSideVector(players[player].rot) * currentState[player].ThumbSticks.Left.X * time.elapsed_time_modifier;
                        }
                        else
                        {
                            players[player].velocity += getPlayerVector(players[player].rot) * -currentState[player].ThumbSticks.Left.Y * time.elapsed_time_modifier * players[player].speed_powerup_multiplier;
                            players[player].velocity += getPlayerSideVector(players[player].rot) * currentState[player].ThumbSticks.Left.X * time.elapsed_time_modifier * players[player].speed_powerup_multiplier;
                        }
                        // Three quarters of the grounded horizontal velocity is kept as momentum
                        // for use while airborne.
                        players[player].momentum.X = players[player].velocity.X * 0.75f;
                        players[player].momentum.Z = players[player].velocity.Z * 0.75f;

                        // This reads the raw button state, not a fresh press, so holding A jumps
                        // again on the first grounded frame after landing.
                        if (currentState[player].Buttons.A == ButtonState.Pressed)
                        {
                            players[player].velocity.Y = players[player].jump_force;
                            players[player].falling = true;
                        }
                    }
                    else
                    {
                        if (players[player].has_speed_powerup == false)
                        {
                            players[player].velocity += getPlayerVector(players[player].rot) * -currentState[player].ThumbSticks.Left.Y / 4 * time.elapsed_time_modifier;
                            players[player].velocity += getPlayerSideVector(players[player].rot) * currentState[player].ThumbSticks.Left.X / 4 * time.elapsed_time_modifier;
                        }
                        else
                        {
                            players[player].velocity += getPlayerVector(players[player].rot) * (-currentState[player].ThumbSticks.Left.Y / 4) * time.elapsed_time_modifier * players[player].speed_powerup_multiplier;
                            players[player].velocity += getPlayerSideVector(players[player].rot) * (currentState[player].ThumbSticks.Left.X / 4) * time.elapsed_time_modifier * players[player].speed_powerup_multiplier;
                        }
                        players[player].velocity += players[player].momentum;
                    }

                    // Collisions run after the velocity for this frame is complete.
                    player_collisions(players[player]);

                    // The zone is a radius from the world origin, measured with get_distance on
                    // the full 3D position; coming back inside clears out_battle_zone.
                    if (geometryHelper.get_distance(Vector3.Zero, players[player].position) > map.battle_zone_radius)
                    {
                        // just_left_battle_zone starts the countdown once, on the frame the player
                        // crosses out.
                        if (players[player].out_battle_zone == false)
                        {
                            players[player].just_left_battle_zone();
                        }
                    }
                    else
                    {
                        players[player].out_battle_zone = false;
                    }
                }

                // The player update runs for dead players too, outside the alive block.
                players[player].update(time.elapsed_time_modifier);

                if (info.vibration_on)
                {
                    // Vibration goes to the player's assigned gamepad, not the slot number, with
                    // both motors at the same power.
                    GamePad.SetVibration((PlayerIndex)info.get_players_gamepad_number(player), players[player].vibration_power, players[player].vibration_power);
                }

                if (players[player].alive)
                {
                    // Plays the hurt sound only when the shared timer has reached the gap;
                    // resetting it to zero makes every other player wait the full gap.
                    if (players[player].just_hurt && (info.time_since_last_player_hurt_sfx >= info.time_between_player_hurt_sfx))
                    {
                        info.time_since_last_player_hurt_sfx = 0;
                        play_player_hurt_sfx();
                    }

                    // The camera sits at the player position plus a fixed offset. Its rotation is
                    // built from yaw rot.Y and pitch rot.X, with no roll.
                    cams[player].pos = players[player].position + cams[player].cam_offset;

                    this.cams[player].rotationMatrix = Matrix.CreateFromYawPitchRoll(this.players[player].rot.Y, this.players[player].rot.X, 0.0f);

                    // Only the equipped weapon gets its view-model, external-model and muzzle
                    // positions, taken from the player and camera of this frame.
                    this.players[player].weapons[players[player].weapon_equipped].pos_view_mdl = get_pistol_pos_view_mdl(this.players[player], this.cams[player]);

                    this.players[player].weapons[players[player].weapon_equipped].pos_external_mdl = get_pistol_pos_external_mdl(this.players[player], this.cams[player]);

                    this.players[player].weapons[players[player].weapon_equipped].muzzle_pos_view_mdl = get_muzzle_flash_pos(this.players[player], this.cams[player]);

                    this.players[player].weapons[players[player].weapon_equipped].muzzle_pos_external = get_muzzle_flash_pos_external(this.players[player], this.cams[player]);

                    this.players[player].weapons[players[player].weapon_equipped].rotation.Y = this.players[player].rot.Y - MathHelper.ToRadians(90f);
                    this.players[player].weapons[players[player].weapon_equipped].rotation.X = this.players[player].rot.X - MathHelper.ToRadians(90f);

                    // The equipped weapon ends with the player's rotation, less 90 degrees on X
                    // and on Z.
                    this.players[player].weapons[players[player].weapon_equipped].rotation = this.players[player].rot;

                    this.players[player].weapons[players[player].weapon_equipped].rotation.X -= MathHelper.ToRadians(90f);
                    this.players[player].weapons[players[player].weapon_equipped].rotation.Z -= MathHelper.ToRadians(90f);

                    // The D-pad picks weapon slots 0 to 3 (up, right, down, left) only while no
                    // weapon change or reload is under way. The first pressed direction in that
                    // order wins, and the inventory is shown even when that slot is already
                    // equipped.
                    if (!this.players[player].changing_weapon && !this.players[player].weapons[players[player].weapon_equipped].reloading)
                    {
                        if (currentState[player].DPad.Up == ButtonState.Pressed)
                        {
                            players[player].display_inventory();
                            if (players[player].weapon_equipped != 0)
                            {
                                this.players[player].change_weapon(0);
                            }
                        }
                        else if (currentState[player].DPad.Right == ButtonState.Pressed)
                        {
                            players[player].display_inventory();
                            if (players[player].weapon_equipped != 1)
                            {
                                this.players[player].change_weapon(1);
                            }
                        }
                        else if (currentState[player].DPad.Down == ButtonState.Pressed)
                        {
                            players[player].display_inventory();
                            if (players[player].weapon_equipped != 2)
                            {
                                this.players[player].change_weapon(2);
                            }
                        }
                        else if (currentState[player].DPad.Left == ButtonState.Pressed)
                        {
                            players[player].display_inventory();
                            if (players[player].weapon_equipped != 3)
                            {
                                this.players[player].change_weapon(3);
                            }
                        }
                    }

                    // A bomb needs a fresh B press, at least one bomb and no bomb already
                    // exploding; the sound plays before the bomb is activated.
                    if (players[player].controls.B.just_pressed)
                    {
                        if ((players[player].bomb_exploding == false) && (players[player].num_of_bombs >= 1))
                        {
                            bomb_noise.Play(info.effects_volume, 0, 0);
                            players[player].activate_bomb();
                        }
                    }


                    // The trigger counts as pulled at 0.5. A fully automatic weapon fires on every
                    // frame it is held, while any other fires only on the frame right_trig_pulled
                    // was still false. That flag is set even when firing was blocked, so a
                    // semi-automatic weapon held through a reload fires only after the trigger is
                    // released.
                    if (currentState[player].Triggers.Right >= 0.5)
                    {
                        if (!(players[player].right_trig_pulled && (players[player].weapons[players[player].weapon_equipped].fully_automatic == false)))
                        {
                            // Firing is blocked while reloading, while changing weapon, or with an
                            // empty clip.
                            if (!((players[player].weapons[players[player].weapon_equipped].reloading == true) || (players[player].weapons[players[player].weapon_equipped].ammo_in_clip <= 0) || players[player].changing_weapon))
                            {
                                // Projectile weapons and shotguns have their own fire routines,
                                // with a dev flag choosing the shotgun method; every other weapon
                                // uses fire_weapon.
                                if (players[player].weapons[players[player].weapon_equipped].projectile_weapon)
                                {
                                    fire_projectile(players[player], cams[player]);
                                }
                                else if (players[player].weapons[players[player].weapon_equipped].shotgun)
                                {
                                    if (dev_mode.shotgun_altfiremethod)
                                    {
                                        fire_shotgun_alt(players[player], cams[player]);
                                    }
                                    else
                                    {
                                        fire_shotgun(players[player], cams[player]);
                                    }
                                }
                                else
                                {
                                    fire_weapon(this.players[player], this.cams[player]);
                                }
                            }
                        }
                        players[player].right_trig_pulled = true;
                    }
                    else
                    {
                        players[player].right_trig_pulled = false;
                    }


                    // X_pressed turns the held button into a single press. A reload starts only if
                    // none is running, no weapon change is under way and ammo_out_of_clip is above
                    // zero.
                    if (currentState[player].Buttons.X == ButtonState.Pressed)
                    {
                        if (!players[player].X_pressed)
                        {
                            if (!((players[player].weapons[players[player].weapon_equipped].reloading == true) || (players[player].changing_weapon == true) || (players[player].weapons[players[player].weapon_equipped].ammo_out_of_clip <= 0)))
                            {
                                players[player].weapons[players[player].weapon_equipped].start_reload();
                            }
                        }
                        players[player].X_pressed = true;
                    }
                    else
                    {
                        players[player].X_pressed = false;
                    }

                    // play_reload_sound is a one-shot flag: the sound chosen by reload_sound is
                    // played once and the flag is cleared.
                    if (players[player].weapons[players[player].weapon_equipped].play_reload_sound)
                    {
                        weapons_reload[players[player].weapons[players[player].weapon_equipped].reload_sound].Play(info.effects_volume, 0, 0);
                        players[player].weapons[players[player].weapon_equipped].play_reload_sound = false;
                    }

                    players[player].weapons[players[player].weapon_equipped].update(time.elapsed_time_modifier);

                    // Shows the warning only when the player has a bomb and enough enemies are
                    // within bomb_max_scale. For example, with a threshold of 5, six nearby
                    // enemies and one bomb, the message is shown.
                    if ((count_num_of_enemies_around_point(players[player].position, players[player].bomb_max_scale) >= players[player].nearby_enemies_min_number_warning) && (players[player].num_of_bombs >= 1))
                    {
                        players[player].display_nearby_enemies_msg = true;
                    }
                    else
                    {
                        players[player].display_nearby_enemies_msg = false;
                    }

                    // In deathmatch the match ends as soon as a living player's total kills reach
                    // kill_limit; it is checked only for players alive this frame.
                    if (info.deathmatch)
                    {
                        if (players[player].total_kills >= info.kill_limit)
                        {
                            info.game_over = true;
                            info.game_over_screen = true;
                        }
                    }
                }
            }

            // Co-op ends only when no active player is left who can respawn.
            if (info.deathmatch == false)
            {
                if (all_players_are_dead_and_cant_respawn())
                {
                    info.game_over = true;
                    info.game_over_screen = true;
                }
            }

            update_cams();

            npc_target_tracking();

            update_projectiles();

            // Bombs are updated only for living players whose bomb is exploding.
            for (player = 0; player < num_of_players; player++)
            {
                if (players[player].alive && players[player].bomb_exploding)
                {
                    update_bomb(players[player]);
                }
            }

            // At most one multiplier sound plays per frame. The first living player with a flag
            // decides, cha-ching is checked before the plain multiplier sound, and break stops the
            // search. The flags are not cleared here.
            for (player = 0; player < num_of_players; player++)
            {
                if (players[player].alive)
                {
                    if (players[player].play_cha_ching)
                    {
                        this.multiplier_sound_cha_ching.play(this.info.effects_volume);
                        break;
                    }
                    if (players[player].play_multiplier_sound)
                    {
                        this.multiplier_sound.Play(this.info.effects_volume, 0, 0);
                        break;
                    }
                }
            }

            update_blasts();

            collisions_test();

            // Waves and character unlocks advance only outside deathmatch; the wave manager gets
            // the living monster count and the player count.
            if (!info.deathmatch)
            {
                wave_manager.update_waves(time.elapsed_time_modifier, count_living_monsters(), num_of_players);
                update_character_unlocks();
            }
            place_pickups();

            // Monsters are placed before they move, kept inside the map limits after moving, and
            // only then collided and updated.
            place_monsters();
            move_monsters();
            check_monsters_are_with_in_map_limits();
            update_alien_projectiles();
            npc_collisions();
            update_npcs();
            update_pickups();
        }

        /// <summary>
        /// Rotates each camera's reference vector by its rotation matrix to get the look direction,
        /// sets the look point from the camera position, and builds the view matrix with world up.
        /// </summary>
        private void update_cams()
        {
            for (int i = 0; i < this.num_of_players; i++)
            {
                Vector3 cameraRotatedTarget = Vector3.Transform(this.cams[i].camRef, this.cams[i].rotationMatrix);
                this.cams[i].look = this.cams[i].pos + cameraRotatedTarget;

                this.cams[i].cameraViewMatrix = Matrix.CreateLookAt(this.cams[i].pos, this.cams[i].look, Vector3.Up);
            }
        }

        /// <summary>
        /// In co-op a respawning player lands at a random X and Z inside the map's inner limits,
        /// drawn again until it touches nobody; rand.Next never returns the upper bound, so the max
        /// edge is never used. In deathmatch the player returns to a fixed start point and
        /// rotation.
        /// </summary>
        private void spawn_players()
        {
            for (int i = 0; i < this.num_of_players; i++)
            {
                if (!this.info.deathmatch)
                {
                    if (!this.players[i].alive && this.players[i].ready_to_respawn)
                    {
                        this.players[i].spawn(rand.Next((int)this.map.inner_limits.Min.X, (int)this.map.inner_limits.Max.X), rand.Next((int)this.map.inner_limits.Min.Z, (int)this.map.inner_limits.Max.Z));
                        // The bounding box is refreshed after every placement so the collision
                        // check tests the new spot.
                        this.players[i].update_boundingbox();
                        while (this.player_colliding_with_anybody(this.players[i]))
                        {
                            this.players[i].spawn(rand.Next((int)this.map.inner_limits.Min.X, (int)this.map.inner_limits.Max.X), rand.Next((int)this.map.inner_limits.Min.Z, (int)this.map.inner_limits.Max.Z));
                            this.players[i].update_boundingbox();
                        }
                    }
                }
                else if (!this.players[i].alive && this.players[i].ready_to_respawn)
                {
                    this.players[i].spawn(this.players[i].dm_start.X, this.players[i].dm_start.Z);
                    this.players[i].rot = this.players[i].dm_start_rot;
                    this.players[i].update_boundingbox();
                }
            }
        }

        /// <summary>
        /// Updates monster targets for each living monster. Flying saucers pick a new random wander
        /// point once they have stopped completely, and choose a new player when theirs is dead.
        /// Score cubes are skipped. Other monsters follow their target player's position, or pick a
        /// new target if that player is dead.
        /// </summary>
        private void npc_target_tracking()
        {
            for (int i = 0; i < max_monsters; i++)
            {
                if (this.monsters[i].alive)
                {
                    if (this.monsters[i].is_a_flying_saucer)
                    {
                        // The test needs an exactly zero velocity, so a saucer still drifting
                        // slightly keeps its old point.
                        if (this.monsters[i].velocity == new Vector3(0, 0, 0))
                        {
                            this.monsters[i].target_pos = this.random_vector();
                        }
                        if (this.players[this.monsters[i].player_target].alive == false)
                        {
                            this.npc_target_acquisition(this.monsters[i], false);
                        }
                    }
                    else if (this.monsters[i].is_a_score_cube == false)
                    {
                        if (this.players[this.monsters[i].player_target].alive == true)
                        {
                            this.monsters[i].target_pos = this.players[this.monsters[i].player_target].position;
                        }
                        else
                        {
                            this.npc_target_acquisition(this.monsters[i], false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Negates X and Z and keeps Y, which is the same as turning the point 180 degrees about
        /// the vertical axis through the origin.
        /// </summary>
        private Vector3 invert_vector_around_origin(Vector3 v)
        {
            return new Vector3(-v.X, v.Y, -v.Z);
        }

        /// <summary>
        /// Returns a point on the Y = 0 plane with whole-number X and Z inside the flying saucer
        /// limits, upper bounds excluded.
        /// </summary>
        private Vector3 random_vector()
        {
            return new Vector3(rand.Next((int)this.map.flying_saucer_limits.Min.X, (int)this.map.flying_saucer_limits.Max.X), 0, rand.Next((int)map.flying_saucer_limits.Min.Z, (int)map.flying_saucer_limits.Max.Z));
        }


        /// <summary>
        /// Targets the nearest living player. With only one player the search is skipped and player
        /// 0 is chosen even if dead, and with several players but none alive the result also stays
        /// 0. For example, a monster 10 units from player 0 and 4 from player 1 targets player 1.
        /// Both callers here pass false, so the monster turns toward the target at its own rate.
        /// </summary>
        private void npc_target_acquisition(NPC monster, bool face_target_instantly)
        {
            float dist;
            float dist_to_beat = 9999999f;
            int player_to_beat = 0;
            if (this.num_of_players > 1)
            {
                for (int i = 0; i < this.num_of_players; i++)
                {
                    if (this.players[i].alive)
                    {
                        dist = this.geometryHelper.get_distance(monster.position, this.players[i].position);
                        if (dist < dist_to_beat)
                        {
                            dist_to_beat = dist;
                            player_to_beat = i;
                        }
                    }
                }
            }
            monster.player_target = player_to_beat;
            monster.target_pos = this.players[player_to_beat].position;
            if (face_target_instantly)
            {
                monster.face_target_instantly();
            }
        }

        /// <summary>
        /// Moves each living monster unless the dev AI switch is on, which freezes all of them.
        /// move_to_target returns the new velocity, and a teleport happens only when the monster
        /// both can teleport and is ready to.
        /// </summary>
        private void move_monsters()
        {
            for (int e = 0; e < max_monsters; e++)
            {
                if (this.monsters[e].alive && !dev_mode.AI_disabled)
                {
                    if (this.monsters[e].can_move)
                    {
                        this.monsters[e].velocity = this.monsters[e].move_to_target(this.time.elapsed_time_modifier);
                    }
                    if (this.monsters[e].can_teleport && this.monsters[e].ready_to_teleport)
                    {
                        teleport_npc(this.monsters[e]);
                    }
                }
            }
        }
    }
}
