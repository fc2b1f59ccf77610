using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace Papercraft_Monsters
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        // ONLY monster collisions
        // no player ones yet
        void npc_collisions ()
        {
            // npc's vars
            BoundingBox monster_box;
            BoundingBox monster_box_new;

            bool mon_collision_x = false;
            // Y starts as blocked and is never reset, so vertical movement is never resolved here.
            // The all-axes short-circuits then depend only on X and Z.
            bool mon_collision_y = true; // ignore y
            bool mon_collision_z = false;

            // monster comparisons
            for (int counter1 = 0; counter1 < max_monsters; counter1++)
            {
                // X and Z are reset for each monster. Y is deliberately left blocked.
                mon_collision_x = false;
                mon_collision_z = false;

                if (monsters[counter1].alive)
                {
                    if (!monsters[counter1].is_a_score_cube)
                    {
                        // prepare the monster's collision box, ignoring the y since we know it can't hit another alien in the flying saucer case.
                        monster_box.Max = (monsters[counter1].position + monsters[counter1].outer_box_max);
                        monster_box.Min = (monsters[counter1].position + monsters[counter1].outer_box_min);

                        // position_new starts at the current position. Each unblocked axis then
                        // adds its velocity, and a blocked axis falls back to the current
                        // position.
                        monsters[counter1].position_new = monsters[counter1].position;

                        // test against all the other monsters
                        for (int counter2 = 0; counter2 < max_monsters; counter2++)
                        {
                            // if alien is alive and it isnt illegally colliding-checking against itself
                            if (counter1 != counter2 && monsters[counter2].alive)
                            {
                                //if alien is approch enough for collisions
                                if (monster_box.Intersects(monsters[counter2].collision_box))
                                {

                                    // only if the other ones havent already been sorted
                                    if (!mon_collision_x)
                                    {
                                        // handle just the x velocity
                                        monsters[counter1].position_new.X = monsters[counter1].position.X + monsters[counter1].velocity.X;
                                        monster_box_new.Max = (monsters[counter1].position_new + monsters[counter1].collision_box_max);
                                        monster_box_new.Min = (monsters[counter1].position_new - monsters[counter1].collision_box_min);

                                        //if new boxes intersect
                                        if (monster_box_new.Intersects(monsters[counter2].collision_box))
                                        {
                                            mon_collision_x = true;
                                            // stop velocity at X since there was a collision
                                            monsters[counter1].velocity.X = 0.0f;
                                            // go back to regular position
                                            monsters[counter1].position_new.X = monsters[counter1].position.X;

                                            // only do this if were dealing with non-flying enemies because flying enemies have thier own logic.
                                            if (!monsters[counter1].is_a_flying_saucer)
                                            {
                                                // the monster further from its target takes over the closer one's target
                                                if (monsters[counter1].distance_from_target < monsters[counter2].distance_from_target)
                                                    monsters[counter2].player_target = monsters[counter1].player_target;
                                                else // Its the other way around
                                                    monsters[counter1].player_target = monsters[counter2].player_target;
                                            }
                                            else
                                            {
                                                // A saucer that bumps another monster picks a new
                                                // random destination instead of swapping targets.
                                                monsters[counter1].target_pos = random_vector();
                                            }
                                        }
                                    }

                                    // something above screwed up this check which lead to massive crashes
                                    // needs to on in this block and not outside of it like i originally had
                                    if (!mon_collision_y)
                                    {
                                        // handle just the Y velocity
                                        monsters[counter1].position_new.Y = monsters[counter1].position.Y + monsters[counter1].velocity.Y;
                                        monster_box_new.Max = (monsters[counter1].position_new + monsters[counter1].collision_box_max);
                                        monster_box_new.Min = (monsters[counter1].position_new - monsters[counter1].collision_box_min);

                                        //if new boxes intersect
                                        if (monster_box_new.Intersects(monsters[counter2].collision_box))
                                        {
                                            mon_collision_y = true;
                                            // stop velocity at Y since there was a collision
                                            monsters[counter1].velocity.Y = 0.0f;
                                            // go back to regular position
                                            monsters[counter1].position_new.Y = monsters[counter1].position.Y;

                                            // only do this if were dealing with non-flying enemies because flying enemies have thier own logic.
                                            if (!monsters[counter1].is_a_flying_saucer)
                                            {
                                                // the monster further from its target takes over the closer one's target
                                                if (monsters[counter1].distance_from_target < monsters[counter2].distance_from_target)
                                                    monsters[counter2].player_target = monsters[counter1].player_target;
                                                else // Its the other way around
                                                    monsters[counter1].player_target = monsters[counter2].player_target;
                                            }
                                            else
                                            {
                                                monsters[counter1].target_pos = random_vector();
                                            }
                                        }
                                    }

                                    // only if the other ones havent already been sorted
                                    if (!mon_collision_z)
                                    {
                                        // handle just the z velocity
                                        monsters[counter1].position_new.Z = monsters[counter1].position.Z + monsters[counter1].velocity.Z;
                                        monster_box_new.Max = (monsters[counter1].position_new + monsters[counter1].collision_box_max);
                                        monster_box_new.Min = (monsters[counter1].position_new - monsters[counter1].collision_box_min);

                                        //if new boxes intersect
                                        if (monster_box_new.Intersects(monsters[counter2].collision_box))
                                        {
                                            mon_collision_z = true;
                                            // stop velocity at Z since there was a collision
                                            monsters[counter1].velocity.Z = 0.0f;
                                            // go back to regular position
                                            monsters[counter1].position_new.Z = monsters[counter1].position.Z;

                                            // only do this if were dealing with non-flying enemies because flying enemies have thier own logic.
                                            if (!monsters[counter1].is_a_flying_saucer)
                                            {
                                                // the monster further from its target takes over the closer one's target
                                                if (monsters[counter1].distance_from_target < monsters[counter2].distance_from_target)
                                                    monsters[counter2].player_target = monsters[counter1].player_target;
                                                else // Its the other way around
                                                    monsters[counter1].player_target = monsters[counter2].player_target;
                                            }
                                            else
                                            {
                                                monsters[counter1].target_pos = random_vector();
                                            }
                                        }
                                    }
                                }

                                // short circuit out of you have collided on every axis
                                if (mon_collision_x && mon_collision_y == true && mon_collision_z)
                                    break; // exits the for loop
                            }
                        }
                        // end of monster array check

                        // player collisions with monsters
                        // test against all players
                        if (!(mon_collision_x && mon_collision_y == true && mon_collision_z))
                        {
                            for (int counter4 = 0; counter4 < num_of_players; counter4++)
                            {
                                // if player is alive
                                if (players[counter4].alive)
                                {
                                    //if alien is approch enough for collisions
                                    if (monster_box.Intersects(players[counter4].AABB_bounding_box))
                                    {

                                        // only if the other ones havent already been sorted
                                        if (!mon_collision_x)
                                        {
                                            // handle just the x velocity
                                            monsters[counter1].position_new.X = monsters[counter1].position.X + monsters[counter1].velocity.X;
                                            monster_box_new.Max = (monsters[counter1].position_new + monsters[counter1].collision_box_max);
                                            monster_box_new.Min = (monsters[counter1].position_new - monsters[counter1].collision_box_min);

                                            //if new boxes intersect
                                            if (monster_box_new.Intersects(players[counter4].AABB_bounding_box))
                                            {
                                                mon_collision_x = true;
                                                // stop velocity at X since there was a collision
                                                monsters[counter1].velocity.X = 0.0f;
                                                // go back to regular position
                                                monsters[counter1].position_new.X = monsters[counter1].position.X;

                                                // target the player it bumped into
                                                monsters[counter1].player_target = counter4;


                                            }
                                        }

                                        // only if the other ones havent already been sorted
                                        if (!mon_collision_y)
                                        {
                                            // handle just the Y velocity
                                            monsters[counter1].position_new.Y = monsters[counter1].position.Y + monsters[counter1].velocity.Y;
                                            monster_box_new.Max = (monsters[counter1].position_new + monsters[counter1].collision_box_max);
                                            monster_box_new.Min = (monsters[counter1].position_new - monsters[counter1].collision_box_min);

                                            //if new boxes intersect
                                            if (monster_box_new.Intersects(players[counter4].AABB_bounding_box))
                                            {
                                                mon_collision_y = true;
                                                // stop velocity at y since there was a collision
                                                monsters[counter1].velocity.Y = 0.0f;
                                                // go back to regular position
                                                monsters[counter1].position_new.Y = monsters[counter1].position.Y;

                                                // target the player it bumped into
                                                monsters[counter1].player_target = counter4;

                                            }
                                        }

                                        // only if the other ones havent already been sorted
                                        if (!mon_collision_z)
                                        {
                                            // handle just the z velocity
                                            monsters[counter1].position_new.Z = monsters[counter1].position.Z + monsters[counter1].velocity.Z;
                                            monster_box_new.Max = (monsters[counter1].position_new + monsters[counter1].collision_box_max);
                                            monster_box_new.Min = (monsters[counter1].position_new - monsters[counter1].collision_box_min);

                                            //if new boxes intersect
                                            if (monster_box_new.Intersects(players[counter4].AABB_bounding_box))
                                            {
                                                mon_collision_z = true;
                                                // stop velocity at Z since there was a collision
                                                monsters[counter1].velocity.Z = 0.0f;
                                                // go back to regular position
                                                monsters[counter1].position_new.Z = monsters[counter1].position.Z;

                                                // target the player it bumped into
                                                monsters[counter1].player_target = counter4;

                                            }
                                        }
                                    }

                                    // short circuit out of you have collided on every axis
                                    if (mon_collision_x && mon_collision_y == true && mon_collision_z)
                                        break; // exits the for loop
                                }
                            }
                        }
                        // end of player check
                    }

                    // NOW check is its a score cube and do that
                    if (monsters[counter1].is_a_score_cube)
                    {
                        // for score cubes we dont have to use the split method, we can just see if they colided
                        // if so, they die
                        if (NPC_colliding_with_anybody(monsters[counter1]))
                        {
                            monsters[counter1].health = 0;
                            monster_death_02.Play(info.effects_volume, 0.0f, 0.0f);
                        }
                    }

                    // make a move call at the end of this collision check
                    monsters[counter1].move();
                } 
            }
            // all done
        }

        void player_collisions (Player player)
        {
            // Player: vars
            BoundingBox player_box;
            BoundingBox player_box_new;

            bool player_collide_x = false;
            bool player_collide_y = false;
            bool player_collide_z = false;

            // The larger box is the broad test. The per-axis trial boxes below use Max_offset and
            // Min_offset.
            player_box.Max = (player.position + player.large_offset_max);
            player_box.Min = (player.position + player.large_offset_min);

            player_collide_x = false;
            player_collide_y = false;
            player_collide_z = false;

            // Axes that are never blocked still get their velocity added in the loops below. An
            // unblocked axis keeps position_new equal to position only if no contact ever tested
            // it.
            player.position_new = player.position;

            // test against all the monsters
            for (int counter2 = 0; counter2 < max_monsters; counter2++)
            {
               if (monsters[counter2].alive)
                {
                    //if alien is approch enough for collisions
                    if (player_box.Intersects(monsters[counter2].collision_box))
                    {
                        // only if the other ones havent already been sorted
                        if (!player_collide_x)
                        {
                            // handle just the x velocity
                            player.position_new.X = player.position.X + player.velocity.X;
                            player_box_new.Max = (player.position_new + player.Max_offset);
                            player_box_new.Min = (player.position_new + player.Min_offset);

                            //if new boxes intersect
                            if (player_box_new.Intersects(monsters[counter2].collision_box))
                            {
                                player_collide_x = true;
                                // stop velocity at X since there was a collision
                                player.velocity.X = 0.0f;
                                // Momentum is cleared along with velocity so the blocked axis does
                                // not build up again next frame.
                                player.momentum.X = 0.0f;
                                // go back to regular position
                                player.position_new.X = player.position.X;

                            }
                        }

                        // only if the other ones havent already been sorted
                        if (!player_collide_y)
                        {
                            // handle just the Y velocity
                            player.position_new.Y = player.position.Y + player.velocity.Y;
                            player_box_new.Max = (player.position_new + player.Max_offset);
                            player_box_new.Min = (player.position_new + player.Min_offset);

                            //if new boxes intersect
                            if (player_box_new.Intersects(monsters[counter2].collision_box))
                            {
                                player_collide_y = true;
                                // stop velocity at Y since there was a collision
                                player.velocity.Y = 0.0f;
                                player.momentum.Y = 0.0f;
                                // go back to regular position
                                player.position_new.Y = player.position.Y;

                            }
                        }

                        // only if the other ones havent already been sorted
                        if (!player_collide_z)
                        {
                            // handle just the z velocity
                            player.position_new.Z = player.position.Z + player.velocity.Z;
                            player_box_new.Max = (player.position_new + player.Max_offset);
                            player_box_new.Min = (player.position_new + player.Min_offset);

                            //if new boxes intersect
                            if (player_box_new.Intersects(monsters[counter2].collision_box))
                            {
                                player_collide_z = true;
                                // stop velocity at Z since there was a collision
                                player.velocity.Z = 0.0f;
                                player.momentum.Z = 0.0f;
                                // go back to regular position
                                player.position_new.Z = player.position.Z;

                            }
                        }
                    }

                    // short circuit out of you have collided on every axis
                    if (player_collide_x && player_collide_y == true && player_collide_z)
                        break; // exits the for loop
                    
                }
            }

            // test against all the other players
            // PLAYERS TO PLAYER COLLISIONS
            if (num_of_players > 1)
            {

                // Player-to-player tests are skipped once every axis is blocked.
                if (!(player_collide_x && player_collide_y == true && player_collide_z))
                {
                    for (int counter2 = 0; counter2 < num_of_players; counter2++)
                    {
                        // if player is alive and it isnt illegally colliding-checking against itself
                        if (counter2 != player.array_number && players[counter2].alive)
                        {
                            //if alien is approch enough for collisions
                            if (player_box.Intersects(players[counter2].AABB_bounding_box))
                            {
                                // only if the other ones havent already been sorted
                                if (!player_collide_x)
                                {
                                    // handle just the x velocity
                                    player.position_new.X = player.position.X + player.velocity.X;
                                    player_box_new.Max = (player.position_new + player.Max_offset);
                                    player_box_new.Min = (player.position_new + player.Min_offset);

                                    //if new boxes intersect
                                    if (player_box_new.Intersects(players[counter2].AABB_bounding_box))
                                    {
                                        player_collide_x = true;
                                        // stop velocity at X since there was a collision
                                        player.velocity.X = 0.0f;
                                        player.momentum.X = 0.0f;
                                        // go back to regular position
                                        player.position_new.X = player.position.X;
                                    }
                                }

                                // only if the other ones havent already been sorted
                                if (!player_collide_y)
                                {
                                    // handle just the Y velocity
                                    player.position_new.Y = player.position.Y + player.velocity.Y;
                                    player_box_new.Max = (player.position_new + player.Max_offset);
                                    player_box_new.Min = (player.position_new + player.Min_offset);

                                    //if new boxes intersect
                                    if (player_box_new.Intersects(players[counter2].AABB_bounding_box))
                                    {
                                        player_collide_y = true;
                                        // stop velocity at Y since there was a collision
                                        player.velocity.Y = 0.0f;
                                        player.momentum.Y = 0.0f;
                                        // go back to regular position
                                        player.position_new.Y = player.position.Y;
                                    }
                                }

                                // only if the other ones havent already been sorted
                                if (!player_collide_z)
                                {
                                    // handle just the Z velocity
                                    player.position_new.Z = player.position.Z + player.velocity.Z;
                                    player_box_new.Max = (player.position_new + player.Max_offset);
                                    player_box_new.Min = (player.position_new + player.Min_offset);

                                    //if new boxes intersect
                                    if (player_box_new.Intersects(players[counter2].AABB_bounding_box))
                                    {
                                        player_collide_z = true;
                                        // stop velocity at Z since there was a collision
                                        player.velocity.Z = 0.0f;
                                        player.momentum.Z = 0.0f;
                                        // go back to regular position
                                        player.position_new.Z = player.position.Z;
                                    }
                                }
                            }

                            // short circuit out of you have collided on every axis
                            if (player_collide_x && player_collide_y == true && player_collide_z)
                                break; // exits the for loop

                        }
                    }
                }
            }
        }

        void play_player_hurt_sfx ()
        {
            int random_hurt;

            // roll the sfx
            random_hurt = rand.Next(0, num_of_player_hurt_sfx);

            player_hurt_sfx[random_hurt].Play(info.effects_volume, 0.0f, 0.0f);
        }

        void update_npcs ()
        {
            for (int counter1 = 0; counter1 < max_monsters; counter1++)
            {
                // update all active and just dead monsters for your little death spins ;)

                if (monsters[counter1].alive || monsters[counter1].just_died)
                { monsters[counter1].update(time.elapsed_time_modifier); }

                // the best way to tell if your a flyer is by it having a ranged attack
                if (monsters[counter1].has_ranged_attack)
                {
                    // ranged attacks only
                    // if im alive, and your ready to fire;
                    if (monsters[counter1].alive && monsters[counter1].ready_to_fire)
                    {
                        // change bool for single shots here
                        monsters[counter1].fired = true;
                        // This is cleared before the shot, so each readiness gives exactly one
                        // shot.
                        monsters[counter1].ready_to_fire = false;

                        fire_alien_projectile(counter1);
                    }
                }
                else
                {
                    // every frame, see if I'm able to counter-attack
                    // and if ready, counter-attack every player in reach
                    if (monsters[counter1].alive && monsters[counter1].ready_to_attack)
                    {
                        // ready_to_attack is checked once before this loop, so every living player
                        // in reach is hit in the same frame, not just the first.
                        for (int counter2 = 0; counter2 < num_of_players; counter2++)
                        {

                            // check if the player is alive && if the players bounding box intersects the monsters damage sphere
                            if (players[counter2].alive &&
                                monsters[counter1].damage_sphere.Intersects(players[counter2].AABB_bounding_box))                            
                            {
                                // attack if not in dawkins mode
                                if (!dev_mode.dawkins_mode_enabled)
                                {
                                    players[counter2].health -= monsters[counter1].attack_strength;
                                    players[counter2].hit = true;
                                    monsters[counter1].ready_to_attack = false;
                                    monsters[counter1].attacked = true;

                                    // play that sfx!
                                    monster_swipe.play(info.effects_volume);
                                }
                            }
                        }
                    }
                }
            }
        }

        void fire_alien_projectile (int flyer)
        {
            // The aim is taken at the target player's position at the moment of firing, with no
            // lead.
            Vector3 to_target = players[monsters[flyer].player_target].position - monsters[flyer].position;
            // This is the horizontal distance. The next line adds the vertical part to get the
            // full 3D length.
            float horizontal_distance = (float)Math.Sqrt((to_target.X * to_target.X) + (to_target.Z * to_target.Z));
            float distance = (float)Math.Sqrt((to_target.Y * to_target.Y) + (horizontal_distance * horizontal_distance));

            for (int counter = 0; counter < max_alien_projectiles; counter++)
            {
                float inverse_distance;

                // The first free slot among the 50 shared alien projectiles is used. When all are
                // busy the shot is dropped, and ready_to_fire has already been cleared.
                if (alien_projectiles[counter].fired == false)
                {
                    // Dividing by the full distance scales the offset to the target to a unit
                    // direction, which each step moves by the projectile's speed. A monster at the
                    // player's exact position gives a distance of zero.
                    inverse_distance = 1 / distance;
                    alien_projectiles[counter].fire(flyer);
                    alien_projectiles[counter].fired = true;
                    alien_projectiles[counter].pos = monsters[flyer].position;
                    alien_projectiles[counter].vector = new Vector3(inverse_distance * to_target.X, inverse_distance * to_target.Y, inverse_distance * to_target.Z);
                    alien_projectiles[counter].direct_damage = monsters[flyer].flying_saucer_attack_strength;

                    alien_projectiles[counter].col = monsters[flyer].projectile_col;

                    laser_shot.Play(info.effects_volume, 0.0f, 0.0f);

                    return;
                }
            }
        }

        void update_blasts ()
        {
            for (int counter = 0; counter < max_blasts; counter++)
            {
                // Blasts are updated only while they are live. The random value 0 to 4 is passed
                // through to the blast.
                if (blasts[counter].just_exploded || blasts[counter].exploding)
                    blasts[counter].update(time.elapsed_time_modifier, rand.Next(0, 5));
                
            }
        }

        void update_alien_projectiles ()
        {
            for (int counter = 0; counter < max_alien_projectiles; counter++)
            {
                if (alien_projectiles[counter].fired)
                {
                    update_single_projectile(alien_projectiles[counter]);
                    // The projectile spins every frame, including the frame it ends.
                    alien_projectiles[counter].three_axis_rotate();
                }
            }
        }

        void update_single_projectile (Projectile projectile)
        {
            Vector3 Pstart;
            Vector3 Pend;

            Vector3 Trans_Start = Vector3.Zero;
            Vector3 Trans_End = Vector3.Zero;

            // Each step moves vector times speed.
            Vector3 my_new_pos = projectile.pos + (projectile.vector * projectile.speed);

            float dist = 0;

            float closest = float.MaxValue;
            float closest_player = float.MaxValue;
            Vector3 col_at = Vector3.Zero;
            bool col = false;
            int index = 0;
            int hit_player = 0;

            Matrix Rot_Mat_1;
            Vector3 hit_pos1 = Vector3.Zero;
            Vector3 hit_normal1 = Vector3.Zero;

            for (int counter = 0; counter < max_monsters; counter++)
            {
                if (monsters[counter].alive && monsters[counter].health > 0)
                {
                    // Do not check against its owner
                    if (counter != projectile.parent)
                    { 

                        // Both ends of the segment are made relative to the monster so that the
                        // collision model can be tested at the origin.
                        Pstart = projectile.pos - monsters[counter].position;
                        Pend = my_new_pos - monsters[counter].position;

                        // The segment is taken into the monster's local space with the inverse of
                        // its rotation. The extra quarter turn on pitch has to match the
                        // orientation the collision model is built in, or hits land in the wrong
                        // place.
                        Rot_Mat_1 = Matrix.CreateFromYawPitchRoll(-monsters[counter].rot.Y, -monsters[counter].rot.X - MathHelper.PiOver2, -monsters[counter].rot.Z);

                        Trans_Start = Vector3.Transform(Pstart, Rot_Mat_1);
                        Trans_End = Vector3.Transform(Pend, Rot_Mat_1);

                        if (collision_models[monsters[counter].collision_model].PointIntersect(Trans_Start, Trans_End, out dist, out hit_pos1, out hit_normal1))
                        {
                            if (dist < closest)
                            {
                                closest = dist;
                                col_at = hit_pos1 + monsters[counter].position;
                                col = true;
                                index = counter;
                            }
                        }
                    }
                }
            }

            Vector3 hit_pos = Vector3.Zero;
            Vector3 hit_normal = Vector3.Zero;

            for (int counter = 0; counter < num_of_players; counter++)
            {
                if (players[counter].alive && players[counter].health > 0)
                {                    
                    Pstart = projectile.pos - players[counter].position;
                    Pend = my_new_pos - players[counter].position;

                    Rot_Mat_1 = Matrix.CreateFromYawPitchRoll(-players[counter].rot.Y, -players[counter].rot.X - MathHelper.PiOver2, -players[counter].rot.Z);

                    Trans_Start = Vector3.Transform(Pstart, Rot_Mat_1);
                    Trans_End = Vector3.Transform(Pend, Rot_Mat_1);

                    // Every player is tested against collision model 0.
                    if (collision_models[0].PointIntersect(Trans_Start, Trans_End, out dist, out hit_pos, out hit_normal))
                    {
                        if (dist < closest_player)
                        {
                            closest_player = dist;
                            col_at = hit_pos + players[counter].position;
                            col = true;
                            hit_player = counter;
                        }
                    }
                }
            }

            if(col)
            {
                projectile.fired = false;

                // closest_player stays at float.MaxValue unless a player was hit, so when only a
                // monster was hit the monster branch runs.
                if (closest_player < closest) // Hits Player
                {
                    if (!dev_mode.dawkins_mode_enabled)
                    {
                        players[hit_player].health -= projectile.direct_damage;
                        players[hit_player].hit = true;
                    }
                }
                else // Hits monster
                {
                    monsters[index].health -= projectile.direct_damage;
                    monsters[index].hit = true;
                    if (monsters[index].health <= 0)
                    {
                        monster_death_02.Play(info.effects_volume, 0.0f, 0.0f);
                    }
                }
            }
            else
            {
                // The ground is checked only when nothing was hit. Alien shots vanish at the
                // ground with no blast or splash.
                if (my_new_pos.Y <= map.ground_level)
                    projectile.fired = false;
                else
                {

                    projectile.pos = my_new_pos;
                    // Range is counted in units of speed per step, and the shot expires once the
                    // total reaches range.
                    projectile.distance_travelled += projectile.speed;
                    if (projectile.distance_travelled >= projectile.range)
                        projectile.fired = false;
                }
            }
        }

        void update_projectiles ()
        {
            for (int counter = 0; counter < num_of_players; counter++)
            {
                for (int counter2 = 0; counter2 < players[counter].max_projectiles; counter2++)
                {
                    if (players[counter].projectiles[counter2].fired)
                        ray_collision(players[counter].projectiles[counter2]);
                }
            }
        }

        void ray_collision (Projectile projectile)
        {
            Vector3 Pstart;
            Vector3 Pend;

            Vector3 Trans_Start = Vector3.Zero;
            Vector3 Trans_End = Vector3.Zero;

            Vector3 my_new_pos = projectile.pos + (projectile.vector * projectile.speed);

            bool hit_ground = false;

            if (my_new_pos.Y <= map.ground_level)
            {
                float distance_to_future_pos = map.ground_level - my_new_pos.Y;
                float distance_to_my_current_pos = projectile.pos.Y - map.ground_level;
                // Fraction of this step that lies above the ground. For example, with pos.Y 3,
                // ground 0 and new Y -1, the ratio is 3 / (1 + 3) = 0.75, so the shortened step
                // ends exactly at ground level and the blast sits on the ground rather than below
                // it.
                float new_ratio = distance_to_my_current_pos / (distance_to_future_pos + distance_to_my_current_pos);

                // Only the length of the step is shortened. The direction is kept, so the ray
                // tests below stop at the ground.
                my_new_pos = projectile.pos + (projectile.vector * (projectile.speed * new_ratio));

                hit_ground = true;
            }

            // ok so the projectile can hit something at its future position

            float dist = 0;

            float closest = float.MaxValue;
            float closest_player = float.MaxValue;
            Vector3 col_at = Vector3.Zero;
            bool col = false;
            int index = 0;
            int index_player = 0;
            bool shot_ended = false;

            Matrix Rot_Mat;
            Vector3 hit_pos = Vector3.Zero;
            Vector3 hit_normal = Vector3.Zero;

            for (int counter = 0; counter < max_monsters; counter++)
            {
                if (monsters[counter].alive && monsters[counter].health > 0)
                {

                    Pstart = projectile.pos - monsters[counter].position;
                    Pend = my_new_pos - monsters[counter].position;

                    Rot_Mat = Matrix.CreateFromYawPitchRoll(-monsters[counter].rot.Y, -monsters[counter].rot.X - MathHelper.PiOver2, -monsters[counter].rot.Z);

                    Trans_Start = Vector3.Transform(Pstart, Rot_Mat);
                    Trans_End = Vector3.Transform(Pend, Rot_Mat);

                    if (collision_models[monsters[counter].collision_model].PointIntersect(Trans_Start, Trans_End, out dist, out hit_pos, out hit_normal))
                    {                        
                        if (dist < closest)
                        {
                            closest = dist;
                            col_at = hit_pos + monsters[counter].position;
                            col = true;
                            index = counter;
                        }
                    }

                    // special case for aztec statues: they are super tall, and need the projectiles to hit their mid-section.

                    if (monsters[counter].is_an_aztec_statue)
                    {
                        // The statue's model is tested a second time, raised by 2 units. Whichever
                        // of the two hits is nearer counts, so a shot to its middle connects.
                        Pstart = projectile.pos - (monsters[counter].position + new Vector3(0.0f, 2.0f, 0.0f));
                        Pend = my_new_pos - (monsters[counter].position + new Vector3(0.0f, 2.0f, 0.0f));

                        Rot_Mat = Matrix.CreateFromYawPitchRoll(-monsters[counter].rot.Y, -monsters[counter].rot.X - MathHelper.PiOver2, -monsters[counter].rot.Z);

                        Trans_Start = Vector3.Transform(Pstart, Rot_Mat);
                        Trans_End = Vector3.Transform(Pend, Rot_Mat);

                        if (collision_models[monsters[counter].collision_model].PointIntersect(Trans_Start, Trans_End, out dist, out hit_pos, out hit_normal))
                        {
                            if (dist < closest)
                            {
                                closest = dist;
                                col_at = hit_pos + monsters[counter].position;
                                col = true;
                                index = counter;
                            }
                        } 
                    }
                }
            }            
                                   
            for (int counter = 0; counter < num_of_players; counter++)
            {
                if (players[counter].alive && players[counter].health > 0)
                {
                    if (players[projectile.parent].array_number != counter)
                    {
                        Pstart = projectile.pos - players[counter].position;
                        Pend = my_new_pos - players[counter].position;

                        // Players are turned into local space by yaw and roll only. Pitch is left
                        // out, so the model stays upright whatever the view angle.
                        Rot_Mat = Matrix.CreateFromYawPitchRoll(-players[counter].rot.Y, 0, -players[counter].rot.Z);

                        Trans_Start = Vector3.Transform(Pstart, Rot_Mat);
                        Trans_End = Vector3.Transform(Pend, Rot_Mat);

                        if (collision_models[0].PointIntersect(Trans_Start, Trans_End, out dist, out hit_pos, out hit_normal))
                        {
                            if (dist < closest_player)
                            {
                                closest_player = dist;

                                // col_at is overwritten only when this player is nearer than the
                                // closest monster. The contact point therefore stays on whichever
                                // target was hit first along the ray.
                                if(closest_player < closest)
                                    col_at = hit_pos + players[counter].position;

                                col = true;
                                index_player = counter;
                            }
                        }
                    }
                }
            }            

            if (col)
            {
                // A tie between monster and player distance falls to the player branches.
                if (closest < closest_player)
                {
                    monsters[index].health -= projectile.direct_damage;
                    monsters[index].hit = true;
                    if (monsters[index].health <= 0)
                    {
                        players[projectile.parent].killed_monster(monsters[index].value);
                        monster_death_02.Play(info.effects_volume, 0.0f, 0.0f);
                    }
                }
                else if (projectile.instakill_player_if_direct_hit == true)
                {
                    if (dev_mode.players_can_hurt_each_other)
                    {
                        players[index_player].hit = true;
                        players[index_player].health = 0;
                        // A direct hit with instakill sets health to 0 and credits the kill,
                        // regardless of damage.
                        players[projectile.parent].killed_player(players[index_player].value);
                    }
                }
                else
                {
                    if (dev_mode.players_can_hurt_each_other)
                    {
                        players[index_player].hit = true;
                        // Direct damage to players is scaled by player_damage_mod and truncated.
                        players[index_player].health -= (int)(projectile.direct_damage * projectile.player_damage_mod);

                        if (players[index_player].health <= 0)
                            players[projectile.parent].killed_player(players[index_player].value);
                    }
                }

                projectile.fired = false;
                shot_ended = true;
                // The projectile is moved to the contact point so that both the blast and the
                // splash centre start there, not at the end of the step.
                projectile.pos = col_at;

                // The first idle slot of the 30 blasts is used. If all are busy no blast is shown,
                // but the splash below still applies.
                for (int counter = 0; counter < max_blasts; counter++) // find a free one
                {
                    if (!blasts[counter].exploding && !blasts[counter].just_exploded) // found!
                    {
                        blasts[counter].pos = projectile.pos;
                        blasts[counter].just_exploded = true;

                        break;
                    }
                }
            }
            else if (hit_ground)
            {
                projectile.pos = my_new_pos;
                projectile.fired = false;
                shot_ended = true;

                for (int counter = 0; counter < max_blasts; counter++) // find a free one
                {
                    if (!blasts[counter].exploding && !blasts[counter].just_exploded) // found!
                    {
                        blasts[counter].pos = projectile.pos;
                        blasts[counter].just_exploded = true;
                        break;
                    }
                }
            }

            if (projectile.fired)
            {
                projectile.pos = my_new_pos;
                projectile.distance_travelled += projectile.speed;

                if (projectile.distance_travelled >= projectile.range)
                {
                    projectile.fired = false;
                    shot_ended = true;

                    for (int counter = 0; counter < max_blasts; counter++) // find a free one
                    {
                        if (!blasts[counter].exploding && !blasts[counter].just_exploded) // found!
                        {
                            blasts[counter].pos = projectile.pos;
                            blasts[counter].just_exploded = true;

                            break;
                        }
                    }
                }
            }

            // Splash runs for every way a shot ends: a direct hit, the ground or the end of its
            // range. It is centred on projectile.pos, which has already been moved to the end
            // point.
            if (shot_ended)
            {
                explosion_01.Play(info.effects_volume, 0.0f, 0.0f);

                projectile.area_of_effect.Center = projectile.pos;

                for (int counter = 0; counter < max_monsters; counter++)
                {
                    float temp_dist;
                    if (monsters[counter].alive && monsters[counter].health > 0)
                    {
                        temp_dist = geometryHelper.get_distance(projectile.pos, monsters[counter].position);

                        if (temp_dist <= projectile.blast_radius)
                        {
                            monsters[counter].hit = true;

                            // lame but ok
                            float dr = projectile.splash_damage * (temp_dist / projectile.blast_radius);

                            // dr is truncated before subtracting, so a fractional falloff rounds
                            // the damage up by less than 1.
                            monsters[counter].health -= projectile.splash_damage - (int)dr;

                            if (monsters[counter].health <= 0)
                            {
                                players[projectile.parent].killed_monster(monsters[counter].value);

                                monster_death_02.Play(info.effects_volume, 0.0f, 0.0f);
                            }
                        }
                    }
                }
                
                // and then to the players, if they are turned on
                if (dev_mode.player_can_hurt_self_with_rockets || dev_mode.players_can_hurt_each_other)
                {
                    for (int counter = 0; counter < num_of_players; counter++)
                    {
                        float temp_dist;
                        
                        if (players[counter].alive && players[counter].health > 0)
                        {
                            temp_dist = geometryHelper.get_distance(projectile.pos, players[counter].position);

                            if (temp_dist <= projectile.blast_radius)
                            {
                                // checking to see if they hurt each other
                                if(dev_mode.players_can_hurt_each_other || counter == players[projectile.parent].array_number)
                                {
                                    players[counter].hit = true;

                                    // With splash 100, radius 10 and distance 4, dr is 40, so 60
                                    // is taken before the player modifier is applied.
                                    float dr = projectile.splash_damage * (temp_dist / projectile.blast_radius);

                                    // This is the same falloff as for monsters, then scaled by
                                    // player_damage_mod. The cast truncates, so a scaled result
                                    // below 1 does no damage.
                                    players[counter].health -= (int)((projectile.splash_damage - (int)dr) * projectile.player_damage_mod);

                                    if (players[counter].health <= 0)
                                    {
                                        // A splash that kills the shooter counts as a self-kill,
                                        // not a player kill.
                                        if (counter != players[projectile.parent].array_number)
                                        {
                                            players[projectile.parent].killed_player(players[counter].value);
                                        }
                                        else // the projectile force killed the owner
                                        {
                                            players[projectile.parent].killed_self();
                                        }
                                    }
                                }
                            }
                        }
                    }                    
                } // end of player dmg from rocket splash
            }
        }

        void fire_projectile (Player player, Camera camera)
        {
            Matrix rot_mat;
            Vector3 vec;
            Vector3 pos;

            if (player.weapons[player.weapon_equipped].time_until_fire_ready <= 0)
            {
                // Yaw is turned half a circle and pitch is negated so that Forward maps onto the
                // view direction.
                rot_mat = Matrix.CreateFromYawPitchRoll(player.rot.Y + (float)Math.PI, -player.rot.X, 0);

                vec = Vector3.Transform(Vector3.Forward, rot_mat);

                vec.Normalize();

                // Shots start at the camera, not the player's body.
                pos = camera.pos;

                // find a free projectile
                for (int counter = 0; counter < player.max_projectiles; counter++)
                {
                    if (!player.projectiles[counter].fired)
                    {
                        player.projectiles[counter].pos = pos;
                        player.projectiles[counter].vector = vec;
                        player.projectiles[counter].rotation = player.rot;
                        player.projectiles[counter].fired = true;
                        player.projectiles[counter].direct_damage = player.weapons[player.weapon_equipped].direct_damage;
                        player.projectiles[counter].splash_damage = player.weapons[player.weapon_equipped].splash_damage;
                        // The player's index is passed to the projectile as its parent.
                        player.projectiles[counter].fire(player.array_number);

                        weapons_fire[player.weapons[player.weapon_equipped].fire_sound].Play(info.effects_volume, 0.0f, 0.0f);
                        player.add_vibration(player.weapons[player.weapon_equipped].vibration_power);
                        break;
                    }
                }

                // just_fired is set whenever the weapon was ready, even if no free projectile slot
                // was found.
                player.weapons[player.weapon_equipped].just_fired = true;
            }
        }
    }
}
