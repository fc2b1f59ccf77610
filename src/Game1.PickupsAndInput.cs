/*
 * Per-frame gameplay helpers for Game1: collecting pickups on contact, reading gamepads into each
 * player's control objects, and small math, ranking, naming and split-screen layout routines.
 * Input runs in two steps that share the currentState array. get_gamepad_states fills the slots
 * chosen by info.pad_currentstate_number, and update_player_button_presses then reads slot i for
 * player i, so polling has to happen first each frame. Score ranking breaks ties in favour of the
 * lower player index. cam_setup picks projections and viewports from the player count and then
 * centres each active camera.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;

namespace Papercraft_Monsters
{
    /// <summary>
    /// This is the main type for your game.
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// For each active player, checks the 30 pickup slots for contact and applies the first one
        /// touched. Active pickups are updated once a frame, in the first player's pass.
        /// </summary>
        void update_pickups()
        {
            for (int i = 0; i < num_of_players; i++)
            {
                for (int j = 0; j < max_pickups; j++)
                {
                    if (pickups[j].active)
                    {
                        // Only the first player's pass advances each pickup, so a pickup moves
                        // once per frame whatever the player count.
                        if (i == 0) pickups[j].update();
                        // Contact is an axis-aligned box of the player tested against the pickup's
                        // sphere.
                        if (players[i].AABB_bounding_box.Intersects(pickups[j].sphere))
                        {
                            // The pickup is cleared before its kind is checked, and the health
                            // branch turns it back on when it is not used.
                            pickups[j].active = false;

                            // The kind flags are tested in this order, and only the first true one
                            // takes effect.
                            if (pickups[j].bomb)
                            {
                                players[i].num_of_bombs += 1;
                                sfx_bomb_pickup.Play(info.effects_volume, 0f, 0f);
                            }
                            else if (pickups[j].health)
                            {
                                if (players[i].health < players[i].max_health)
                                {
                                    // Heals a sixth of max_health and clamps at the cap. For
                                    // example, with max_health 120 each pack adds 20, so health
                                    // 110 becomes 130 and is then cut back to 120.
                                    players[i].health += players[i].max_health / 6;
                                    if (players[i].health >= players[i].max_health)
                                        players[i].health = players[i].max_health;
                                    sfx_health_pickup.Play(info.effects_volume, 0f, 0f);
                                }
                                else
                                {
                                    // At full health the pickup stays in the world, but the break
                                    // below still ends this player's scan for the frame.
                                    pickups[j].active = true;
                                }
                            }
                            else if (pickups[j].pistol)
                            {
                                // Weapon slots are paired with flags: 0 with the pistol, 1 with
                                // the assault rifle, 2 with the shotgun and 3 with the rocket
                                // launcher.
                                players[i].display_inventory();

                                players[i].weapons[0].player_has_weapon = true;
                                players[i].pistol_picked_up = true;

                                // Ammo goes to the reserve outside the clip and stacks with each
                                // further pickup of the same weapon.
                                players[i].weapons[0].ammo_out_of_clip += pickups[j].ammo_amount;

                                sfx_gun_pickup.Play(info.effects_volume, 0f, 0f);
                            }
                            else if (pickups[j].assault_rifle)
                            {
                                players[i].display_inventory();

                                players[i].assault_rifle_picked_up = true;
                                players[i].weapons[1].player_has_weapon = true;

                                players[i].weapons[1].ammo_out_of_clip += pickups[j].ammo_amount;

                                sfx_gun_pickup.Play(info.effects_volume, 0f, 0f);
                            }
                            else if (pickups[j].shotgun)
                            {
                                players[i].display_inventory();

                                players[i].shotgun_picked_up = true;
                                players[i].weapons[2].player_has_weapon = true;

                                players[i].weapons[2].ammo_out_of_clip += pickups[j].ammo_amount;

                                sfx_gun_pickup.Play(info.effects_volume, 0f, 0f);
                            }
                            else if (pickups[j].rocket_launcher)
                            {
                                players[i].display_inventory();

                                players[i].rocket_launcher_picked_up = true;
                                players[i].weapons[3].player_has_weapon = true;
                                players[i].weapons[3].ammo_out_of_clip += pickups[j].ammo_amount;

                                sfx_gun_pickup.Play(info.effects_volume, 0f, 0f);
                            }
                            // Stops at the first pickup touched, so a player collects at most one
                            // pickup per frame.
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The pad-to-slot mapping in info.pad_currentstate_number lets a physical pad fill any
        /// currentState slot. Loop indices past 3 have no branch and read no pad.
        /// </summary>
        void get_gamepad_states()
        {
            for (int i = 0; i < max_players; i++)
            {
                if (i == 0)
                    currentState[info.pad_currentstate_number[i]] = GamePad.GetState(PlayerIndex.One);
                else if (i == 1)
                    currentState[info.pad_currentstate_number[i]] = GamePad.GetState(PlayerIndex.Two);
                else if (i == 2)
                    currentState[info.pad_currentstate_number[i]] = GamePad.GetState(PlayerIndex.Three);
                else if (i == 3)
                    currentState[info.pad_currentstate_number[i]] = GamePad.GetState(PlayerIndex.Four);
            }
        }

        /// <summary>
        /// Runs over max_players rather than num_of_players, so players and currentState must both
        /// hold max_players entries.
        /// </summary>
        void update_player_button_presses()
        {
            for (int i = 0; i < max_players; i++)
            {
                // pressed() is called on every frame the button is held, and controls.update at
                // the end of the loop settles the frame's state.
                if (currentState[i].Buttons.A == ButtonState.Pressed)
                {
                    players[i].controls.A.pressed();
                }
                if (currentState[i].Buttons.B == ButtonState.Pressed)
                {
                    players[i].controls.B.pressed();
                }
                if (currentState[i].Buttons.X == ButtonState.Pressed)
                {
                    players[i].controls.X.pressed();
                }
                if (currentState[i].Buttons.Y == ButtonState.Pressed)
                {
                    players[i].controls.Y.pressed();
                }
                if (currentState[i].Buttons.RightShoulder == ButtonState.Pressed)
                {
                    players[i].controls.RB.pressed();
                }
                if (currentState[i].Buttons.LeftShoulder == ButtonState.Pressed)
                {
                    players[i].controls.LB.pressed();
                }
                if (currentState[i].Buttons.Start == ButtonState.Pressed)
                {
                    players[i].controls.start.pressed();
                }
                if (currentState[i].Buttons.Back == ButtonState.Pressed)
                {
                    players[i].controls.back.pressed();
                }
                if (currentState[i].Buttons.BigButton == ButtonState.Pressed)
                {
                    players[i].controls.big_button.pressed();

                }
                if (currentState[i].DPad.Up == ButtonState.Pressed)
                {
                    players[i].controls.up.pressed();
                }
                if (currentState[i].DPad.Right == ButtonState.Pressed)
                {
                    players[i].controls.right.pressed();
                }
                if (currentState[i].DPad.Left == ButtonState.Pressed)
                {
                    players[i].controls.left.pressed();
                }
                if (currentState[i].DPad.Down == ButtonState.Pressed)
                {
                    players[i].controls.down.pressed();
                }
                if (currentState[i].Buttons.LeftStick == ButtonState.Pressed)
                {
                    players[i].controls.left_stick.pressed();
                }
                if (currentState[i].Buttons.RightStick == ButtonState.Pressed)
                {
                    players[i].controls.right_stick.pressed();
                }
                // The left stick acts as the D-pad only when no menu other than the pause menu is
                // open and this player's pause menu is closed. It uses a 0.5 threshold and can add
                // to a real D-pad press in the same frame.
                if (!any_menu_other_than_pause_menu_open() && !players[i].pause_menu_system_open)
                {
                    // Up takes priority over down and right over left, but one vertical and one
                    // horizontal direction can both fire, so a diagonal gives two presses.
                    if (currentState[i].ThumbSticks.Left.Y >= 0.5f)
                    {
                        players[i].controls.up.pressed();
                    }
                    else if (currentState[i].ThumbSticks.Left.Y <= -0.5f)
                    {
                        players[i].controls.down.pressed();
                    }
                    if (currentState[i].ThumbSticks.Left.X >= 0.5f)
                    {
                        players[i].controls.right.pressed();
                    }
                    else if (currentState[i].ThumbSticks.Left.X <= -0.5f)
                    {
                        players[i].controls.left.pressed();
                    }
                }

                // Called after all presses are registered, with the frame's elapsed_time_modifier.
                players[i].controls.update(time.elapsed_time_modifier);
            }
        }

        /// <summary>
        /// Only the Y rotation (yaw) is used. Forward is (0,0,-1), so a yaw of π/2 gives (-1,0,0).
        /// Normalize keeps the result at unit length.
        /// </summary>
        Vector3 getPlayerVector(Vector3 playerRotation)
        {
            Matrix playerRotationMatrix = Matrix.CreateRotationY(playerRotation.Y);

            Vector3 playerVector = Vector3.Forward;

            playerVector = Vector3.Transform(playerVector, playerRotationMatrix);

            playerVector = Vector3.Normalize(playerVector);

            return playerVector;
        }

        /// <summary>
        /// Same yaw-only rotation applied to Left (-1,0,0), which gives the unit vector to the
        /// player's left. A yaw of 0 returns (-1,0,0).
        /// </summary>
        Vector3 getPlayerSideVector(Vector3 playerRotation)
        {
            Matrix playerRotationMatrix = Matrix.CreateRotationY(playerRotation.Y);

            Vector3 playerVector = Vector3.Left;

            playerVector = Vector3.Transform(playerVector, playerRotationMatrix);

            playerVector = Vector3.Normalize(playerVector);

            return playerVector;
        }

        /// <summary>
        /// Applies a single ±2π correction, so inputs between -3π and 3π end up in [-π, π]. For
        /// example, 4 becomes about -2.28, while values beyond 3π stay outside the range.
        /// </summary>
        float wrapAngle(float dif)
        {
            if (dif < -MathHelper.Pi)
            {
                dif += MathHelper.TwoPi;
            }
            else if (dif > MathHelper.Pi)
            {
                dif -= MathHelper.TwoPi;
            }
            return dif;
        }

        /// <summary>
        /// Uses a strict comparison starting from index 0, so on a tie the earlier player keeps the
        /// win. Scores [5,7,7] return 1.
        /// </summary>
        int get_winner()
        {
            int winner = 0;
            for (int i = 0; i < num_of_players; i++)
            {
                if (winner != i)
                {
                    if (players[i].score > players[winner].score)
                    {
                        winner = i;
                    }
                }
            }
            return winner;
        }

        /// <summary>
        /// Returns a 1-based rank: one plus the number of players with a higher score, plus the
        /// tied players with a lower index. Scores [5,7,7] give player 1 rank 1 and player 2 rank
        /// 2, so every rank is distinct.
        /// </summary>
        int get_player_score_pos(int player_num)
        {
            int player_num_pos = 1;
            for (int i = 0; i < num_of_players; i++)
            {
                if (player_num != i)
                {
                    if (players[i].score > players[player_num].score)
                    {
                        player_num_pos += 1;
                    }
                    else if (players[i].score == players[player_num].score)
                    {
                        if (player_num > i)
                        {
                            player_num_pos += 1;
                        }
                    }
                }
            }
            return player_num_pos;
        }

        /// <summary>
        /// PlayerIndex.One casts to 0, so gamepad_num is compared as a zero-based pad number. Any
        /// exception from GamerServices falls back to "Player n" with a 1-based n, and signed_in
        /// set to false.
        /// </summary>
        string set_player_name(int gamepad_num, out bool signed_in)
        {
            try
            {
                foreach (SignedInGamer gamer in Gamer.SignedInGamers)
                {
                    if ((int)gamer.PlayerIndex == gamepad_num)
                    {
                        signed_in = true;
                        return gamer.Gamertag;
                    }
                }
            }
            catch
            {
                signed_in = false;
                return "Player " + (gamepad_num + 1);
            }
            signed_in = false;
            return "Player " + (gamepad_num + 1);
        }

        /// <summary>
        /// One player gets the full screen, and two get left and right halves with the half
        /// projection. Three get the left half plus two right quarters, and four get quadrants. Any
        /// other count leaves cams unchanged before centring.
        /// </summary>
        void cam_setup()
        {
            if (num_of_players == 1)
            {
                cams[0].cameraProjectionMatrix = camProjectionMatrix;
                cams[0].vport = defaultviewport;
            }
            else if (num_of_players == 2)
            {
                cams[0].cameraProjectionMatrix = camProjectionMatrix_half;
                cams[0].vport = leftviewport;
                cams[1].cameraProjectionMatrix = camProjectionMatrix_half;
                cams[1].vport = rightviewport;
            }
            else if (num_of_players == 3)
            {
                cams[0].cameraProjectionMatrix = camProjectionMatrix_half;
                cams[0].vport = leftviewport;
                cams[1].cameraProjectionMatrix = camProjectionMatrix;
                cams[1].vport = toprightviewport;
                cams[2].cameraProjectionMatrix = camProjectionMatrix;
                cams[2].vport = bottomrightviewport;
            }
            else if (num_of_players == 4)
            {
                for (int i = 0; i < num_of_players; i++)
                {
                    cams[i].cameraProjectionMatrix = camProjectionMatrix;
                }
                cams[0].vport = topleftviewport;
                cams[1].vport = toprightviewport;
                cams[2].vport = bottomleftviewport;
                cams[3].vport = bottomrightviewport;
            }
            // Runs after the viewports are assigned, once for each active camera.
            for (int i = 0; i < num_of_players; i++)
            {
                cams[i].set_center_screen();
            }
        }

        /// <summary>
        /// Centres the text horizontally in the viewport and puts its vertical middle at the y_axis
        /// fraction of the viewport height. For example, in a 1280×720 port at the origin, text 200
        /// wide and 40 tall with y_axis 0.5 is drawn at (540, 340). Like any SpriteBatch.DrawString
        /// call, it has to run between Begin and End.
        /// </summary>
        public void draw_center_text(string text, Viewport port, SpriteFont font, float y_axis, Color col)
        {
            spriteBatch.DrawString(font, text, new Vector2(port.X + port.Width / 2 - font.MeasureString(text).X / 2, port.Y + port.Height * y_axis - font.MeasureString(text).Y / 2), col);
        }
    }
}
