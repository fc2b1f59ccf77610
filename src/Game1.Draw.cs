/*
 * Renders one frame in two passes. First it draws the 3D world once per split-screen camera,
 * setting the device viewport to each player's camera before drawing game objects, monsters,
 * projectiles, pickups, camera-following background objects, other players, weapons and effects.
 * Then a single SpriteBatch pass over the full default viewport draws all 2D text and images. What
 * appears is steered by shared state: the info flags for menus and screens, the dev_mode switches,
 * the wave_manager, and the per-player arrays indexed in step with cams. The 2D pass draws debug
 * text, the in-game HUD and pause buttons, then at most one full-screen menu chosen by an else-if
 * chain, and finally restores the device states that SpriteBatch changes.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

namespace Papercraft_Monsters
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {

        /// <summary>
        /// Called once per frame by the XNA game loop, after Update. In this method itself the only
        /// game state written is the background objects' positions and each player's healthbar
        /// colour; everything else is only read, so the order of calls here decides what is drawn
        /// over what.
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {
            //Make the background black
            GraphicsDevice.Clear(Color.Black);
            // The blend state is set before any 3D drawing so translucent world textures blend
            // over what was drawn earlier; this is also the value captured and restored around the
            // SpriteBatch pass further down.
            GraphicsDevice.BlendState = BlendState.AlphaBlend;

            // The full world is drawn during play and while paused, since the pause menu does not
            // count as another menu. Any other menu skips this pass, except character selection
            // below, which still draws scenery behind each player's model.
            if (!any_menu_other_than_pause_menu_open())
            {
                #region Player viewports that need to be drawn
                // One pass per player: i indexes cams and players together, so both must hold at
                // least num_of_players entries. Each camera has its own viewport rectangle, and
                // every draw inside the loop lands only in that rectangle.
                for (int i = 0; i < num_of_players; i++)
                {
                    //Iterate through all the player's viewports. Draw world from the 
                    //perspective of each player in the game's camera.pos variable.
                    GraphicsDevice.Viewport = cams[i].vport;


                    //Draw the game objects/Background
                    for (int j = 0; j < max_game_objects; j++)
                    {
                        // Every slot up to max_game_objects is handed to drawGameObject with no
                        // active check here, so any skipping of unused slots has to happen inside
                        // that method.
                        drawGameObject(gameobjects[j], cams[i]);
                    }

                    //Draw the monsters
                    for (int j = 0; j < max_monsters; j++)
                    {
                        // Monsters, projectiles and pickups live in fixed-size pools; only slots
                        // flagged alive, fired or active are drawn, so clearing that flag is
                        // enough to remove an entry from every viewport at once.
                        if (monsters[j].alive == true)
                        {
                            drawNPC(monsters[j], cams[i]); 
                        }
                    }
                    //Draw the monsters projectiles
                    for (int j = 0; j < max_alien_projectiles; j++)
                    {
                        if (alien_projectiles[j].fired == true)
                        {
                            // Projectiles stay in their pool slot; fired is the only visibility
                            // test here, so the same pool is drawn once per viewport.
                            drawProjectile(alien_projectiles[j], cams[i]);
                        }
                    }

                    //Draw the pcikups
                    if (dev_mode.draw_pickups)
                    {
                        // Pickups are hidden by the dev_mode switch without touching their active
                        // flags, so turning it back on shows them again as they were.
                        for (int j = 0; j < max_pickups; j++)
                        {
                            if (pickups[j].active == true)
                            {
                                drawPickup(pickups[j], cams[i]);
                            }
                        }
                    }

                    //Draw the background objects

                    for (int j = 0; j < max_background_objects; j++)
                    {
                        // Background objects are pinned to the viewing camera rather than the
                        // world: for each viewport their position is overwritten, optionally
                        // shifted by this viewport's player offset, so the same objects follow
                        // every camera in turn. After the loop the stored position is the one for
                        // the last camera drawn.
                        if (BackgroundObjects[j].use_backgroundOffset == true)
                        {
                            BackgroundObjects[j].position = cams[i].pos + players[i].Background_offset;
                        }
                        else
                        {
                            // Without the offset flag the object sits exactly on the camera, e.g.
                            // a camera at (10, 2, -5) places it at (10, 2, -5).
                            BackgroundObjects[j].position = cams[i].pos;
                        }
                        drawGameObject(BackgroundObjects[j], cams[i]);
                    }
                
                    // i is the viewer and j any player, so with four players each viewport draws
                    // three bodies. Bodies are drawn here whether or not the player's alive flag
                    // is set.
                    for (int j = 0; j < num_of_players; j++)
                    {
                        //Dont draw the main player.
                        if (j != i)
                        {

                            drawPlayerModel(players[j], cams[i]);
                        }
                    }
                    

                    //Draw the current active player's weapons (you)
               
                    for (int j = 0; j < num_of_players; j++)
                    {
                        // Dead players get no weapon. For the living, the weapon is looked up by
                        // weapon_equipped, so that index must stay inside the player's weapons
                        // array.
                        if (players[j].alive == true)
                        {
                            // The viewer's own weapon uses the first-person view model, and only
                            // when the dev_mode switch allows it; every other living player's
                            // weapon uses the external model.
                            if (j == i)
                            {
                                if (dev_mode.draw_weapon)
                                {
                                    drawWeapon_view_mdl(players[j].weapons[players[j].weapon_equipped], cams[i]);
                                }
                            }
                            else
                            {
                                //Other guns or gun
                                drawWeapon_external_mdl(players[j].weapons[players[j].weapon_equipped], cams[i]);


                            }
                        }
                    }
                  

                    //Draw the monsters pink mist
                    for (int j = 0; j < max_monsters; j++)
                    {
                        // Death effects are keyed on just_died, a flag separate from alive, so a
                        // monster or player that is no longer alive keeps showing its burst until
                        // that flag is cleared.
                        if (monsters[j].just_died == true)
                        {
                            drawNPC_pinkmist(monsters[j], cams[i]);
                        }
                    }

                    //Draw the player pink mist
                    for (int j = 0; j < num_of_players; j++)
                    {
                        if (players[j].just_died == true)
                        {
                            draw_player_pinkmist(players[j], cams[i]);
                        }
                    }

                    //Draw the particles
                    for (int j = 0; j < max_blasts; j++)
                    {
                        // Blasts are another pool, gated by exploding. Coming after the models and
                        // death effects in the loop, they are drawn later than those in this
                        // viewport.
                        if (blasts[j].exploding == true)
                        {
                            drawBlast(blasts[j], cams[i]);

                        }
                    }

                    //Player death bomb effect
                    for (int j = 0; j < num_of_players; j++)
                    {
                        // Bomb effects come last in the world pass and are checked for every
                        // player, so each viewport shows every player's exploding bomb, not only
                        // its own.
                        if (players[j].bomb_exploding == true)
                        {
                            draw_player_bomb_effect(players[j], cams[i]);
                        }
                    }
                }
                #endregion
            }
            else if (info.character_selection_open)
            {
                // Character selection draws a reduced world per viewport: the player's menu model
                // once that player has activated, then the scenery. No monsters, weapons, pickups
                // or effects are drawn in this branch.
                for (int i = 0; i < num_of_players; i++)
                {

                    //Iterate through all the player's viewports. Draw world from the 
                    //perspective of each player in the game's camera.pos variable.
                    GraphicsDevice.Viewport = cams[i].vport;


                    
                    if (players[i].activated)
                    {
                        // Here the menu model is drawn before the game and background objects, the
                        // reverse of the play pass, where models come after the scenery.
                        draw_player_menu_model(players[i], cams[i]);
                    }

                    for (int j = 0; j < max_game_objects; j++)
                    {
                        drawGameObject(gameobjects[j], cams[i]);
                    }

                    for (int j = 0; j < max_background_objects; j++)
                    {
                        if (BackgroundObjects[j].use_backgroundOffset == true)
                        {
                            // Same camera-following placement as the play pass, so this branch
                            // also leaves the stored positions at the last camera's values.
                            BackgroundObjects[j].position = cams[i].pos + players[i].Background_offset;
                        }
                        else
                        {
                            BackgroundObjects[j].position = cams[i].pos;
                        }
                        drawGameObject(BackgroundObjects[j], cams[i]);
                    }
                }

            }

            #region Global HUD Elements
            // Back to the full-screen viewport before the 2D pass; the HUD rectangles below are
            // built from each camera's vport coordinates, which already sit in this full-screen
            // space.
            GraphicsDevice.Viewport = defaultviewport;

            //Regardless of whether or not it is a per player or global text, it always has to be drawn outside of the 
            //split screen viewports because it only has one projection matrix
            BlendState previous = GraphicsDevice.BlendState;
            DepthStencilState previousDepthState = GraphicsDevice.DepthStencilState;
            RasterizerState previousRaster = GraphicsDevice.RasterizerState;

            // Deferred mode queues every Draw and DrawString below and submits them in call order
            // at End, so later calls paint over earlier ones. With depth testing off, the 2D layer
            // is never hidden by the world geometry.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.LinearClamp, DepthStencilState.None, RasterizerState.CullCounterClockwise);

            // Developer overlay: one line every 20 pixels starting at y = 10, each reading live
            // state. Rows behind a false flag are skipped and leave a gap, so every other line
            // keeps a fixed position.
            if (dev_mode.display_enabled)
            {

                // TotalGameTime is the time since the game started, printed with TimeSpan's
                // default text form.
                spriteBatch.DrawString(sFont1, "Time elapsed" + gameTime.TotalGameTime, new Vector2(25, 10), Color.Brown);
                spriteBatch.DrawString(sFont1, "Time per frame: " + time.elapsed_since_last_update, new Vector2(25, 30), Color.Brown);
                spriteBatch.DrawString(sFont1, "Time elapsed modifier " + time.elapsed_time_modifier, new Vector2(25, 50), Color.Brown);
                // The position and the other per-player debug values come from players[0] only,
                // even in split screen.
                spriteBatch.DrawString(sFont1, "You are here: " + players[0].position, new Vector2(25, 70), Color.Brown);
                if (testRayHit == true)
                {
                    spriteBatch.DrawString(sFont1, "TestRayHit", new Vector2(25, 90), Color.Brown);
                }
                if (bullet_hit == true)
                {
                    spriteBatch.DrawString(sFont1, "BULLET_HIT!", new Vector2(25, 110), Color.Brown);
                }
                spriteBatch.DrawString(sFont1, "Distance_from_hit: " + players[0].distance_from_last_hit_target, new Vector2(25, 130), Color.Brown);
                spriteBatch.DrawString(sFont1, "Distance_from_orign: " + geometryHelper.get_distance(players[0].position, Vector3.Zero), new Vector2(25, 150), Color.Brown);
                spriteBatch.DrawString(sFont1, "Wave: " + wave_manager.current_wave, new Vector2(25, 170), Color.Brown);
                spriteBatch.DrawString(sFont1, "living monsters " + count_living_monsters(), new Vector2(25, 190), Color.Brown);
                // waves is indexed by current_wave, so while the overlay is on, current_wave has
                // to be a valid index into that array.
                spriteBatch.DrawString(sFont1, "Mini Wave" + wave_manager.waves[wave_manager.current_wave].current_mini_wave, new Vector2(25, 210), Color.Brown);
                if (info.main_menu.open)
                {
                    spriteBatch.DrawString(sFont1, "main menu open", new Vector2(25, 230), Color.Brown);
                }

                if (info.character_selection_open)
                {
                    spriteBatch.DrawString(sFont1, "charcter selection open " + num_of_players, new Vector2(25, 250), Color.Brown);
                }

                if (info.game_paused)
                {
                    spriteBatch.DrawString(sFont1, "game paused", new Vector2(25, 270), Color.Brown);
                }
                if (info.game_over)
                {
                    spriteBatch.DrawString(sFont1, "Game_over", new Vector2(25, 290), Color.Brown);
                }
                spriteBatch.DrawString(sFont1, "player_rot: " + players[0].rot, new Vector2(25, 310), Color.Brown);
                spriteBatch.DrawString(sFont1, " Kill_limit: " + info.kill_limit, new Vector2(25, 330), Color.Brown);
                
                #region StorageStuff
                // Any exception from reading the storage device is caught and ignored, so the rest
                // of the overlay and the frame still draw and the free-space line is just absent.
                try
                {
                    if (info.S_device.IsConnected)
                    {
                        spriteBatch.DrawString(sFont1, " SD Space: " + info.S_device.FreeSpace, new Vector2(25, 350), Color.Brown);
                    }
                }
                catch
                {
                }
                #endregion
                // Row 390 is skipped here because the frame-rate line below uses it, whether or
                // not the full overlay is on.
                spriteBatch.DrawString(sFont1, "monster 0, Distance from target: " + monsters[0].distance_from_target, new Vector2(25, 370), Color.Brown);
                spriteBatch.DrawString(sFont1, "sfx volume: " + info.effects_volume, new Vector2(25, 410), Color.Brown);
                spriteBatch.DrawString(sFont1, "music volume: " + info.music_volume, new Vector2(25, 430), Color.Brown);

                // Save failure takes precedence: if both flags are set, only the save message
                // appears.
                if (info.unlocks_save_failed)
                {
                    spriteBatch.DrawString(sFont1, "Unlocks Save failed", new Vector2(25, 450), Color.Brown);
                }
                else if (info.unlocks_load_failed)
                {
                    spriteBatch.DrawString(sFont1, "Unlocks Load failed", new Vector2(25, 470), Color.Brown);
                }
            }

            // Works independently of the full overlay. IsRunningSlowly is set by XNA's fixed-step
            // loop when Update cannot keep up with the target elapsed time.
            if (dev_mode.just_display_frame_rate)
            {
                if (gameTime.IsRunningSlowly)
                {
                    spriteBatch.DrawString(sFont1, "Low Frame Rate", new Vector2(25, 390), Color.Brown);
                }
                else
                {
                    spriteBatch.DrawString(sFont1, "Correct Frame Rate", new Vector2(25, 390), Color.Brown);
                }
            }


            // The kill-limit picker covers the whole screen with the menu background and centres
            // the current limit, e.g. a limit of 25 reads "Kill Limit: << 25 >>". The string is
            // built twice, once to draw and once for center_text to measure.
            if (info.kill_limit_selection_open)
            {
                spriteBatch.Draw(Menu_background, new Rectangle(defaultviewport.X, defaultviewport.Y, defaultviewport.Width, defaultviewport.Height),
                    Color.White);

                spriteBatch.DrawString(sFontBig, "Kill Limit: << " + info.kill_limit + " >>", text_align.center_text(sFontBig, new Rectangle(defaultviewport.X, defaultviewport.Y, defaultviewport.Width, defaultviewport.Height), "Kill Limit: << " + info.kill_limit + " >>"),
                    Color.White);

            }
            // In-game HUD, shown only when no menu but the pause menu is open. Each piece is
            // placed from its player's camera viewport, so it lands inside that player's
            // split-screen area.
            if (any_menu_other_than_pause_menu_open() == false)
            {
                if (dev_mode.draw_hud)
                {
                    //Draw health indicators for all hurt players
                    for (int i = 0; i < num_of_players; i++)
                    {
                        // A hurt player's whole viewport gets a red wash at alpha 70 of 255, about
                        // a quarter opacity, over the world.
                        if (players[i].hurt == true)
                        {
                            spriteBatch.Draw(haze, new Rectangle(cams[i].vport.X, cams[i].vport.Y,
                          cams[i].vport.Width, cams[i].vport.Height), new Color(255, 0, 0, 70));
                        }
                    }

                    //Draw Crosshairs
                    for (int i = 0; i < num_of_players; i++)
                    {
                        if (players[i].alive == true)
                        {
                            // The 16 by 16 crosshair is centred by moving its corner 8 pixels up
                            // and left of center_screen; a centre at (640, 360) puts the corner at
                            // (632, 352).
                            spriteBatch.Draw(Crosshair, new Rectangle((int)cams[i].center_screen.X - 8,
                                (int)cams[i].center_screen.Y - 8, 16, 16), Color.AliceBlue);

                            // The spree count is centred by subtracting half its measured width
                            // and sits 40 pixels above the crosshair's centre; a spree of 0 draws
                            // nothing.
                            if (players[i].spree_score > 0)
                            {
                                spriteBatch.DrawString(sFont1, " " + players[i].spree_score + " ",
                                    new Vector2(cams[i].center_screen.X - sFont1.MeasureString(" " + players[i].spree_score + " ").X / 2, cams[i].center_screen.Y - 40),
                                       Color.White);
                            }

                            // The unlock notice comes from a single global flag but is drawn in
                            // every living player's viewport.
                            if (info.display_new_char_unlocked_msg == true)
                            {
                                spriteBatch.DrawString(sFont1, "New Character Unlocked!!!", text_align.center_text_top
                                    (sFont1, new Rectangle(cams[i].vport.X, cams[i].vport.Y, cams[i].vport.Width, cams[i].vport.Height),
                                    150, 0, 0, "New Character Unlocked!!!"), Color.White);
                            }

                        }
                    }

                    //Weapon Selection D-pad

                    for (int i = 0; i < num_of_players; i++)
                    {
                        // The weapon wheel shows while display_inventory_time_remaining is above
                        // zero, with the d-pad picture centred in the viewport and the weapon
                        // icons placed around it by their own offsets.
                        if (players[i].display_inventory_time_remaining > 0)
                        {
                            spriteBatch.Draw(dpad_cross.tex, dpad_cross.get_centered_absolute_offset_pic_box(cams[i].vport), Color.White);

                            // The hard-coded 4 slots mean weapon_graphics and each player's
                            // weapons need at least four entries. The slot about to be selected is
                            // tinted orange at 0.7 alpha, other owned weapons grey at 0.5, and
                            // weapons the player lacks are not drawn.
                            for (int j = 0; j < 4; j++)
                            {
                                if (players[i].next_selected_weapon == j)
                                {
                                    spriteBatch.Draw(weapon_graphics[j].tex, weapon_graphics[j].get_centered_absolute_offset_pic_box(cams[i].vport),
                                        new Color(1.0f,0.5f,0f, 0.7f));
                                }
                                else if (players[i].weapons[j].player_has_weapon == true)
                                {
                                    spriteBatch.Draw(weapon_graphics[j].tex, weapon_graphics[j].get_centered_absolute_offset_pic_box(cams[i].vport),
                                        new Color(0.5f, 0.5f, 0.5f, 0.5f));
                                }
                                
                            }
                        }
                    }


                    //Player(s) out of battlezone message
                    if (!info.game_paused)
                    {
                        // One centre message per viewport, chosen by priority: the out-of-zone
                        // warning, then the bomb prompt, then the wave hint. None of them appear
                        // while the game is paused.
                        for (int i = 0; i < num_of_players; i++)
                        {
                            if (players[i].out_battle_zone == true)
                            {
                                // Only the X from center_text is used; Y is pinned to
                                // center_screen, so the warning sits at mid-viewport and the
                                // countdown 40 pixels below it.
                                spriteBatch.DrawString(sFontBig, "Go Back In To The Light!",
                                    new Vector2(text_align.center_text(sFontBig, new Rectangle(cams[i].vport.X, cams[i].vport.Y, cams[i].vport.Width, cams[i].vport.Height), "Go Back In To The Light!").X,
                                        cams[i].center_screen.Y), Color.White);

                                // The cast applies before the division, so out_of_battle_time is
                                // truncated to an int and then integer-divided by 60: 185.7
                                // becomes 185 and shows 3.
                                spriteBatch.DrawString(sFontBig, "" + (int)players[i].out_of_battle_time / 60,
                                    new Vector2(text_align.center_text(sFontBig, new Rectangle(cams[i].vport.X, cams[i].vport.Y, cams[i].vport.Width, cams[i].vport.Height), "" + (int)players[i].out_of_battle_time / 60).X,
                                        cams[i].center_screen.Y + 40), Color.White);
                            }
                            else if (players[i].display_nearby_enemies_msg == true)
                            {
                                spriteBatch.DrawString(sFontBig, "Press 'B' To Use Bomb!",
                                    new Vector2(text_align.center_text(sFontBig, new Rectangle(cams[i].vport.X, cams[i].vport.Y, cams[i].vport.Width, cams[i].vport.Height), "Press 'B' To Use Bomb!").X,
                                        cams[i].center_screen.Y), Color.White);
                            }
                            else if (wave_manager.waves[wave_manager.current_wave].current_mini_wave == 0 && wave_manager.waves[wave_manager.current_wave].draw_hint == true)
                            {
                                // Hints show only during mini wave 0 of a wave with draw_hint set.
                                // Line two sits 30 pixels below line one, and each line is centred
                                // on its own measured width in hintFont.
                                spriteBatch.DrawString(hintFont, wave_manager.waves[wave_manager.current_wave].hint_text_line_one,
                                        new Vector2(text_align.center_text(hintFont, new Rectangle(cams[i].vport.X, cams[i].vport.Y, cams[i].vport.Width, cams[i].vport.Height), wave_manager.waves[wave_manager.current_wave].hint_text_line_one).X,
                                            cams[i].center_screen.Y), Color.White);

                                spriteBatch.DrawString(hintFont, wave_manager.waves[wave_manager.current_wave].hint_text_line_two,
                                    new Vector2(text_align.center_text(hintFont, new Rectangle(cams[i].vport.X, cams[i].vport.Y, cams[i].vport.Width, cams[i].vport.Height), wave_manager.waves[wave_manager.current_wave].hint_text_line_two).X,
                                        cams[i].center_screen.Y + 30), Color.White);
                            }

                        }
                    }

                    // The wave-complete picture is one global flag but is drawn in every player's
                    // viewport, sized by get_picture_box from that viewport.
                    if (wave_manager.display_wave_complete_text == true)
                    {
                        for (int i = 0; i < num_of_players; i++)
                        {
                            spriteBatch.Draw(wave_complete_pic.tex, wave_complete_pic.get_picture_box(cams[i].vport), Color.Yellow);
                        }
                    }

                    //Health Bars
                    for (int i = 0; i < num_of_players; i++)
                    {

                        // Colour by thresholds: above injured_health is healthy, above
                        // near_death_health is injured, anything else is near-death. With
                        // thresholds 100 and 40, both tests are strict, so health 100 is already
                        // injured and 40 is near-death. The result is stored on the player.
                        if (players[i].health > players[i].injured_health)
                        {
                            players[i].healthbar_col = players[i].healthy_color;
                        }
                        else if (players[i].health > players[i].near_death_health)
                        {
                            players[i].healthbar_col = players[i].injured_color;
                        }
                        else
                        {
                            players[i].healthbar_col = players[i].near_death_color;
                        }

                        // A factor of .33 places the bar a third of the viewport height from its
                        // centre; for a 360-pixel viewport that is (int)118.8 = 118 pixels.
                        float healthbar_pos_def = .33f;

                        // Players 0 and 1 get the bar below the centre with the ammo text under
                        // it; players 2 and 3 get both above the centre, mirrored. An index above
                        // 3 draws no bar.
                        if (i == 0 || i == 1)
                        {
                            // A grey track at full width is drawn first and the coloured bar at
                            // current width over it, both at half scale and from the same left
                            // edge. max_health 200 gives a 100-pixel track starting 50 pixels left
                            // of centre, and health 150 fills 75 of it.
                            spriteBatch.Draw(healthbar, new Rectangle((int)cams[i].center_screen.X - (players[i].max_health / 2) / 2, (int)cams[i].center_screen.Y + (int)(cams[i].vport.Height * healthbar_pos_def),
                                players[i].max_health / 2, players[i].healthbar_thickness), Color.Gray);

                            spriteBatch.Draw(healthbar, new Rectangle((int)cams[i].center_screen.X - (players[i].max_health / 2) / 2, (int)cams[i].center_screen.Y + (int)(cams[i].vport.Height * healthbar_pos_def),
                                players[i].health / 2, players[i].healthbar_thickness), players[i].healthbar_col);

                            #region Clip and Ammo count
                            // Ammo reads "out of clip : in clip", e.g. "60 : 12", centred by half
                            // its measured width and placed 2 pixels below the bottom edge of the
                            // bar.
                            spriteBatch.DrawString(sFont1, "" + players[i].weapons[players[i].weapon_equipped].ammo_out_of_clip + " : " + players[i].weapons[players[i].weapon_equipped].ammo_in_clip,
                                 new Vector2(cams[i].center_screen.X - sFont1.MeasureString("" + players[i].weapons[players[i].weapon_equipped].ammo_out_of_clip + " : " + players[i].weapons[players[i].weapon_equipped].ammo_in_clip).X / 2, cams[i].center_screen.Y + cams[i].vport.Height * healthbar_pos_def + players[i].healthbar_thickness + 2),
                                    Color.Red);
                            #endregion
                        }
                        else if (i == 2 || i == 3)
                        {
                            // The bar's top is raised by its own thickness, so its bottom edge
                            // sits the same distance above the centre as the lower players' bars
                            // sit below it.
                            spriteBatch.Draw(healthbar, new Rectangle((int)cams[i].center_screen.X - (players[i].max_health / 2) / 2,
                                (int)cams[i].center_screen.Y - (int)(cams[i].vport.Height * healthbar_pos_def) - players[i].healthbar_thickness, players[i].max_health / 2, players[i].healthbar_thickness), Color.Gray);

                            spriteBatch.Draw(healthbar, new Rectangle((int)cams[i].center_screen.X - (players[i].max_health / 2) / 2,
                                (int)cams[i].center_screen.Y - (int)(cams[i].vport.Height * healthbar_pos_def) - players[i].healthbar_thickness, players[i].health / 2, players[i].healthbar_thickness), players[i].healthbar_col);

                            #region Clip and Ammo count
                            // The text's top is raised by a full line spacing, 2 pixels and the
                            // bar thickness beyond the offset, so the text ends just above the
                            // bar.
                            spriteBatch.DrawString(sFont1, "" + players[i].weapons[players[i].weapon_equipped].ammo_out_of_clip + " : " + players[i].weapons[players[i].weapon_equipped].ammo_in_clip,
                                 new Vector2(cams[i].center_screen.X - sFont1.MeasureString("" + players[i].weapons[players[i].weapon_equipped].ammo_out_of_clip + " : " + players[i].weapons[players[i].weapon_equipped].ammo_in_clip).X / 2, cams[i].center_screen.Y - (cams[i].vport.Height * healthbar_pos_def + sFont1.LineSpacing + 2 + players[i].healthbar_thickness)),
                                    Color.Red);
                            #endregion
                        }
                    }
                }

                // Death overlays: a dead player's viewport is covered with the healthbar texture
                // tinted black, then labelled according to the game mode.
                if (any_menu_other_than_pause_menu_open() == false)
                {

                    //Character/Human labels
                    for (int i = 0; i < num_of_players; i++)
                    {
                        if (players[i].alive == false)
                        {
                            spriteBatch.Draw(healthbar, new Rectangle(cams[i].vport.X, cams[i].vport.Y, cams[i].vport.Width, cams[i].vport.Height),
                                Color.Black);

                            // Outside deathmatch there is no respawn countdown here; the viewport
                            // only shows a centred message.
                            if (info.deathmatch == false)
                            {
                                spriteBatch.DrawString(sFont1, "You're Dead",
                                    text_align.center_text(sFont1, new Rectangle(cams[i].vport.X, cams[i].vport.Y, cams[i].vport.Width, cams[i].vport.Height),
                                    "You're Dead"),
                                    Color.White);

 
                            }
                            else
                            {
                                // In deathmatch the two cases are exclusive: mid-round deaths show
                                // a wait notice once dm_round is not 0, and between rounds a
                                // countdown appears 20 pixels below center_screen. Neither text is
                                // centred by its width.
                                if ((info.in_between_rounds == false) && (info.dm_round != 0))
                                {
                                    spriteBatch.DrawString(sFont1, "You Died", cams[i].center_screen, Color.White);
                                    spriteBatch.DrawString(sFont1, "Waiting for next round.", new Vector2(cams[i].center_screen.X, cams[i].center_screen.Y + 20), Color.White);
                                }

                                if (info.in_between_rounds == true)
                                {
                                    // Same truncate-then-divide as the out-of-zone timer: 299.5
                                    // becomes 299 and shows 4.
                                    spriteBatch.DrawString(sFont1, "Round Starts in: " + (int)info.time_until_next_round / 60,
                                        new Vector2(cams[i].center_screen.X, cams[i].center_screen.Y + 20), Color.White);
                                }
                            }
                            
                        }
                    }
                }


                //Draw Player HUds (these show up on the pause screen as well)
                #region Player HUDs
                if (dev_mode.draw_hud)
                {
                    // Corner HUD blocks use the full screen's title-safe area: player 0 top-left,
                    // 1 top-right, 2 bottom-right while exactly three play and bottom-left
                    // otherwise, and 3 bottom-right. Each block has four rows (name, score, wave
                    // or round, bombs), picked by the argument that steps from 0 to 3.
                    for (int i = 0; i < num_of_players; i++)
                    {
                        if (i == 0)
                        {
                            //LOCATE PLAYER 1 HUD IN TOP LEFT OF SCREEN



                            spriteBatch.DrawString(sFont1, players[i].name,
                                    text_align.align_top_left(sFont1, defaultviewport.TitleSafeArea, 4, 4, 0, 0), Color.White);

                            // Left alignment needs no text; the right-aligned calls below pass the
                            // same string again so its width can be measured.
                            spriteBatch.DrawString(sFont1, "Score: " + players[i].score,
                                text_align.align_top_left(sFont1, defaultviewport.TitleSafeArea, 4, 4, 0, 1),
                                     Color.White);
                            // Co-op shows the displayed wave and deathmatch the round number, both
                            // in the third row.
                            if (info.deathmatch == false)
                            {
                                spriteBatch.DrawString(sFont1, "Wave: " + wave_manager.current_displayed_wave,
                                    text_align.align_top_left(sFont1, defaultviewport.TitleSafeArea, 4, 4, 0, 2),
                                        Color.White);
                            }
                            else
                            {
                                spriteBatch.DrawString(sFont1, "Round: " + info.dm_round,
                                    text_align.align_top_left(sFont1, defaultviewport.TitleSafeArea, 4, 4, 0, 2),
                                        Color.White);
                            }
                            spriteBatch.DrawString(sFont1, "Bombs: " + players[i].num_of_bombs,
                                text_align.align_top_left(sFont1, defaultviewport.TitleSafeArea, 4, 4, 0, 3),
                                    Color.White);
                        }
                        else if (i == 1)
                        {
                            //LOCATE PLAYER 2 HUD IN TOP RIGHT OF SCREEN

                            spriteBatch.DrawString(sFont1, players[i].name,
                                    text_align.align_top_right(sFont1, defaultviewport.TitleSafeArea, 4, 4, 0, 0, players[i].name), Color.White);

                            spriteBatch.DrawString(sFont1, "Score: " + players[i].score,
                            text_align.align_top_right(sFont1, defaultviewport.TitleSafeArea, 4, 4, 0, 1, "Score: " + players[i].score),
                                 Color.White);

                            if (info.deathmatch == false)
                            {
                                spriteBatch.DrawString(sFont1, "Wave: " + wave_manager.current_displayed_wave,
                                    text_align.align_top_right(sFont1, defaultviewport.TitleSafeArea, 4, 4, 0, 2, "Wave: " + wave_manager.current_displayed_wave),
                                        Color.White);
                            }
                            else
                            {
                                spriteBatch.DrawString(sFont1, "Round: " + info.dm_round,
                                    text_align.align_top_right(sFont1, defaultviewport.TitleSafeArea, 4, 4, 0, 2, "Round: " + info.dm_round),
                                        Color.White);
                            }
                            spriteBatch.DrawString(sFont1, "Bombs: " + players[i].num_of_bombs,
                                text_align.align_top_right(sFont1, defaultviewport.TitleSafeArea, 4, 4, 0, 3, "Bombs: " + players[i].num_of_bombs),
                                    Color.White);

                        }
                        else if (i == 2)
                        {
                            //LOCATE PLAYER 3 HUDS IN BOTTOM LEFT OF SCREEN
                            if (num_of_players == 3)
                            {
                                //Third player is located in bottom right until 4th player joins
                                spriteBatch.DrawString(sFont1, players[i].name,
                                        text_align.align_bottom_right(sFont1, defaultviewport.TitleSafeArea, 4, 4, 0, 0, 4, players[i].name),
                                            Color.White);

                                // These calls match player 3's block exactly, so with four players
                                // both would draw on the same spot; the else branch moves player 2
                                // to bottom-left in that case.
                                spriteBatch.DrawString(sFont1, "Score: " + players[i].score,
                                text_align.align_bottom_right(sFont1, defaultviewport.TitleSafeArea, 4, 4, 0, 1, 4, "Score: " + players[i].score),
                                     Color.White);

                                if (info.deathmatch == false)
                                {
                                    spriteBatch.DrawString(sFont1, "Wave: " + wave_manager.current_displayed_wave,
                                        text_align.align_bottom_right(sFont1, defaultviewport.TitleSafeArea, 4, 4, 0, 2, 4, "Wave: " + wave_manager.current_displayed_wave),
                                            Color.White);
                                }
                                else
                                {
                                    spriteBatch.DrawString(sFont1, "Round: " + info.dm_round,
                                        text_align.align_bottom_right(sFont1, defaultviewport.TitleSafeArea, 4, 4, 0, 2, 4, "Round: " + info.dm_round),
                                            Color.White);
                                }
                                spriteBatch.DrawString(sFont1, "Bombs: " + players[i].num_of_bombs,
                                    text_align.align_bottom_right(sFont1, defaultviewport.TitleSafeArea, 4, 4, 0, 3, 4, "Bombs: " + players[i].num_of_bombs),
                                        Color.White);


                            }
                            else
                            {
                                // The bottom-left calls take no text, as only right-aligned
                                // placement needs the string's width.
                                spriteBatch.DrawString(sFont1, players[i].name,
                                    text_align.align_bottom_left(sFont1, defaultviewport.TitleSafeArea, 4, 4, 0, 0, 4),
                                        Color.White);

                                spriteBatch.DrawString(sFont1, "Score: " + players[i].score,
                                text_align.align_bottom_left(sFont1, defaultviewport.TitleSafeArea, 4, 4, 0, 1, 4),
                                     Color.White);

                                if (info.deathmatch == false)
                                {
                                    spriteBatch.DrawString(sFont1, "Wave: " + wave_manager.current_displayed_wave,
                                        text_align.align_bottom_left(sFont1, defaultviewport.TitleSafeArea, 4, 4, 0, 2, 4),
                                            Color.White);
                                }
                                else
                                {
                                    spriteBatch.DrawString(sFont1, "Round: " + info.dm_round,
                                        text_align.align_bottom_left(sFont1, defaultviewport.TitleSafeArea, 4, 4, 0, 2, 4),
                                            Color.White);
                                }
                                spriteBatch.DrawString(sFont1, "Bombs: " + players[i].num_of_bombs,
                                    text_align.align_bottom_left(sFont1, defaultviewport.TitleSafeArea, 4, 4, 0, 3, 4),
                                        Color.White);
                            }


                        }
                        else if (i == 3)
                        {
                            //LOCATE PLAYER 4 HUD IN BOTTOM RIGHT OF SCREEN
                            spriteBatch.DrawString(sFont1, players[i].name,
                                    text_align.align_bottom_right(sFont1, defaultviewport.TitleSafeArea, 4, 4, 0, 0, 4, players[i].name),
                                        Color.White);

                            spriteBatch.DrawString(sFont1, "Score: " + players[i].score,
                            text_align.align_bottom_right(sFont1, defaultviewport.TitleSafeArea, 4, 4, 0, 1, 4, "Score: " + players[i].score),
                                 Color.White);

                            if (info.deathmatch == false)
                            {
                                spriteBatch.DrawString(sFont1, "Wave: " + wave_manager.current_displayed_wave,
                                    text_align.align_bottom_right(sFont1, defaultviewport.TitleSafeArea, 4, 4, 0, 2, 4, "Wave: " + wave_manager.current_displayed_wave),
                                        Color.White);
                            }
                            else
                            {
                                spriteBatch.DrawString(sFont1, "Round: " + info.dm_round,
                                    text_align.align_bottom_right(sFont1, defaultviewport.TitleSafeArea, 4, 4, 0, 2, 4, "Round: " + info.dm_round),
                                        Color.White);
                            }
                            spriteBatch.DrawString(sFont1, "Bombs: " + players[i].num_of_bombs,
                                text_align.align_bottom_right(sFont1, defaultviewport.TitleSafeArea, 4, 4, 0, 3, 4, "Bombs: " + players[i].num_of_bombs),
                                    Color.White);
                        }

                        // The debug pad number is placed 80 pixels below the top of each camera's
                        // own title-safe area, not the full screen's.
                        if (dev_mode.display_enabled)
                        {
                            spriteBatch.DrawString(sFont1, "Pad number: " + info.get_players_gamepad_number(i),
                               new Vector2(cams[i].vport.TitleSafeArea.X, cams[i].vport.TitleSafeArea.Y + 80), Color.White);

                        }
                        
                    }
                }

                #endregion
            }

            //Draw pause menu (with buttons)
            if (info.game_paused)
            {

                // Pause drawing is per player: each viewport shows "Game Paused" 50 pixels left of
                // its centre until that player's own pause menu opens, and then that menu's
                // buttons instead.
                if (dev_mode.draw_pause_menu)
                {
                    for (int i = 0; i < num_of_players; i++)
                    {
                        if (players[i].Pause_menu.open == false)
                        {
                            spriteBatch.DrawString(sFont1, "Game Paused", new Vector2(cams[i].center_screen.X - 50, cams[i].center_screen.Y), Color.White);
                        }

                        //Draw pause screen buttons

                        if (players[i].pause_menu_system_open == true)
                        {
                            if (players[i].Pause_menu.open == true)
                            {
                                // Button sprites are looked up by index in menu_sprites. The
                                // selected item uses the get_picture_box overload with true and
                                // the others the default box, each tinted with its item colour.
                                for (int j = 0; j < players[i].Pause_menu.num_of_items; j++)
                                {
                                    if (j == players[i].Pause_menu.selected)
                                    {
                                        spriteBatch.Draw(menu_sprites[players[i].Pause_menu.item[j].sprite], players[i].Pause_menu.item[j].get_picture_box(cams[i].vport, true),
                                            players[i].Pause_menu.item[j].col);
                                    }
                                    else
                                    {
                                        spriteBatch.Draw(menu_sprites[players[i].Pause_menu.item[j].sprite], players[i].Pause_menu.item[j].get_picture_box(cams[i].vport),
                                            players[i].Pause_menu.item[j].col);
                                    }
                                }
                            }
                        }
                    }
                }
            }




            #endregion
            #region Main Menu
            // At most one full-screen screen is drawn, checked in this order: main menu, credits,
            // start screen, controls, player count, options, character selection, game over,
            // scoreboard and the two halls of fame. If several flags are set, the earliest wins;
            // coming after the HUD in the batch, these screens cover it.
            if (info.main_menu.open)
            {

                // The main menu, start screen and player-count menu are sized from cams[0].vport
                // rather than from defaultviewport.
                spriteBatch.Draw(Menu_background, new Rectangle(cams[0].vport.X, cams[0].vport.Y, cams[0].vport.Width, cams[0].vport.Height),
                                    Color.White);

                spriteBatch.Draw(main_title.tex, main_title.get_picture_box(cams[0].vport), Color.Yellow);

                // Same selection rule as the pause buttons: only the index equal to selected gets
                // the get_picture_box(…, true) variant.
                for (int j = 0; j < info.main_menu.num_of_items; j++)
                {
                    if (j == info.main_menu.selected)
                    {
                        spriteBatch.Draw(menu_sprites[info.main_menu.item[j].sprite], info.main_menu.item[j].get_picture_box(cams[0].vport, true),
                            info.main_menu.item[j].col);
                    }
                    else
                    {
                        spriteBatch.Draw(menu_sprites[info.main_menu.item[j].sprite], info.main_menu.item[j].get_picture_box(cams[0].vport),
                            info.main_menu.item[j].col);
                    }
                }
            }
            else if (info.credits_open == true)
            {
                for (int i = 0; i < credits.get_max_lines(); i++)
                {
                    spriteBatch.DrawString(sFont2, credits.lines[i], new Vector2(text_align.center_text(sFont2, defaultviewport.TitleSafeArea, credits.lines[i]).X,
                        credits.gap_between_lines * i - credits.scroll_amount), Color.White);
                }
            }
            else if (info.start_screen_open == true)
            {

                spriteBatch.Draw(Menu_background, new Rectangle(cams[0].vport.X, cams[0].vport.Y, cams[0].vport.Width, cams[0].vport.Height),
                                      Color.White);

                spriteBatch.Draw(main_title.tex, main_title.get_picture_box(cams[0].vport), Color.Yellow);

                // Normally a pulsing press-start image is shown; when no storage was selected,
                // three message lines replace it.
                if (info.display_storage_not_selected_message == false)
                {
                    spriteBatch.Draw(press_start.tex, press_start.get_absolute_pulsing_pic_box(defaultviewport), Color.Yellow);
                }
                else
                {
                    //Error: Storage Not Selected.

                    spriteBatch.DrawString(sFont1, info.storage_not_selected_message_part_one, new Vector2((defaultviewport.Width / 2) - (sFont1.MeasureString(info.storage_not_selected_message_part_one).X / 2),
                        defaultviewport.Height / 2), Color.Yellow);

                    // Lines are stacked by the measured text height plus 5 pixels: for a 720-high
                    // screen and 20-pixel text they land at y = 360, 385 and 410, each centred by
                    // half its own width.
                    spriteBatch.DrawString(sFont1, info.storage_not_selected_message_part_two, new Vector2((defaultviewport.Width / 2) - (sFont1.MeasureString(info.storage_not_selected_message_part_two).X / 2),
                        (defaultviewport.Height / 2) + (sFont1.MeasureString(info.storage_not_selected_message_part_two).Y + 5)), Color.Yellow);

                    spriteBatch.DrawString(sFont1, info.storage_not_selected_message_part_three, new Vector2((defaultviewport.Width / 2) - (sFont1.MeasureString(info.storage_not_selected_message_part_three).X / 2),
                        (defaultviewport.Height / 2) + ((sFont1.MeasureString(info.storage_not_selected_message_part_three).Y + 5) * 2)), Color.Yellow);
                }
            }
            else if (info.controls_screen)
            {
                
                // This wipes whatever was drawn to the device earlier this frame, such as the
                // world pass. In Deferred mode the sprites queued in this batch are not drawn
                // until End, so the controller image lands on the white background.
                GraphicsDevice.Clear(Color.White);
                spriteBatch.Draw(controller_image.tex, controller_image.get_picture_box(defaultviewport), Color.White);            
            }
            else if (info.player_numbers_menu.open)
            {

                // The player-count menu reuses the main menu's background, title and selected-item
                // rule with its own item list.
                spriteBatch.Draw(Menu_background, new Rectangle(cams[0].vport.X, cams[0].vport.Y, cams[0].vport.Width, cams[0].vport.Height),
                                     Color.White);

                spriteBatch.Draw(main_title.tex, main_title.get_picture_box(cams[0].vport), Color.Yellow);

                for (int i = 0; i < info.player_numbers_menu.num_of_items; i++)
                {
                    if (i == info.player_numbers_menu.selected)
                    {
                        spriteBatch.Draw(menu_sprites[info.player_numbers_menu.item[i].sprite], info.player_numbers_menu.item[i].get_picture_box(cams[0].vport, true),
                            info.player_numbers_menu.item[i].col);
                    }
                    else
                    {
                        spriteBatch.Draw(menu_sprites[info.player_numbers_menu.item[i].sprite], info.player_numbers_menu.item[i].get_picture_box(cams[0].vport),
                            info.player_numbers_menu.item[i].col);
                    }
                }
            }
            else if (info.options_menu.open)
            {

                spriteBatch.Draw(Menu_background, new Rectangle(defaultviewport.X, defaultviewport.Y, defaultviewport.Width, defaultviewport.Height),
                                       Color.White);

                // The heading sits 150 pixels below the title-safe top; its X is half the screen
                // width minus the full measured width, e.g. 640 - 120 = 520 for a 1280-wide screen
                // and 120-pixel text.
                spriteBatch.DrawString(sFont1, "OPTIONS", new Vector2((defaultviewport.Width / 2) - sFont1.MeasureString("OPTIONS").X, defaultviewport.TitleSafeArea.Y + 150), Color.Yellow);




                // option_col is set for each item: white for the selected item, otherwise the
                // item's own colour. The label and any value beside it share that colour.
                Color option_col = new Color();
                for (int i = 0; i < info.options_menu.num_of_items; i++)
                {
                    if (i == info.options_menu.selected)
                    {
                        option_col = Color.White;

                    }
                    else
                    {
                        option_col = info.options_menu.item[i].col;
                    }


                    spriteBatch.DrawString(sFont1, info.options_menu.item[i].text, new Vector2(info.options_menu.item[i].X, info.options_menu.item[i].Y),
                        option_col);

                    // Volume items add "< n >" 10 pixels right of the label, where n is the stored
                    // volume times 10, truncated: 0.5 shows 5 and 0.45 shows 4.
                    if (info.options_menu.item[i].sound_effects_volume)
                    {
                        spriteBatch.DrawString(sFont1, "< " + (int)(info.effects_volume * 10) + " >",
                            new Vector2(info.options_menu.item[i].X + sFont1.MeasureString(info.options_menu.item[i].text).X + 10,
                                info.options_menu.item[i].Y), option_col);
                    }
                    else if (info.options_menu.item[i].music_volume)
                    {
                        spriteBatch.DrawString(sFont1, "< " + (int)(info.music_volume * 10) + " >",
                          new Vector2(info.options_menu.item[i].X + sFont1.MeasureString(info.options_menu.item[i].text).X + 10,
                              info.options_menu.item[i].Y), option_col);
                    }



                }
            }
            else if (info.character_selection_open)
            {

                // Per viewport, ready players get the ready image, and players not yet activated
                // get a pulsing press-start centred in their viewport. Activated players who are
                // not ready see the select prompt for models up to 3; for models 4 and 5 they see
                // the prompt or the score needed, depending on the unlock flags. Higher model
                // numbers draw no prompt.
                for (int i = 0; i < num_of_players; i++)
                {
                    if (players[i].ready)
                    {
                        spriteBatch.Draw(ready.tex, ready.get_picture_box(cams[i].vport), Color.Yellow);
                    }

                    if (players[i].activated == false)
                    {
                        spriteBatch.Draw(press_start.tex, press_start.center_absolute_pulsing_pic_box(cams[i].vport), Color.Yellow);
                    }
                    else if (!players[i].ready)
                    {
                        if (players[i].model <= 3)
                        {
                            spriteBatch.Draw(a_select.tex, a_select.scale_to_vp_height(cams[i].vport), Color.White);
                        }
                        else if (players[i].model == 4)
                        {
                            if (info.unlocks.character_a_unlocked)
                            {
                                spriteBatch.Draw(a_select.tex, a_select.scale_to_vp_height(cams[i].vport), Color.White);
                            }
                            else
                            {
                                // The unlock score comes from info, e.g. "Score 5000 points to
                                // Unlock", centred near the top of the viewport through
                                // center_text_top.
                                spriteBatch.DrawString(hintFont, "Score " + info.character_a_unlock_score + " points to Unlock",
                                    text_align.center_text_top(hintFont, new Rectangle(cams[i].vport.X, cams[i].vport.Y, cams[i].vport.Width, cams[i].vport.Height),
                                        100, 0, 0, "Score " + info.character_a_unlock_score + " points to Unlock"),
                                Color.White);

                            }
                        }
                        else if (players[i].model == 5)
                        {
                            if (info.unlocks.character_b_unlocked)
                            {
                                spriteBatch.Draw(a_select.tex, a_select.scale_to_vp_height(cams[i].vport), Color.White);
                            }
                            else
                            {
                                spriteBatch.DrawString(hintFont, "Score " + info.character_b_unlock_score + " points to Unlock",
                                    text_align.center_text_top(hintFont, new Rectangle(cams[i].vport.X, cams[i].vport.Y, cams[i].vport.Width, cams[i].vport.Height),
                                        100, 0, 0, "Score " + info.character_b_unlock_score + " points to Unlock"),
                                Color.White);

                            }
                        }



                    }


                }
            }
            else if (info.game_over_screen)
            {
                // Co-op game over: a red wash at alpha 100 across the whole screen, then the
                // game-over picture and the continue prompt over it.
                if (info.deathmatch == false)
                {
                    // The healthbar texture, tinted, is stretched over the full screen here and in
                    // the other overlays as a plain coloured fill.
                    spriteBatch.Draw(healthbar, new Rectangle(defaultviewport.X, defaultviewport.Y, defaultviewport.Width, defaultviewport.Height),
                        new Color(255, 0, 0, 100));

                    spriteBatch.Draw(game_over.tex, game_over.get_picture_box(defaultviewport), Color.Yellow);

                    spriteBatch.Draw(a_continue.tex, a_continue.scale_to_vp_height(defaultviewport), Color.White);

                }
                else
                {

                    spriteBatch.Draw(healthbar, new Rectangle(defaultviewport.X, defaultviewport.Y, defaultviewport.Width, defaultviewport.Height),
                      new Color(0, 0, 0, 100));

                    // Deathmatch ends on a dark wash and the winner's name. get_winner returns an
                    // index into players, which has to fall inside that array.
                    draw_center_text((players[get_winner()].name + " Wins!"),
                        defaultviewport, sFont1, 0.5f, Color.White);
                    spriteBatch.Draw(a_continue.tex, a_continue.scale_to_vp_height(defaultviewport), Color.White);

                }

            }
            else if (info.score_board_screen)
            {
                spriteBatch.Draw( Menu_background, new Rectangle(defaultviewport.X, defaultviewport.Y, defaultviewport.Width, defaultviewport.Height),
                     Color.White);

                
                
                // A black band 482 pixels tall from the top of the screen, drawn over the menu
                // background, holds the table.
                spriteBatch.Draw(healthbar, new Rectangle(defaultviewport.X, defaultviewport.Y,
                    defaultviewport.Width, 482),
                     Color.Black);

                spriteBatch.DrawString(sFont1, "Scoreboard", new Vector2(defaultviewport.TitleSafeArea.X + 40, defaultviewport.TitleSafeArea.Y + 50), Color.White);
                spriteBatch.DrawString(sFont1, "Name", new Vector2(defaultviewport.TitleSafeArea.X + 40, defaultviewport.TitleSafeArea.Y + 100), Color.White);
                spriteBatch.DrawString(sFont1, "Score", new Vector2(defaultviewport.TitleSafeArea.X + 280, defaultviewport.TitleSafeArea.Y + 100), Color.White);
                spriteBatch.DrawString(sFont1, "Kills", new Vector2(defaultviewport.TitleSafeArea.X + 400, defaultviewport.TitleSafeArea.Y + 100), Color.White);

                // Rows are ordered by rank, not by player index: get_player_score_pos(i) gives a
                // 1-based place, and the row sits 200 + (place - 1) * 30 below the title-safe top,
                // so 1st is at +200 and 3rd at +260. Name, score and kills share the row at X
                // offsets 40, 280 and 400.
                for (int i = 0; i < num_of_players; i++)
                {
                    spriteBatch.DrawString(sFont1, get_player_score_pos(i) + ". " + players[i].name, new Vector2(defaultviewport.TitleSafeArea.X + 40, defaultviewport.TitleSafeArea.Y + 200 + ((get_player_score_pos(i) - 1) * 30)), Color.White);
                    spriteBatch.DrawString(sFont1, players[i].score + " ", new Vector2(defaultviewport.TitleSafeArea.X + 280, defaultviewport.TitleSafeArea.Y + 200 + ((get_player_score_pos(i) - 1) * 30)), Color.White);
                    spriteBatch.DrawString(sFont1, players[i].total_kills + " ", new Vector2(defaultviewport.TitleSafeArea.X + 400, defaultviewport.TitleSafeArea.Y + 200 + ((get_player_score_pos(i) - 1) * 30)), Color.White);
                }

                spriteBatch.Draw(a_continue.tex, a_continue.scale_to_vp_height(defaultviewport), Color.White);

            }
            else if (info.hall_of_fame_screen_individual)
            {
                spriteBatch.Draw(Menu_background, new Rectangle(defaultviewport.X, defaultviewport.Y, defaultviewport.Width, defaultviewport.Height),
                   Color.White);

                spriteBatch.Draw(healthbar, new Rectangle(defaultviewport.X, defaultviewport.Y,
                  defaultviewport.Width, 482),
                   Color.Black);

                spriteBatch.DrawString(sFont1, "Hall of Fame: SinglePlayer", new Vector2(defaultviewport.TitleSafeArea.X + 40, defaultviewport.TitleSafeArea.Y + 010), Color.White);
                spriteBatch.DrawString(sFont1, "Name", new Vector2(defaultviewport.TitleSafeArea.X + 40, defaultviewport.TitleSafeArea.Y + 55), Color.White);
                spriteBatch.DrawString(sFont1, "Score", new Vector2(defaultviewport.TitleSafeArea.X + 280, defaultviewport.TitleSafeArea.Y + 055), Color.White);

                // All ten entries are drawn, and row i sits at 120 + (i - 1) * 30, so entry 1 (i =
                // 0) is at +90 and entry 10 at +360. Only the first name of each entry is used.
                for (int i = 0; i < 10; i++)
                {
                    spriteBatch.DrawString(sFont1, (i + 1) + ". " + info.individual_table.top_ten[i].name[0], new Vector2(defaultviewport.TitleSafeArea.X + 40, defaultviewport.TitleSafeArea.Y + 120 + ((i - 1) * 30)), Color.White);
                    spriteBatch.DrawString(sFont1, info.individual_table.top_ten[i].score + " ", new Vector2(defaultviewport.TitleSafeArea.X + 280, defaultviewport.TitleSafeArea.Y + 120 + ((i - 1) * 30)), Color.White);
                }

                spriteBatch.Draw(a_continue.tex, a_continue.scale_to_vp_height(defaultviewport), Color.White);
            }
            else if (info.hall_of_fame_screen_team)
            {

                spriteBatch.Draw(Menu_background, new Rectangle(defaultviewport.X, defaultviewport.Y, defaultviewport.Width, defaultviewport.Height),
                                    Color.White);

                spriteBatch.Draw(healthbar, new Rectangle(defaultviewport.X, defaultviewport.Y,
                  defaultviewport.Width, 482),
                   Color.Black);

                spriteBatch.DrawString(sFont1, "Hall of Fame: Co-operative", new Vector2(defaultviewport.TitleSafeArea.X + 40, defaultviewport.TitleSafeArea.Y + 010), Color.White);
                spriteBatch.DrawString(sFont1, "Name", new Vector2(defaultviewport.TitleSafeArea.X + 40, defaultviewport.TitleSafeArea.Y + 55), Color.White);
                spriteBatch.DrawString(sFont1, "Score", new Vector2(defaultviewport.TitleSafeArea.X + 680, defaultviewport.TitleSafeArea.Y + 055), Color.White);


                // Team entries join 1 to 4 names with commas and "and"; for any other count no
                // name is drawn, but the score at X + 680 still is.
                for (int i = 0; i < 10; i++)
                {

                    if (info.team_table.top_ten[i].number_of_players_in_team == 1)
                    {
                        spriteBatch.DrawString(sFont1, (i+ 1) + ". " + info.team_table.top_ten[i].name[0], new Vector2(defaultviewport.TitleSafeArea.X + 40, defaultviewport.TitleSafeArea.Y + 120 + ((i - 1) * 30)), Color.White);
                    }
                    else if (info.team_table.top_ten[i].number_of_players_in_team == 2)
                    {
                        spriteBatch.DrawString(sFont1, (i + 1) + ". " + info.team_table.top_ten[i].name[0] + " and " + info.team_table.top_ten[i].name[1], new Vector2(defaultviewport.TitleSafeArea.X + 40, defaultviewport.TitleSafeArea.Y + 120 + ((i - 1) * 30)), Color.White);
                    }
                    else if (info.team_table.top_ten[i].number_of_players_in_team== 3)
                    {
                        spriteBatch.DrawString(sFont1, (i + 1) + ". " + info.team_table.top_ten[i].name[0] + ", " + info.team_table.top_ten[i].name[1] + " and " + info.team_table.top_ten[i].name[2], new Vector2(defaultviewport.TitleSafeArea.X + 40, defaultviewport.TitleSafeArea.Y + 120 + ((i - 1) * 30)), Color.White);
                    }
                    else if (info.team_table.top_ten[i].number_of_players_in_team == 4)
                    {
                        spriteBatch.DrawString(sFont1, (i + 1) + ". " + info.team_table.top_ten[i].name[0] + ", " + info.team_table.top_ten[i].name[1] + ", " + info.team_table.top_ten[i].name[2] + " and " + info.team_table.top_ten[i].name[3], new Vector2(defaultviewport.TitleSafeArea.X + 40, defaultviewport.TitleSafeArea.Y + 120 + ((i - 1) * 30)), Color.White);
                    }

                    spriteBatch.DrawString(sFont1, info.team_table.top_ten[i].score + " ", new Vector2(defaultviewport.TitleSafeArea.X + 680, defaultviewport.TitleSafeArea.Y + 120 + ((i - 1) * 30)), Color.White);

                    spriteBatch.Draw(a_continue.tex, a_continue.scale_to_vp_height(defaultviewport), Color.White);
                }
            }
            #endregion

            #region Title Safe Area
            // Debug guide: tints the console title-safe rectangle green. The PC variant marks the
            // central 80 percent instead, so 1280x720 gives (128, 72, 1024, 576).
            if (dev_mode.draw_title_safe_area)
            {
                spriteBatch.Draw(healthbar, new Rectangle(defaultviewport.TitleSafeArea.X, defaultviewport.TitleSafeArea.Y,
                    defaultviewport.TitleSafeArea.Width, defaultviewport.TitleSafeArea.Height),
                     new Color(150, 255, 150, 100));
            }
            else if (dev_mode.draw_pc_title_safe_area)
            {
                spriteBatch.Draw(healthbar, new Rectangle(defaultviewport.Width / 10, defaultviewport.Height /10,
                    (int)(defaultviewport.Width * 0.8f), (int)(defaultviewport.Height * 0.8f)),
                     new Color(150, 255, 150, 100));
            }
            #endregion

            // Submits every queued sprite in call order; nothing drawn through the batch reaches
            // the screen before this.
            spriteBatch.End();

            // Return the render state back to default
            GraphicsDevice.BlendState = previous;
            // With the captured states restored, the device is left as the world pass set it,
            // ready for the next frame's 3D drawing.
            GraphicsDevice.DepthStencilState = previousDepthState;
            GraphicsDevice.RasterizerState = previousRaster;

            // Lets the base Game draw any registered drawable components, after the whole HUD and
            // menus.
            base.Draw(gameTime);
        }

    }
}
