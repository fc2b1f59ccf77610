/*
 * Resolves weapon fire, bomb blasts, overlap tests and the spawning of monsters and pickups, all
 * on arrays shared across Game1: monsters, players, pickups and collision_models, plus the
 * wave_manager counters. Each of the three fire methods reads the equipped weapon through
 * player.weapons[player.weapon_equipped] and acts only when time_until_fire_ready is zero or
 * below. It then plays the fire sound, adds vibration, tests targets and subtracts health, calling
 * killed_monster or killed_player once health drops to zero or less. Hits set the shared
 * bullet_hit flag and distance_from_last_hit_target. Placement code fills free slots at random
 * positions within bounds, rerolling while the collision helpers report overlap.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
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
        #region Weapons
        /// <summary>
        /// Sweeps a growing chain of spheres out from the camera along the aim direction instead of
        /// casting a ray. Each step damages every live monster whose hitbox the current sphere
        /// touches, then advances. A monster that overlaps the spheres of several steps takes
        /// damage at each of those steps. The loop only moves toward range when the blast radius is
        /// positive, because step_blast_radius grows by that radius.
        /// </summary>
        private void fire_shotgun_alt(Player player, Camera camera)
        {
            if (player.weapons[player.weapon_equipped].time_until_fire_ready <= 0)
            {
                // SoundEffect.Play takes volume, pitch and pan, so this plays at the effects
                // volume with no pitch shift, centred.
                weapons_fire[player.weapons[player.weapon_equipped].fire_sound].Play(info.effects_volume, 0f, 0f);
                player.weapons[player.weapon_equipped].just_fired = true;
                player.add_vibration(player.weapons[player.weapon_equipped].vibration_power);

                float step_blast_radius = 0.0f;
                // Adding Pi to the yaw and negating the pitch turns Vector3.Forward into the
                // player's aim direction. The normalized result is a unit vector, so scaling it by
                // a radius or range gives a point exactly that far from the camera.
                Matrix gun_mat = Matrix.CreateFromYawPitchRoll(player.rot.Y + MathHelper.Pi, -player.rot.X, 0);
                Vector3 norm_gun_mat = Vector3.Normalize(Vector3.Transform(Vector3.Forward, gun_mat));

                // The first sphere is placed one radius along the aim from the camera, so its near
                // edge sits at the camera position.
                player.weapons[player.weapon_equipped].blast_area_of_effect.Radius =
                    player.weapons[player.weapon_equipped].start_shotgun_blast_radius;
                player.weapons[player.weapon_equipped].blast_area_of_effect.Center =
                    camera.pos + norm_gun_mat * player.weapons[player.weapon_equipped].blast_area_of_effect.Radius;

                // step_blast_radius is the distance travelled so far. It is also the distance that
                // damage falloff is measured against below.
                while (step_blast_radius < player.weapons[player.weapon_equipped].range)
                {
                    for (int i = 0; i < max_monsters; i++)
                    {
                        // Monsters still flagged alive but with health at zero or less are
                        // skipped, so a monster that has just been killed is not struck again.
                        if (monsters[i].alive && monsters[i].health > 0)
                        {
                            if (player.weapons[player.weapon_equipped].blast_area_of_effect.Intersects(monsters[i].hitboxAABB))
                            {
                                bullet_hit = true;
                                // This is overwritten on each hit, so after the sweep it holds the
                                // step distance of the last monster hit.
                                player.distance_from_last_hit_target = step_blast_radius;

                                // Falloff scales linearly past damage_fall_off_start. For example,
                                // with direct_damage 50, start 10 and rate 2, a hit at step 15
                                // gives a falloff total of 10, so the monster loses 40.
                                if (step_blast_radius > player.weapons[player.weapon_equipped].damage_fall_off_start)
                                {
                                    float damage_fall_off_total = ((player.weapons[player.weapon_equipped].damage_fall_off_rate) *
                                       (step_blast_radius - player.weapons[player.weapon_equipped].damage_fall_off_start));

                                    // The falloff is truncated to int before the comparison. Once
                                    // it reaches direct_damage, the monster is neither damaged nor
                                    // marked hit.
                                    if (player.weapons[player.weapon_equipped].direct_damage > (int)(damage_fall_off_total))
                                    {
                                        monsters[i].health -= (player.weapons[player.weapon_equipped].direct_damage - (int)(damage_fall_off_total));
                                        monsters[i].hit = true;

                                        if (monsters[i].health <= 0)
                                        {
                                            // The kill is credited whenever health ends at zero or
                                            // below after this hit.
                                            player.killed_monster(monsters[i].value);

                                            monster_death_02.Play(info.effects_volume, 0f, 0f);
                                        }
                                    }
                                }
                                else
                                {
                                    monsters[i].health -= player.weapons[player.weapon_equipped].direct_damage;
                                    monsters[i].hit = true;

                                    if (monsters[i].health <= 0)
                                    {
                                        player.killed_monster(monsters[i].value);

                                        monster_death_02.Play(info.effects_volume, 0f, 0f);
                                    }
                                }
                            }
                        }
                    }

                    // The distance advances by the current radius before
                    // update_shotgun_blast_radius runs. The centre then moves by the radius as it
                    // stands after that update.
                    step_blast_radius += player.weapons[player.weapon_equipped].blast_area_of_effect.Radius;
                    player.weapons[player.weapon_equipped].update_shotgun_blast_radius(step_blast_radius);
                    player.weapons[player.weapon_equipped].blast_area_of_effect.Center +=
                        norm_gun_mat * player.weapons[player.weapon_equipped].blast_area_of_effect.Radius;
                }
            }
        }
        /// <summary>
        /// Casts one segment per pellet, each turned by that pellet's pellets_offset entry (X adds
        /// to the pitch, Y to the yaw). Every pellet tests every live monster on its own, with no
        /// nearest-target choice. One pellet can therefore damage several monsters along its line,
        /// and several pellets can damage the same monster. All targets are tested against
        /// collision_models[0].
        /// </summary>
        private void fire_shotgun(Player player, Camera camera)
        {
            if (player.weapons[player.weapon_equipped].time_until_fire_ready <= 0)
            {
                weapons_fire[player.weapons[player.weapon_equipped].fire_sound].Play(info.effects_volume, 0f, 0f);
                player.add_vibration(player.weapons[player.weapon_equipped].vibration_power);

                // num_of_pellets must not exceed the length of pellets_offset, since
                // pellets_offset[j] is read for each pellet.
                for (int j = 0; j < player.weapons[player.weapon_equipped].num_of_pellets; j++)
                {
                    Matrix gun_mat = Matrix.CreateFromYawPitchRoll(player.rot.Y + player.weapons[player.weapon_equipped].pellets_offset[j].Y + MathHelper.Pi,
                        -(player.rot.X + player.weapons[player.weapon_equipped].pellets_offset[j].X), 0);
                    Vector3 norm_gun_mat = Vector3.Normalize(Vector3.Transform(Vector3.Forward, gun_mat));

                    // The segment runs from camera.pos to the point range units along this
                    // pellet's direction.
                    Vector3 ray = camera.pos + norm_gun_mat * player.weapons[player.weapon_equipped].range;

                    Vector3 result1, result2;

                    // In this dev mode, pellet j moves monster slot j to the end of its segment.
                    // That needs at least num_of_pellets monster slots.
                    if (dev_mode.shotgun_monster_spawner_enabled)
                    {
                        monsters[j].position = ray;
                    }

                    // These locals are reused for each target in the loops below. PointIntersect
                    // writes dist2, result1 and result2 through out parameters.
                    Vector3 rel_start = new Vector3(0, 0, 0);
                    Vector3 rel_end = new Vector3(0, 0, 0);
                    Vector3 local_start = new Vector3(0, 0, 0);
                    Vector3 local_end = new Vector3(0, 0, 0);
                    float dist2 = 0;
                    result1 = new Vector3(0, 0, 0);
                    result2 = new Vector3(0, 0, 0);
                    for (int i = 0; i < max_monsters; i++)
                    {
                        if (monsters[i].alive && monsters[i].health > 0)
                        {
                            // The segment is moved into the monster's local frame: it is made
                            // relative to the monster's position, then rotated by the negated
                            // monster angles. The pitch also carries an extra -PiOver2 term. This
                            // lets the shared collision model be tested without transforming the
                            // model itself.
                            rel_start = camera.pos - monsters[i].position;
                            rel_end = ray - monsters[i].position;

                            Matrix rotation = Matrix.CreateFromYawPitchRoll(-monsters[i].rot.Y,
                                -monsters[i].rot.X - MathHelper.PiOver2, -monsters[i].rot.Z);

                            local_start = Vector3.Transform(rel_start, rotation);
                            local_end = Vector3.Transform(rel_end, rotation);

                            // dist2 receives the hit distance. The falloff below measures against
                            // it, in the same way as the sphere step distance in fire_shotgun_alt.
                            if (collision_models[0].PointIntersect(local_start, local_end, out dist2, out result1, out result2))
                            {
                                bullet_hit = true;
                                player.distance_from_last_hit_target = dist2;

                                if (dist2 > player.weapons[player.weapon_equipped].damage_fall_off_start)
                                {
                                    float damage_fall_off_total = ((player.weapons[player.weapon_equipped].damage_fall_off_rate) *
                                       (dist2 - player.weapons[player.weapon_equipped].damage_fall_off_start));

                                    // As in the sweep version, falloff that reaches or passes
                                    // direct_damage leaves the target untouched and unmarked.
                                    if (player.weapons[player.weapon_equipped].direct_damage > (int)(damage_fall_off_total))
                                    {
                                        monsters[i].health -= (player.weapons[player.weapon_equipped].direct_damage - (int)(damage_fall_off_total));
                                        monsters[i].hit = true;

                                        if (monsters[i].health <= 0)
                                        {
                                            player.killed_monster(monsters[i].value);

                                            monster_death_02.Play(info.effects_volume, 0f, 0f);
                                        }
                                    }
                                }
                                else
                                {
                                    monsters[i].health -= player.weapons[player.weapon_equipped].direct_damage;
                                    monsters[i].hit = true;

                                    if (monsters[i].health <= 0)
                                    {
                                        player.killed_monster(monsters[i].value);

                                        monster_death_02.Play(info.effects_volume, 0f, 0f);
                                    }
                                }
                            }
                        }
                    }

                    // Pellets reach other players only when this dev flag is set. The shooter is
                    // excluded by comparing array_number with the slot index.
                    if (dev_mode.players_can_hurt_each_other)
                    {
                        for (int i = 0; i < num_of_players; i++)
                        {
                            if (players[i].alive && players[i].health > 0 && player.array_number != i)
                            {
                                rel_start = camera.pos - players[i].position;
                                rel_end = ray - players[i].position;

                                // Players are rotated by yaw and roll only, with the pitch held at
                                // zero and no quarter-turn offset, before the same
                                // collision_models[0] test.
                                Matrix rotation = Matrix.CreateFromYawPitchRoll(-players[i].rot.Y,
                                    0, -players[i].rot.Z);

                                local_start = Vector3.Transform(rel_start, rotation);
                                local_end = Vector3.Transform(rel_end, rotation);

                                if (collision_models[0].PointIntersect(local_start, local_end, out dist2, out result1, out result2))
                                {
                                    bullet_hit = true;
                                    player.distance_from_last_hit_target = dist2;

                                    if (dist2 > player.weapons[player.weapon_equipped].damage_fall_off_start)
                                    {
                                        float damage_fall_off_total = ((player.weapons[player.weapon_equipped].damage_fall_off_rate) *
                                           (dist2 - player.weapons[player.weapon_equipped].damage_fall_off_start));

                                        if (player.weapons[player.weapon_equipped].direct_damage > (int)(damage_fall_off_total))
                                        {
                                            players[i].health -= (player.weapons[player.weapon_equipped].direct_damage - (int)(damage_fall_off_total));
                                            players[i].hit = true;

                                            if (players[i].health <= 0)
                                            {
                                                // Player kills are credited through killed_player,
                                                // and no death sound is played here.
                                                player.killed_player(players[i].value);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        players[i].health -= player.weapons[player.weapon_equipped].direct_damage;
                                        players[i].hit = true;

                                        if (players[i].health <= 0)
                                        {
                                            player.killed_player(players[i].value);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // just_fired is set once, after all pellets have been resolved.
                player.weapons[player.weapon_equipped].just_fired = true;
            }
        }
        /// <summary>
        /// Kills every live monster whose position lies within bomb_effect_scale of the player,
        /// with the boundary included. Health is set straight to zero, so no damage or falloff
        /// rules apply, and each kill plays the death sound and credits its value. No readiness
        /// timer is checked here.
        /// </summary>
        private void update_bomb(Player player)
        {
            for (int i = 0; i < max_monsters; i++)
            {
                if (monsters[i].alive && monsters[i].health > 0)
                {
                    if (geometryHelper.get_distance(monsters[i].position, player.position) <= player.bomb_effect_scale)
                    {
                        monsters[i].health = 0;
                        monsters[i].hit = true;
                        monster_death_02.Play(info.effects_volume, 0f, 0f);
                        player.killed_monster(monsters[i].value);
                    }
                }
            }
        }
        /// <summary>
        /// Counts live monsters within radius of pos, boundary included. For example, with monsters
        /// at distances 3, 5 and 8 and a radius of 5, it returns 2. It returns 0 when the radius is
        /// negative or no monster qualifies.
        /// </summary>
        private int count_num_of_enemies_around_point(Vector3 pos, float radius)
        {
            int ret = 0;

            for (int i = 0; i < max_monsters; i++)
            {
                if (monsters[i].alive && monsters[i].health > 0)
                {
                    if (geometryHelper.get_distance(pos, monsters[i].position) <= radius)
                    {
                        ret++;
                    }
                }
            }

            return ret;
        }
        /// <summary>
        /// Hitscan fire with one target per shot. It finds the nearest monster hit and the nearest
        /// other player hit separately, then applies damage only to the closer of the two. No
        /// falloff is applied here; the target loses direct_damage in full.
        /// </summary>
        private void fire_weapon(Player player, Camera camera)
        {
            if (player.weapons[player.weapon_equipped].time_until_fire_ready <= 0)
            {
                weapons_fire[player.weapons[player.weapon_equipped].fire_sound].Play(info.effects_volume, 0f, 0f);
                Matrix gun_mat = Matrix.CreateFromYawPitchRoll(player.rot.Y + MathHelper.Pi, -player.rot.X, 0);
                player.add_vibration(player.weapons[player.weapon_equipped].vibration_power);

                Vector3 norm_gun_mat = Vector3.Normalize(Vector3.Transform(Vector3.Forward, gun_mat));

                Vector3 ray = camera.pos + norm_gun_mat * player.weapons[player.weapon_equipped].range;

                // closest and closest_p2 start at float.MaxValue, so any real hit replaces them. A
                // side with no hits stays at MaxValue and cannot win the comparison below.
                bool hit = false;
                int monster_id = 0, player_id = 0;
                float closest = float.MaxValue, closest_p2 = float.MaxValue;
                float dist = 0;

                Vector3 result1, result2;

                Vector3 rel_start = new Vector3(0, 0, 0);
                Vector3 rel_end = new Vector3(0, 0, 0);

                Vector3 local_start = new Vector3(0, 0, 0);
                Vector3 local_end = new Vector3(0, 0, 0);

                for (int i = 0; i < max_monsters; i++)
                {
                    if (monsters[i].alive && monsters[i].health > 0)
                    {
                        rel_start = camera.pos - monsters[i].position;
                        rel_end = ray - monsters[i].position;

                        Matrix rotation = Matrix.CreateFromYawPitchRoll(-monsters[i].rot.Y,
                            -monsters[i].rot.X - MathHelper.PiOver2, -monsters[i].rot.Z);

                        local_start = Vector3.Transform(rel_start, rotation);
                        local_end = Vector3.Transform(rel_end, rotation);

                        // Unlike the shotgun, each monster is tested against its own
                        // collision_model entry.
                        if (collision_models[monsters[i].collision_model].PointIntersect
                            (local_start, local_end, out dist, out result1, out result2))
                        {
                            bullet_hit = true;
                            hit = true;
                            
                            if (dist < closest)
                            {
                                monster_id = i;
                                closest = dist;
                            }
                        }

                        // For these statues, the same model is tested a second time with the
                        // segment measured from a point 2 units above the monster's position. A
                        // hit on either copy counts, and the nearer distance is kept.
                        if (monsters[i].is_an_aztec_statue)
                        {
                            rel_start = camera.pos - (monsters[i].position + new Vector3(0.0f, 2.0f, 0.0f));
                            rel_end = ray - (monsters[i].position + new Vector3(0.0f, 2.0f, 0.0f));

                            rotation = Matrix.CreateFromYawPitchRoll(-monsters[i].rot.Y,
                                -monsters[i].rot.X - MathHelper.PiOver2, -monsters[i].rot.Z);

                            local_start = Vector3.Transform(rel_start, rotation);
                            local_end = Vector3.Transform(rel_end, rotation);

                            if (collision_models[monsters[i].collision_model].PointIntersect
                                (local_start, local_end, out dist, out result1, out result2))
                            {
                                bullet_hit = true;
                                hit = true;

                                if (dist < closest)
                                {
                                    monster_id = i;
                                    closest = dist;
                                }
                            }
                        }
                    }
                }

                // Other players are always tested here, even when player damage is off, so that a
                // nearer player can block the shot.
                for (int i = 0; i < num_of_players; i++)
                {
                    if (players[i].alive && players[i].health > 0 && player.array_number != i)
                    {
                        rel_start = camera.pos - players[i].position;
                        rel_end = ray - players[i].position;

                        Matrix rotation = Matrix.CreateFromYawPitchRoll(-players[i].rot.Y,
                             0, -players[i].rot.Z);

                        local_start = Vector3.Transform(rel_start, rotation);
                        local_end = Vector3.Transform(rel_end, rotation);

                        if (collision_models[0].PointIntersect(local_start, local_end, out dist, out result1, out result2))
                        {
                            bullet_hit = true;
                            hit = true;

                            if (dist < closest_p2)
                            {
                                player_id = i;
                                closest_p2 = dist;
                            }
                        }
                    }
                }

                if (hit)
                {
                    // The comparison is strict, so a tie goes to the monster. If a player is
                    // nearer while dev_mode.players_can_hurt_each_other is off, the shot is spent:
                    // bullet_hit and the distance are set, but nothing is damaged.
                    if (closest_p2 < closest)
                    {
                        player.distance_from_last_hit_target = closest_p2;

                        if (dev_mode.players_can_hurt_each_other)
                        {
                            players[player_id].health -= player.weapons[player.weapon_equipped].direct_damage;
                            players[player_id].hit = true;

                            if (players[player_id].health <= 0)
                            {
                                player.killed_player(players[player_id].value);
                            }
                        }
                    }
                    else
                    {
                        // monster_id is only used here when a monster was hit. If only players
                        // were hit, closest stays at MaxValue and the player branch runs instead.
                        monsters[monster_id].health -= player.weapons[player.weapon_equipped].direct_damage;
                        monsters[monster_id].hit = true;
                        player.distance_from_last_hit_target = closest;

                        if (monsters[monster_id].health <= 0)
                        {
                            player.killed_monster(monsters[monster_id].value);

                            monster_death_02.Play(info.effects_volume, 0f, 0f);
                        }
                    }
                }

                // just_fired is set even on a miss, as long as the weapon was ready.
                player.weapons[player.weapon_equipped].just_fired = true;
            }
        }
        #endregion

        /// <summary>
        /// Tests the fixed testRayStart/testRayEnd segment against collision_models[0] with no
        /// transform into a local frame. This method only ever sets testRayHit to true, so once set
        /// it stays set until something else clears it.
        /// </summary>
        private void collisions_test()
        {
            float dist = 0;
            Vector3 result1, result2;

            if (collision_models[0].PointIntersect(testRayStart, testRayEnd, out dist, out result1, out result2))
            {
                testRayHit = true;
            }
        }

        /// <summary>
        /// Places the first-person weapon model. The direction comes only from rot_offset_view_mdl
        /// rotated by the player's yaw and pitch, with reload_and_change_offset added to the pitch.
        /// Because the vector is normalized, its length is discarded, and the distance from the
        /// camera comes only from offset_view_mdl. The negation puts the model on the opposite side
        /// of that rotated direction.
        /// </summary>
        private Vector3 get_pistol_pos_view_mdl(Player player, Camera camera)
        {
            Matrix cam_rot = Matrix.CreateFromYawPitchRoll(player.rot.Y, player.rot.X +
                player.weapons[player.weapon_equipped].reload_and_change_offset, 0);

            return camera.pos + Vector3.Normalize(Vector3.Transform(player.weapons[player.weapon_equipped].rot_offset_view_mdl, cam_rot)) *
                -player.weapons[player.weapon_equipped].offset_view_mdl;
        }
        /// <summary>
        /// Uses the same construction as the view-model position, with the muzzle's own direction
        /// vector and distance, so the flash follows the same pitch offset during reload or weapon
        /// change.
        /// </summary>
        private Vector3 get_muzzle_flash_pos(Player player, Camera camera)
        {
            Matrix cam_rot = Matrix.CreateFromYawPitchRoll(player.rot.Y, player.rot.X +
               player.weapons[player.weapon_equipped].reload_and_change_offset, 0);

            return camera.pos + Vector3.Normalize
                (Vector3.Transform(player.weapons[player.weapon_equipped].muzzle_rot_offset_view_mdl, cam_rot)) * -player.weapons[player.weapon_equipped].muzzle_offset;
        }
        /// <summary>
        /// For the external model, the pitch is not adjusted by reload_and_change_offset. Instead,
        /// height_offset_external is added on Y before the rotated, normalized offset is applied.
        /// </summary>
        private Vector3 get_pistol_pos_external_mdl(Player player, Camera camera)
        {
            Matrix cam_rot = Matrix.CreateFromYawPitchRoll(player.rot.Y, player.rot.X, 0);

            return camera.pos + new Vector3(0.0f, player.weapons[player.weapon_equipped].height_offset_external, 0.0f) 
                + Vector3.Normalize(Vector3.Transform(player.weapons[player.weapon_equipped].rot_offset_external_mdl, cam_rot)) * -player.weapons[player.weapon_equipped].offset_external_mdl;
        }
        /// <summary>
        /// The external muzzle flash uses the same construction as the external weapon position,
        /// with the muzzle direction and distance fields.
        /// </summary>
        private Vector3 get_muzzle_flash_pos_external(Player player, Camera camera)
        {
            Matrix cam_rot = Matrix.CreateFromYawPitchRoll(player.rot.Y, player.rot.X, 0);

            return camera.pos + new Vector3(0.0f, player.weapons[player.weapon_equipped].height_offset_external, 0.0f) 
                + Vector3.Normalize(Vector3.Transform(player.weapons[player.weapon_equipped].muzzle_rot_offset_external_mdl, cam_rot)) * -player.weapons[player.weapon_equipped].muzzle_offset_external;
        }

        /// <summary>
        /// Returns true on the first overlap between the player's large_box and an alive monster's
        /// collision_box, or another alive player's bounding box. Monsters are checked by the alive
        /// flag only, so one with zero health but still alive still blocks. Players are scanned
        /// only in multiplayer, excluding this player by array_number.
        /// </summary>
        private bool player_colliding_with_anybody(Player player)
        {
            for (int i = 0; i < max_monsters; i++)
            {
                if (monsters[i].alive)
                {
                    if (player.large_box.Intersects(monsters[i].collision_box))
                    {
                        return true;
                    }
                }
            }

            if (num_of_players > 1)
            {
                for (int i = 0; i < num_of_players; i++)
                {
                    if (players[i].alive && player.array_number != i)
                    {
                        if (player.large_box.Intersects(players[i].AABB_bounding_box))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }
        /// <summary>
        /// Checks a pickup's sphere against every other active pickup and every alive player.
        /// Monsters are not checked. Self-exclusion compares pickup.ID with the slot index, so ID
        /// must equal the pickup's index in pickups.
        /// </summary>
        private bool Pickup_colliding_with_anything(PickUp pickup)
        {
            for (int i = 0; i < max_pickups; i++)
            {
                if (pickups[i].active && pickup.ID != i)
                {
                    if (pickup.sphere.Intersects(pickups[i].sphere))
                    {
                        return true;
                    }
                }
            }

            for (int i = 0; i < num_of_players; i++)
            {
                if (players[i].alive)
                {
                    if (pickup.sphere.Intersects(players[i].AABB_bounding_box))
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        /// <summary>
        /// Checks the monster's outer_box against other alive monsters' collision_box and every
        /// alive player's box. As with pickups, the monster's ID must equal its slot index, or it
        /// would collide with itself and never report clear.
        /// </summary>
        private bool NPC_colliding_with_anybody(NPC monster)
        {
            for (int i = 0; i < max_monsters; i++)
            {
                if (monsters[i].alive && monster.ID != i)
                {
                    if (monster.outer_box.Intersects(monsters[i].collision_box))
                    {
                        return true;
                    }
                }
            }

            for (int i = 0; i < num_of_players; i++)
            {
                if (players[i].alive)
                {
                    if (monster.outer_box.Intersects(players[i].AABB_bounding_box))
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        /// <summary>
        /// Tries up to 10 random X/Z spots inside map.teleport_limits and keeps the first that
        /// collides with nothing; Y is left unchanged. The limits are truncated to int, and
        /// Random.Next excludes its upper bound. If all 10 tries collide, the monster stays at the
        /// last spot tried. The sound plays and has_teleported is set in either case.
        /// </summary>
        private void teleport_npc(NPC monst)
        {
            int attempts = 10;
            teleport.Play(info.effects_volume, 0f, 0f);

            for (int i = 0; i < attempts; i++)
            {
                monst.position.X = rand.Next((int)map.teleport_limits.Min.X, (int)map.teleport_limits.Max.X);
                monst.position.Z = rand.Next((int)map.teleport_limits.Min.Z, (int)map.teleport_limits.Max.Z);
                // updateColbox must run after moving the monster, or the overlap test would use
                // the old box.
                monst.updateColbox();

                if (!NPC_colliding_with_anybody(monst))
                {
                    monst.has_teleported = true;
                    return;
                }
            }

            monst.has_teleported = true;
        }
        /// <summary>
        /// Score cubes must stay within map.limits, while other monsters may roam as far as
        /// map.limits_outer. A monster with no overlap with its region has its health set to zero.
        /// alive is not changed and killed_monster is not called, so the player is not credited for
        /// these.
        /// </summary>
        private void check_monsters_are_with_in_map_limits()
        {
            for (int i = 0; i < max_monsters; i++)
            {
                if (monsters[i].alive)
                {
                    if (monsters[i].is_a_score_cube)
                    {
                        if (!monsters[i].collision_box.Intersects(map.limits))
                        {
                            monsters[i].health = 0;
                        }
                    }
                    else
                    {
                        if (!monsters[i].collision_box.Intersects(map.limits_outer))
                        {
                            monsters[i].health = 0;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Fills free monster slots from the wave_manager queues until all three counters reach
        /// zero. Regular monsters are spawned first, then 500-point cubes, then 100-point cubes.
        /// For each slot, it chooses a model, enforces the per-wave minimums for the three special
        /// types, resets and places the monster, rerolls its position until it is clear, and gives
        /// non-cube monsters a target.
        /// </summary>
        private void place_monsters()
        {
            // Once a type's spawned count reaches its wave maximum, its flag turns true and stays
            // true for the rest of this call. All three flags are passed to random_num_with_gaps.
            bool flying_saucer = false, eyeball = false, aztec_statue = false;
            if (wave_manager.monsters_waiting_to_spawn + wave_manager.one_hundred_score_cubes_waiting_to_spawn
                + wave_manager.five_hundred_score_cubes_waiting_to_spawn > 0)
            {
                for (int i = 0; i < max_monsters; i++)
                {
                    // A slot is reused only when its monster is neither alive nor in its just_died
                    // state.
                    if (!monsters[i].alive && !monsters[i].just_died)
                    {
                        int model_picked = 0;

                        if (wave_manager.monsters_waiting_to_spawn > 0)
                        {
                            if (!flying_saucer)
                            {
                                if (wave_manager.number_of_flying_saucers_spawned_this_wave >=
                                    wave_manager.waves[wave_manager.current_wave].max_flying_saucers)
                                {
                                    flying_saucer = true;
                                }
                            }
                            if (!eyeball)
                            {
                                if (wave_manager.number_of_eyeballs_spawned_this_wave >=
                                    wave_manager.waves[wave_manager.current_wave].max_eyeballs)
                                {
                                    eyeball = true;
                                }
                            }
                            if (!aztec_statue)
                            {
                                if (wave_manager.number_of_aztec_statues_spawned_this_wave >=
                                    wave_manager.waves[wave_manager.current_wave].max_aztec_statues)
                                {
                                    aztec_statue = true;
                                }
                            }

                            // Ordinary picks are drawn through random_num_with_gaps over the range
                            // starting at 0 and bounded by max_non_score_cube_monsters, which is
                            // also the model index for a 100-point cube.
                            model_picked = rand_with_gaps.random_num_with_gaps(0, max_non_score_cube_monsters,
                                flying_saucer, eyeball, aztec_statue);
                            wave_manager.monsters_waiting_to_spawn--;
                        }
                        else
                        {
                            if (wave_manager.five_hundred_score_cubes_waiting_to_spawn > 0)
                            {
                                // 500-point cubes use model 19, and they drain before any
                                // 100-point cubes.
                                model_picked = 19;
                                wave_manager.five_hundred_score_cubes_waiting_to_spawn--;
                            }
                            else if (wave_manager.one_hundred_score_cubes_waiting_to_spawn > 0)
                            {
                                model_picked = max_non_score_cube_monsters;
                                wave_manager.one_hundred_score_cubes_waiting_to_spawn--;
                            }
                        }

                        // This dev mode assigns each slot's own index as its model, wrapping to 0
                        // at max_models_monsters. The minimum-quota step below can still replace
                        // that choice.
                        if (dev_mode.one_of_each_npc_type)
                        {
                            model_picked = i;

                            if (model_picked >= max_models_monsters)
                            {
                                model_picked = 0;
                            }
                        }

                        // Quotas apply only to non-cube picks. Each quota rises in step with the
                        // wave's progress: min times current_mini_wave / num_of_mini_waves. For
                        // example, with min_flying_saucers 4 at mini wave 2 of 4, the quota is 2,
                        // so if only 1 has spawned this one is forced to model 15. The float cast
                        // keeps 2/4 from truncating to 0.
                        if (model_picked != max_non_score_cube_monsters && model_picked != 19)
                        {
                            if (wave_manager.waves[wave_manager.current_wave].current_mini_wave >= 0)
                            {
                                if (wave_manager.number_of_flying_saucers_spawned_this_wave <
                                    wave_manager.waves[wave_manager.current_wave].min_flying_saucers *
                                    ((float)wave_manager.waves[wave_manager.current_wave].current_mini_wave /
                                    wave_manager.waves[wave_manager.current_wave].num_of_mini_waves))
                                {
                                    // Saucers are checked before eyeballs, and eyeballs before
                                    // statues, so only the first unmet quota is forced for this
                                    // slot.
                                    model_picked = 15;
                                }
                                else if (wave_manager.number_of_eyeballs_spawned_this_wave < wave_manager.waves[wave_manager.current_wave].min_eyeballs *
                                    ((float)wave_manager.waves[wave_manager.current_wave].current_mini_wave /
                                    wave_manager.waves[wave_manager.current_wave].num_of_mini_waves))
                                {
                                    model_picked = 16;
                                }
                                else if (wave_manager.number_of_aztec_statues_spawned_this_wave < wave_manager.waves[wave_manager.current_wave].min_aztec_statues *
                                    ((float)wave_manager.waves[wave_manager.current_wave].current_mini_wave /
                                    wave_manager.waves[wave_manager.current_wave].num_of_mini_waves))
                                {
                                    model_picked = 17;
                                }
                            }

                            // The per-wave counters increase whether a special model came from the
                            // random pick, the dev override or the forced quota.
                            if (model_picked == 15)
                            {
                                wave_manager.number_of_flying_saucers_spawned_this_wave++;
                            }
                            else if (model_picked == 16)
                            {
                                wave_manager.number_of_eyeballs_spawned_this_wave++;
                            }
                            else if (model_picked == 17)
                            {
                                wave_manager.number_of_aztec_statues_spawned_this_wave++;
                            }
                        }

                        monsters[i].reset();

                        // The two random coordinates come from the X and Y components of the
                        // monster's bounds, and the last argument is a random value from 0 to 4.
                        // reset runs first so the slot starts clean.
                        monsters[i].place(rand.Next((int)monsters[i].bounds_min.X, (int)monsters[i].bounds_max.X),
                            rand.Next((int)monsters[i].bounds_min.Y, (int)monsters[i].bounds_max.Y),
                            model_picked,
                            rand.Next(0, 5));

                        if (monsters[i].is_a_score_cube)
                        {
                            // Score cubes aim roughly toward the mirror of their spawn point
                            // through the origin, scaled by 10, with jitter in [-600, 599]. For
                            // example, a spawn at X 50 targets about X -500.
                            monsters[i].target_pos = new Vector3((-monsters[i].position.X * 10.0f) + rand.Next(-600, 600),
                                monsters[i].position.Y,
                                (-monsters[i].position.Z * 10.0f) + rand.Next(-600, 600));
                        }

                        monsters[i].updateColbox();

                        // The position is rerolled with no limit on attempts. Unlike teleport_npc,
                        // this returns only once a free spot is found.
                        while (NPC_colliding_with_anybody(monsters[i]))
                        {
                            monsters[i].place(rand.Next((int)monsters[i].bounds_min.X, (int)monsters[i].bounds_max.X),
                               rand.Next((int)monsters[i].bounds_min.Y, (int)monsters[i].bounds_max.Y),
                               model_picked,
                               rand.Next(0, 5));
                            monsters[i].updateColbox();
                        }

                        if (!monsters[i].is_a_score_cube)
                        {
                            // Non-cube monsters get a target immediately after placement. Score
                            // cubes keep the target_pos set above.
                            npc_target_acquisition(monsters[i], true);
                        }

                        // Stopping here, once all queues are empty, keeps a later free slot from
                        // being spawned with the default model 0.
                        if ((wave_manager.monsters_waiting_to_spawn + wave_manager.one_hundred_score_cubes_waiting_to_spawn
                            + wave_manager.five_hundred_score_cubes_waiting_to_spawn) <= 0)
                        {
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Puts a pickup of the given type into the first inactive slot. When every slot is already
        /// active, it instead moves the first active pistol pickup to a new spot with the given
        /// type. If every slot is active and none is a pistol, nothing is placed. Each placement is
        /// rerolled, with no limit, until it no longer overlaps another pickup or a player.
        /// </summary>
        private void place_pickup(int type)
        {
            bool score_pickup = false;
            int val;

            if (count_active_pickups() >= max_pickups)
            {
                score_pickup = true;
            }

            // While slots remain free, the first free one is taken and the method returns. The
            // pistol branch can only run when score_pickup is true, that is, when no slot is free.
            for (val = 0; val < max_pickups; val++)
            {
                if (!pickups[val].active)
                {
                    pickups[val].place(rand.Next((int)pickups[val].bounds_min.X, (int)pickups[val].bounds_max.X),
                                        rand.Next((int)pickups[val].bounds_min.Y, (int)pickups[val].bounds_max.Y), type);
                    while (Pickup_colliding_with_anything(pickups[val]))
                    {
                        pickups[val].place(rand.Next((int)pickups[val].bounds_min.X, (int)pickups[val].bounds_max.X),
                                        rand.Next((int)pickups[val].bounds_min.Y, (int)pickups[val].bounds_max.Y), type);
                    }
                    return;
                }
                else if (score_pickup)
                {
                    if (pickups[val].pistol)
                    {
                        pickups[val].place(rand.Next((int)pickups[val].bounds_min.X, (int)pickups[val].bounds_max.X),
                                        rand.Next((int)pickups[val].bounds_min.Y, (int)pickups[val].bounds_max.Y), type);
                        while (Pickup_colliding_with_anything(pickups[val]))
                        {
                            pickups[val].place(rand.Next((int)pickups[val].bounds_min.X, (int)pickups[val].bounds_max.X),
                                            rand.Next((int)pickups[val].bounds_min.Y, (int)pickups[val].bounds_max.Y), type);
                        }
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Returns how many pickup slots are active, from 0 up to max_pickups.
        /// </summary>
        private int count_active_pickups()
        {
            int ret = 0;

            for (int i = 0; i < max_pickups; i++)
            {
                if (pickups[i].active)
                {
                    ret++;
                }
            }

            return ret;
        }
        /// <summary>
        /// When just_completed_last_wave is set, it places the current wave's pickup_spawn_numbers
        /// count for each pickup type, plus one type 3 pickup per player. Otherwise, it places one
        /// pickup whenever the current wave reports a new quarter, with its type drawn as 3 or 4,
        /// since the upper bound of Random.Next is exclusive.
        /// </summary>
        private void place_pickups()
        {
            int i, j;

            if (wave_manager.just_completed_last_wave)
            {
                for (i = 0; i < num_of_pickuptypes; i++)
                {
                    for (j = 0; j < wave_manager.waves[wave_manager.current_wave].pickup_spawn_numbers[i]; j++)
                    {
                        place_pickup(i);
                    }
                }

                for (i = 0; i < num_of_players; i++)
                {
                    place_pickup(3);
                }
            }
            else
            {
                if (wave_manager.waves[wave_manager.current_wave].new_quarter_started())
                {
                    place_pickup(rand.Next(3, 5));
                }
            }
        }
        /// <summary>
        /// Only clears the active flags; positions and types stay until place_pickup places the
        /// slot again.
        /// </summary>
        private void reset_pickups()
        {
            for (int i = 0; i < max_pickups; i++)
            {
                pickups[i].active = false;
            }
        }
    }
}
