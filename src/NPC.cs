/*
 * Holds the state of one enemy, reused across spawns. reset() clears the type flags and stats.
 * place() picks a spawn point away from the centre, sets a type flag from the model number, and
 * calls set_up() to configure health, speed, value, attack kind and collision offsets. Each frame,
 * update() advances the death mist, the teleport, shot or melee cooldowns, the hurt timer and
 * turning; move_to_target() returns a horizontal step, and move() applies velocity and rebuilds
 * the boxes. The cooldowns form a handshake: update sets a ready_ flag once its timer elapses,
 * another party sets fired, attacked or has_teleported, and the next update clears the ready flag
 * and restarts the timer.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using BoxCollider;

namespace Papercraft_Monsters
{
    class NPC
    {
        /// <summary>
        /// These statics are shared by every NPC, so changing one changes the defaults for all of
        /// them.
        /// </summary>
        public static float min_dist_to_target_default = 0.5f;
        public static float max_hurt_time = 8;
        public static float pink_mist_min_scale = 1;
        public static float pink_mist_max_alpha = 1;

        public static int max_health_default = 100;
        public static int max_health_flying_saucer = 10000;
        public static int max_health_aztec_statue = 1000;

        public Vector3 start_pos = Vector3.Zero; //prevents the npc from respawning at a random spawn point on each respawn

        public Vector3 position = Vector3.Zero;
        public Vector3 position_new = Vector3.Zero;

        /// <summary>
        /// reset() copies this back into rot. The X of -PiOver2 is also the pitch an eyeball
        /// settles at for a level target in turn_to_face_target.
        /// </summary>
        public Vector3 default_rot = new Vector3(-MathHelper.PiOver2, 0, 0);
        public Vector3 rot = new Vector3(-MathHelper.PiOver2, 0, 0);
        
        public Vector3 velocity = Vector3.Zero;

        public float scale = 1;

        public int model = 0;

        public bool alive = false;

        public bool lighting_enabled = false;

        public bool in_use = false;

        /// <summary>
        /// move_to_target stops inside this horizontal radius. set_up sets it to 1 for a saucer, 30
        /// for an eyeball, 40 for a statue and this default for the rest.
        /// </summary>
        public float min_dist_to_target = min_dist_to_target_default;

        public Vector3 eyeball_projectile_col = new Vector3(1,0,0);
        public Vector3 saucer_projectile_col = new Vector3(0,1,0);
        public Vector3 statue_projectile_col = new Vector3(0, 1, 0);

        public bool is_a_score_cube = false;
        public bool is_an_eyeball = false;
        public bool is_an_aztec_statue = false;
        public bool is_a_flying_saucer = false;

        public bool has_ranged_attack = false;

        public Vector3 projectile_col = new Vector3(0,1,0);

        public int collision_model = 0;

        public float personal_space = 6;

        public float speed = 1;
        /// <summary>
        /// This is radians per update and is not scaled by timeM.
        /// </summary>
        public float rotation_speed = 0.05f;

        public float eye_ball_speed = 1;
        public float saucer_speed = 1.1f;

        public float speed_default = 1f;
        public float score_cube_speed = 1.5f;

        public int player_target = 0;
        public Vector3 target_pos = Vector3.Zero;
        public float distance_from_target = 0;

        //hit sequence
        public bool hit = false;
        public bool hurt = false;
        /// <summary>
        /// Counts down from max_hurt_time in timeM units; hurt stays true while it is positive.
        /// </summary>
        public float hurt_time = 0;
        public bool just_died = false;
        public float pink_mist_scale = 1;
        public float pink_mist_alpha = 1;
        public int pink_mist_model = 0;

        public Vector3 blood_colour = new Vector3(1,0,0);

        //flying saucer sphere
        public Vector3 flying_saucer_sphere_col = new Vector3(0, 1, 0);

        public int flying_saucer_attack_strength = 4;

        /// <summary>
        /// Shot cooldown in timeM units. With timeM 1, ready_to_fire turns on in the 91st update
        /// after fired is cleared: 90 updates raise the timer from 0 to 90, and the next one sets
        /// the flag.
        /// </summary>
        public float time_between_shots = 90;
        public float time_since_last_shot = 0;
        public bool ready_to_fire = false;
        public bool fired = false;

        //aztec statue
        public float time_since_teleport = 0;
        public float time_between_teleports = 300;
        public bool can_teleport = false;
        public bool ready_to_teleport = false;
        public bool has_teleported = false;
        public bool can_move = true;
        public float teleport_charge_time = 60;
        public int time_between_post_teleport_flashes = 6;
        public float post_teleport_period_duration = 40;

        //ranged attack
        public float damage_sphere_offset = 3;
        /// <summary>
        /// Only its Center moves, in get_npc_damage_sphere_pos; the radius stays 3.
        /// </summary>
        public BoundingSphere damage_sphere = new BoundingSphere(Vector3.Zero, 3);

        //NPC melee attack params
        public int attack_strength = 4;
        public float time_between_attacks = 30;
        public float time_since_last_attack = 0;
        public bool ready_to_attack = false;
        public bool attacked = false;

        public int value = 10;

        public int health = max_health_default;

        public Vector2 bounds_max = new Vector2(600, 600);
        public Vector2 bounds_min = new Vector2(-600, -600);
        /// <summary>
        /// place() moves spawn points that fall inside the square of this half-width out of it.
        /// </summary>
        public float bounds_inner = 300;

        /*collisiion box*/

        public Vector3 collision_box_max_default = new Vector3(2, 5, 2);
        /// <summary>
        /// collision_box_min is subtracted from position, so its components are positive distances.
        /// outer_box_min and hitboxAABB_min are added, so they hold negative offsets. For example,
        /// the default collision box spans Y from position.Y - 3 to position.Y + 5.
        /// </summary>
        public Vector3 collision_box_min_default = new Vector3(2, 3, 2);
        public Vector3 outer_box_max_default = new Vector3(4, 6, 4);
        public Vector3 outer_box_min_default = new Vector3(-4, -4, -4);
        public Vector3 hitboxAABB_max_default = new Vector3(1.5f, 5, 1.5f);
        public Vector3 hitboxAABB_min_default = new Vector3(-1.5f, -3, -1.5f);

        public Vector3 collision_box_max = new Vector3(2, 5, 2);
        public Vector3 collision_box_min = new Vector3(2, 3, 2);
        /// <summary>
        /// These boxes are rebuilt from position plus the offset vectors in updateColbox, so
        /// changing an offset has no effect until that runs.
        /// </summary>
        public BoundingBox collision_box;
        public Vector3 outer_box_max = new Vector3(4, 6, 4);
        public Vector3 outer_box_min = new Vector3(-4, -4, -4);
        public BoundingBox outer_box;
        public BoundingBox hitboxAABB;
        public Vector3 hitboxAABB_max = new Vector3(1.5f, 5, 1.5f);
        public Vector3 hitboxAABB_min = new Vector3(-1.5f, -3, -1.5f);


        //audio
        public int ID = 0;
        public string death_sound = "PM_monster_death_02";
        public bool disabled = false;

        /// <summary>
        /// Only the offset vectors are copied; the boxes themselves stay as they are until
        /// updateColbox or set_up.
        /// </summary>
        public void set_collision_box_defaults()
        {
            collision_box_max = collision_box_max_default;
            collision_box_min = collision_box_min_default;
            outer_box_max = outer_box_max_default;
            outer_box_min = outer_box_min_default;
            hitboxAABB_max = hitboxAABB_max_default;
            hitboxAABB_min = hitboxAABB_min_default;
        }
        public void set_collision_box_flying_saucer()
        {
            collision_box_max = new Vector3(16, 8, 16);
            collision_box_min = new Vector3(16, 1, 16);
            outer_box_max = new Vector3(18, 9, 18);
            outer_box_min = new Vector3(-18, -1.5f, -18);
            hitboxAABB_max = new Vector3(16, 8, 16);
            hitboxAABB_min = new Vector3(-16, 0, -16);
        }

        public void set_collision_box_eyeball()
        {
            collision_box_max = new Vector3(2, 2, 2);
            collision_box_min = new Vector3(2, 2, 2);
            outer_box_max = new Vector3(6, 2, 6);
            outer_box_min = new Vector3(-6, -2, -6);
            hitboxAABB_max = new Vector3(2, 2, 2);
            hitboxAABB_min = new Vector3(-2, -2, -2);
        }

        public void set_collision_box_score_box()
        {
            collision_box_max = new Vector3(3, 3, 3);
            collision_box_min = new Vector3(3, 3, 3);
            outer_box_max = new Vector3(4, 3, 4);
            outer_box_min = new Vector3(-4, -3, -4);
            hitboxAABB_max = new Vector3(3, 3, 3);
            hitboxAABB_min = new Vector3(-3, -3, -3);
        }

        /// <summary>
        /// Rotates the local -X axis by rot's yaw and pitch, then scales it by
        /// -damage_sphere_offset, which puts the sphere that far along the model's rotated +X axis.
        /// With zero rotation and offset 3 the centre is position + (3, 0, 0).
        /// </summary>
        public void get_npc_damage_sphere_pos()
        {
            Matrix rotMat;
            rotMat = Matrix.CreateFromYawPitchRoll(rot.Y, rot.X, 0);

            damage_sphere.Center = position + Vector3.Normalize(Vector3.Transform(new Vector3(-1, 0, 0), rotMat)) * -damage_sphere_offset;
        }

        /// <summary>
        /// Atan2(x, z) measures heading from +Z toward +X. Subtracting PiOver2 makes a target
        /// straight along +X give rot.Y 0, which is the +X axis the damage sphere uses. The result
        /// is not wrapped.
        /// </summary>
        public void face_target_instantly()
        {
            Vector3 vector_to_target = target_pos - position; //targetpos
            float yaw = (float)Math.Atan2(vector_to_target.X, vector_to_target.Z);
            rot.Y = yaw - MathHelper.PiOver2;
        }


        /// <summary>
        /// Turns by at most rotation_speed per call rather than snapping. Plain NPCs compare
        /// against rot.Y + PiOver2, statues against rot.Y + Pi and eyeballs against rot.Y - Pi.
        /// Eyeballs alone also pitch toward the target.
        /// </summary>
        public void turn_to_face_target()
        {
            Vector3 vector_to_target = target_pos - position; //targetpos

            if (is_an_eyeball == false)
            {
                float yaw = (float)Math.Atan2(vector_to_target.X, vector_to_target.Z);
                float delta_yaw;
                if (is_an_aztec_statue == false)
                {
                    // Example: with rot.Y 0 and the target along +Z, yaw is 0 and delta_yaw is
                    // -PiOver2. rot.Y then drops 0.05 per call and stops within 0.05 of -PiOver2
                    // after about 31 calls.
                    delta_yaw = wrapAngle(yaw - (rot.Y + MathHelper.PiOver2));
                }
                else
                {
                    delta_yaw = wrapAngle(yaw - (rot.Y + MathHelper.Pi));
                }
                float turn_dir = 1;
                // Inside this ±0.05 band no turn is made. If rotation_speed exceeds the band's
                // width of 0.1, a single step can jump across it and the heading will swing back
                // and forth.
                if (delta_yaw <= 0.05f && delta_yaw >= -0.05f) { }
                else
                    if (delta_yaw > 0) rot.Y += rotation_speed * turn_dir; else rot.Y -= rotation_speed * turn_dir;

                // A single 2π correction is enough here, because rot.Y starts within ±π and moves
                // by only one small step.
                rot.Y = wrapAngle(rot.Y);
            }

            else 
            { 
            
            
            float yaw = (float)Math.Atan2(vector_to_target.X, vector_to_target.Z);
            float delta_yaw = wrapAngle(yaw - (rot.Y - MathHelper.Pi));
            float turn_dir = 1;
            if (delta_yaw <= 0.05f && delta_yaw >= -0.05f) { }
            else
                if (delta_yaw > 0) rot.Y += rotation_speed * turn_dir; else rot.Y -= rotation_speed * turn_dir;

            rot.Y = wrapAngle(rot.Y);

            float horiz_dist;

            horiz_dist = (float)Math.Sqrt(vector_to_target.X * vector_to_target.X + vector_to_target.Z * vector_to_target.Z);

            // A target below the eyeball has negative Y in vector_to_target and so gives a
            // positive pitch.
            float pitch = (float)Math.Atan2(-vector_to_target.Y, horiz_dist);
            // Pitch settles where delta_pitch is within 0.07 of ±π, that is, rot.X ≈ -PiOver2 -
            // pitch. A level target therefore holds rot.X at -PiOver2. Unlike rot.Y, rot.X is not
            // wrapped.
            float delta_pitch = wrapAngle(pitch + (rot.X - MathHelper.PiOver2));
            turn_dir = 1;
            if (delta_pitch <= -3.07f || delta_pitch >= 3.07f) { }
            else 
                if (delta_pitch > 0) rot.X += rotation_speed * turn_dir; else rot.X -= rotation_speed * turn_dir;
            }


            // Runs after every turn so the damage sphere follows the new heading. Flying saucers
            // never call this method, so their sphere is not moved by update().
            get_npc_damage_sphere_pos();

        }

        /// <summary>
        /// Adds or subtracts 2π once, so an input more than 3π from zero still comes back outside
        /// ±π; for example, -4 returns about 2.283.
        /// </summary>
        float wrapAngle(float dif)
        {
            if (dif < -MathHelper.Pi) { dif += MathHelper.TwoPi; }

            else if (dif > MathHelper.Pi) { dif -= MathHelper.TwoPi; }

            return dif;
        }


        /// <summary>
        /// Measures distance in X and Z only and records it in distance_from_target. It returns a
        /// step of length speed × timeM toward the target, with Y always 0. For example, a target
        /// 10 units away along X with speed 1.5 and timeM 1 gives (1.5, 0, 0). The step is not
        /// shortened near the target, so a step longer than the remaining distance carries past it.
        /// </summary>
        public Vector3 move_to_target(float timeM)
        {
            Vector3 vector_to_target = target_pos - position;
            float change = speed * timeM;
            distance_from_target = (float)Math.Sqrt((vector_to_target.X * vector_to_target.X) + (vector_to_target.Z * vector_to_target.Z));
            
            // A score cube that reaches its target gets health 0, so the next update() starts its
            // death sequence.
            if (distance_from_target <= min_dist_to_target)
            {
                if (is_a_score_cube == true) health = 0;
                return new Vector3(0, 0, 0);
            }
            else return new Vector3((change / distance_from_target) * vector_to_target.X, 0, (change / distance_from_target) * vector_to_target.Z);
        }


        public void update(float timeM)
        {

            // The just_died guard starts the death sequence only once per death, and it resets the
            // mist to full alpha and minimum scale.
            if (health <= 0 && just_died == false)
            {
                alive = false;
                just_died = true;
                pink_mist_alpha = pink_mist_max_alpha;
                pink_mist_scale = pink_mist_min_scale;
            }

            if (just_died == true)
            {
                // Alpha is checked before it is lowered. Falling by 0.1 per update from 1, it
                // needs about ten updates to reach zero and one more to clear just_died, and it
                // can end slightly negative.
                if (pink_mist_alpha <= 0)
                {
                    just_died = false;
                }

                pink_mist_alpha -= 0.1f * timeM;
                pink_mist_scale += 0.3f * timeM;
            }

            // The teleport timer only advances while the NPC is alive. Setting has_teleported
            // restarts the full time_between_teleports wait.
            if (can_teleport == true)
            {
                if (alive == true)
                {
                    if (has_teleported == true) //statue has just teleported
                    {
                        ready_to_teleport = false;
                        time_since_teleport = 0;
                        has_teleported = false;
                    }

                    if (time_since_teleport < time_between_teleports)
                    {
                        time_since_teleport += timeM;
                    }
                    else
                    {
                        ready_to_teleport = true;
                    }

                }
            }
            
            if (has_ranged_attack)
            {
                if (alive == true)
                {
                    if (fired == true)
                    {
                        ready_to_fire = false;
                        time_since_last_shot = 0;
                        fired = false;
                    }

                    if (time_since_last_shot < time_between_shots)
                    {
                        time_since_last_shot += timeM;
                    }
                    else
                    {
                        ready_to_fire = true;
                    }
                }
            }
            
            else
            {
                // Unlike the ranged branch, this melee cooldown has no alive check.
                if (attacked)
                {
                    ready_to_attack = false;
                    time_since_last_attack = 0;
                    attacked = false;
                }

                if (time_since_last_attack < time_between_attacks)
                {
                    time_since_last_attack += 1 * timeM;
                }
                else
                {
                    ready_to_attack = true;
                }
            }

            // hit is a one-update signal and is cleared just below. With timeM 1, the update that
            // reads it sets hurt_time to 8 and lowers it to 7, seven more updates bring it to 0,
            // and hurt clears on the ninth update.
            if (hit == true)
            {
                hurt = true;
                hurt_time = max_hurt_time; //sets duration of hurt time
            }

            hit = false;

            if (hurt_time > 0)
            {
                hurt_time -= 1 * timeM;
            }

            else
            {
                hurt = false;
                hurt_time = 0;
            }

            // A saucer spins at a fixed 0.05 radians per update, regardless of timeM, instead of
            // tracking its target.
            if (is_a_flying_saucer == true)
            {
                rot.Y += 0.05f;
                rot.Y = wrapAngle(rot.Y);
            }

            else
            {
                turn_to_face_target();
            }
        }

        /// <summary>
        /// velocity is added once per call without timeM, so it must already hold the scaled step,
        /// such as the one move_to_target returns. The boxes are rebuilt even when can_move is
        /// false.
        /// </summary>
        public void move()
        {
            if(can_move == true)
            position += velocity;

            updateColbox();
        }

        /// <summary>
        /// collision_box.Min subtracts its offset, while the other two boxes add theirs.
        /// </summary>
        public void updateColbox()
        {
            collision_box.Max = position + collision_box_max;
            collision_box.Min = position - collision_box_min;

            outer_box.Max = position + outer_box_max;
            outer_box.Min = position + outer_box_min;
            hitboxAABB.Max = position + hitboxAABB_max;
            hitboxAABB.Min = position + hitboxAABB_min;
        }

        /// <summary>
        /// If both coordinates lie inside the inner square, X is pushed bounds_inner further from
        /// zero. (100, -50) becomes (400, -50), (-20, 10) becomes (-320, 10), and X 0 becomes 300.
        /// </summary>
        public void place(int X, int Z, int npc_type, int mist_model)
        {
            if (X < bounds_inner && X > -bounds_inner && Z < bounds_inner && Z > -bounds_inner)
            {
                    if (X < bounds_inner && X > -bounds_inner)
                    {
                        if(X < 0)
                            X -= (int)bounds_inner;
                        else
                            X += (int)bounds_inner;
                    }
                    else if (Z < bounds_inner && Z > -bounds_inner)
                    {
                        if (Z < 0)
                            Z -= (int)bounds_inner;
                        else
                            Z += (int)bounds_inner;
                    }

                
            }

            model = npc_type;
            pink_mist_model = mist_model;

            // The typed branches set one flag without clearing the others, and the else branch
            // leaves is_a_score_cube untouched. Flags from a previous spawn are therefore cleared
            // only by reset().
            if (model == 15) { is_a_flying_saucer = true; }
            else if (model == 16) { is_an_eyeball = true; }
            else if (model == 17) { is_an_aztec_statue = true; }
            else if (model == 18 || model == 19) { is_a_score_cube = true; }
            else
            {
                is_a_flying_saucer = false;
                is_an_eyeball = false;
                is_an_aztec_statue = false;
            }
            position.X = X;
            position.Z = Z;

            // Spawn height depends on type: saucer 20, score cube 33, eyeball 10 and 0 otherwise.
            if (is_a_flying_saucer == true)
                position.Y = 20;
            else if (is_a_score_cube == true)
                position.Y = 33;
            else if (is_an_eyeball == true)
                position.Y = 10;
            else position.Y = 0;

            rot.Y = MathHelper.PiOver4;
            set_up();
        }

        public void set_ID(int array_num)
        {
            ID = array_num;
        }

        /// <summary>
        /// Returns the NPC to plain-type stats. Collision offsets, min_dist_to_target, model and
        /// position are left for place and set_up to overwrite.
        /// </summary>
        public void reset()
        {
            alive = false;
            just_died = false;
            
            hurt = false;
            hurt_time = 0;
            hit = false;
            health = max_health_default;

            ready_to_fire = false;
            time_since_last_shot = 0;
            fired = false;

            value = 10;

            is_a_flying_saucer = false;
            is_an_aztec_statue = false;
            is_an_eyeball = false;
            is_a_score_cube = false;

            has_ranged_attack = false;
            can_teleport = false;
            can_move = true;

            speed = speed_default;
            rot = default_rot;
        }

        /// <summary>
        /// The if-chain checks saucer, eyeball, statue and then score cube, so if several flags are
        /// set the earliest one wins.
        /// </summary>
        public void set_up()
        {
            alive = true;

            if (is_a_flying_saucer == true)
            {
                set_collision_box_flying_saucer();
                collision_model = 1;
                health = max_health_flying_saucer;
                min_dist_to_target = 1;
                has_ranged_attack = true;
                projectile_col = saucer_projectile_col;
                speed = saucer_speed;
                value = 250;
            }
            else if (is_an_eyeball == true)
            {
                // The eyeball sets neither health nor value, so they keep whatever they held;
                // after reset() that is max_health_default and 10.
                has_ranged_attack = true;
                min_dist_to_target = 30;
                projectile_col = eyeball_projectile_col;
                collision_model = 2;
                set_collision_box_eyeball();
                speed = eye_ball_speed;
            }
            else if (is_an_aztec_statue == true)
            {
                // The statue's speed is not set here and stays at its previous value, but can_move
                // false stops move() from using velocity anyway.
                has_ranged_attack = true;
                min_dist_to_target = 40;
                collision_model = 0;
                set_collision_box_defaults();
                can_teleport = true;
                can_move = false;
                health = max_health_aztec_statue;
                projectile_col = statue_projectile_col;
                value = 100;
            }
            else if (is_a_score_cube == true)
            {
                has_ranged_attack = false;
                can_teleport = false;
                can_move = true;
                collision_model = 3;
                min_dist_to_target = min_dist_to_target_default;
                // Model 19 is worth 200 points and model 18 is worth 50.
                if(model == 19)
                    value = 200;
                else
                    value = 50;
                speed = score_cube_speed;
                set_collision_box_score_box();
            }
            else
            {
                set_collision_box_defaults();
                collision_model = 0;
                health = max_health_default;
                min_dist_to_target = min_dist_to_target_default;
                has_ranged_attack = false;
                can_move = true;
                can_teleport = false;
                speed = speed_default;
                value = 10;
            }



            // Blood colour is chosen by raw model number, separately from the type flags above.
            if (model == 7 || model == 13) { blood_colour = new Vector3(0, 1, 0); }
            else if (model == 8 || model == 14 || model == 15) { blood_colour = new Vector3(0, 1, 1); }
            else if (model == 18) { blood_colour = new Vector3(0, 1, 0); }
            else if (model == 19) { blood_colour = new Vector3(1, 0.3f, 0); }
            else blood_colour = new Vector3(1, 0, 0);

            hurt_time = 0;
            hurt = false;
            hit = false;

            // Only collision_box is placed here. outer_box and hitboxAABB are not updated until
            // move() or updateColbox runs.
            collision_box.Max = position + collision_box_max;
            collision_box.Min = position - collision_box_min;
        }
    }
}
