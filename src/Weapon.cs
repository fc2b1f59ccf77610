/*
 * Holds one weapon's settings and per-frame state: ammo in and out of the clip, fire cooldown,
 * muzzle flash fade, and a lower-and-raise animation measured by reload_and_change_offset, which
 * serves both reloading and weapon changes. set_weapon fills in the settings for a weapon type,
 * and update, called once per frame with a time step, advances every timer. A shot is signalled
 * from outside by setting just_fired, which update consumes to spend a round and restart the
 * cooldown and flash. A reload runs in four phases: lower, transfer ammo at the bottom, wait, then
 * raise and reset.
 */
using Microsoft.Xna.Framework;

namespace Papercraft_Monsters
{
    class Weapon
    {
        /// <summary>
        /// Shared by all weapons. With timeM 1 and the default max_reload_offset of 1, a reload
        /// takes about ten updates going down, about five waiting at the bottom, and about ten
        /// coming back up.
        /// </summary>
        public static float reload_offset_rate = 0.1f;
        public static float max_reload_wait_time = 5f;

        /// <summary>
        /// reset_to_start_values restores player_has_weapon from this value.
        /// </summary>
        public bool player_has_weapon_at_start = false;
        public bool player_has_weapon = false;

        public Vector3 rotation = Vector3.Zero;
        public Vector3 pos_view_mdl = Vector3.Zero;
        public Vector3 pos_external_mdl = Vector3.Zero;
        public float scale_view_mdl = 1f;
        public float scale_external_mdl = 1f;
        public int model = 4;
        public float vibration_power = 0.2f;

        public Vector3 rot_offset_view_mdl = new Vector3(0.2f, 0.2f, -1f);
        public Vector3 rot_offset_external_mdl = new Vector3(0.2f, 0.2f, -1f);
        public float offset_view_mdl = 3;
        public float offset_external_mdl = 4;
        public float height_offset_external = 0;
        public float muzzle_offset = 5f;
        public float muzzle_offset_external = 6f;

        /// <summary>
        /// 0 means fully raised and max_reload_offset means fully lowered; update moves the offset
        /// between the two.
        /// </summary>
        public float reload_and_change_offset = 0f;
        public float max_reload_offset = 1f;
        public float reload_wait_time = 0f;
        public bool reload_waiting = false;
        public bool reloading = false;
        public bool weapon_going_down = false;
        public bool weapon_going_up = false;
        public bool lowered = false;
        public bool lowering_for_weapon_change = false;
        public Vector3 rot_mod = Vector3.Zero;

        public int ammo_in_clip = 0;
        public int clip_size = 12;
        public int max_ammo = 12 * 11;
        public int ammo_out_of_clip = 0;
        /// <summary>
        /// Cooldown in time-step units, restored after each shot. update only counts
        /// time_until_fire_ready down; nothing in this class blocks a shot while it is still
        /// positive.
        /// </summary>
        public float time_between_shots = 12;
        public float time_until_fire_ready = 0;
        public bool just_fired = false;
        public bool fully_automatic = false;

        public int start_ammo_in_clip = 0;
        public int start_ammo_out_of_clip = 0;
        public int direct_damage = 200;
        public int splash_damage = 0;
        public float range = 1000;

        //muzzle flash
        public float muzzle_flash_alpha = 0f;
        public bool draw_muzzle_flash = false;
        public int muzzle_flash_model = 5;
        public float muzzle_flash_scale_view = 1f;
        public float muzzle_flash_scale_external = 1f;
        public Vector3 muzzle_pos_view_mdl = Vector3.Zero;
        public Vector3 muzzle_pos_external = Vector3.Zero;
        public Vector3 muzzle_rot_offset_view_mdl = new Vector3(0.2f, 0.15f, -1f);
        public Vector3 muzzle_rot_offset_external_mdl = Vector3.Zero;

        public bool projectile_weapon = false;

        public bool shotgun = false;
        /// <summary>
        /// Defaults to 13, one pellet per entry of pellets_offset.
        /// </summary>
        public int num_of_pellets = max_pellets;
        public static int max_pellets = 13;
        public Vector3[] pellets_offset = new Vector3[max_pellets];
        public float pellet_offset_amount = 0.015f;
        public float damage_fall_off_start = 60;
        public float damage_fall_off_rate = 0.5f;
        public BoundingSphere blast_area_of_effect;
        public float start_shotgun_blast_radius = 6;
        public float shotgun_blast_radius_increase = 0.1f;
        /// <summary>
        /// The radius grows linearly with distance. At 100 units travelled it is 6 + 0.1 × 100 =
        /// 16.
        /// </summary>
        public void update_shotgun_blast_radius(float distance_travelled)
        {
            blast_area_of_effect.Radius = start_shotgun_blast_radius + (shotgun_blast_radius_increase * distance_travelled);
        }

        public string misfire_sound = "PM_misfire";
        public int fire_sound = 0;
        public int reload_sound = 0;
        public bool play_reload_sound = false;

        /// <summary>
        /// Restores ammo and ownership from the start values and returns the animation to idle.
        /// </summary>
        public void reset_to_start_values()
        {
            reset_reload_and_weapon_change_stuff();
            ammo_in_clip = start_ammo_in_clip;
            ammo_out_of_clip = start_ammo_out_of_clip;
            player_has_weapon = player_has_weapon_at_start;
        }
        /// <summary>
        /// Returns the weapon to the raised, idle state and clears the cooldown without touching
        /// ammo. It also clears lowering_for_weapon_change, which ends a weapon change in progress.
        /// </summary>
        public void reset_reload_and_weapon_change_stuff()
        {
            reload_and_change_offset = 0f;
            reload_wait_time = 0f;
            reload_waiting = false;
            reloading = false;
            weapon_going_down = false;
            weapon_going_up = false;
            lowered = false;
            lowering_for_weapon_change = false;
            just_fired = false;
            time_until_fire_ready = 0f;
        }
        /// <summary>
        /// Lowers from the raised position. Once the offset reaches max_reload_offset, update sets
        /// lowered and keeps the weapon down, repeating that branch until something else clears
        /// lowering_for_weapon_change.
        /// </summary>
        public void lower_weapon_for_weapon_change()
        {
            lowering_for_weapon_change = true;
            weapon_going_down = true;
            reload_and_change_offset = 0f;
        }
        /// <summary>
        /// Starts the lowering phase. reload_waiting is cleared so update takes the going-down
        /// branch.
        /// </summary>
        public void start_reload()
        {
            weapon_going_down = true;
            weapon_going_up = false;
            reload_waiting = false;
            reloading = true;
            play_reload_sound = true;
        }
        /// <summary>
        /// Called by update when the weapon reaches the bottom. It moves ammo and starts the wait
        /// phase with a zeroed timer.
        /// </summary>
        public void reload()
        {
            reload_and_change_offset = max_reload_offset;
            weapon_going_down = false;
            weapon_going_up = false;
            reload_waiting = true;
            reloading = true;
            reload_wait_time = 0;

            // With a full clip's worth in reserve, the old clip rounds return to the reserve.
            // Example: clip 12, in clip 3, reserve 30 gives reserve 30 + 3 − 12 = 21 and a clip of
            // 12.
            if (ammo_out_of_clip >= clip_size)
            {
                ammo_out_of_clip += ammo_in_clip;
                ammo_out_of_clip -= clip_size;
                ammo_in_clip = clip_size;
            }
            else
            {
                // With less than a clip in reserve, everything goes into the clip and any overflow
                // goes back. Example: clip 12, in clip 10, reserve 5 gives 15, so the clip holds
                // 12 and the reserve 3.
                ammo_in_clip += ammo_out_of_clip;
                ammo_out_of_clip = 0;
                if (ammo_in_clip > clip_size)
                {
                    ammo_out_of_clip = ammo_in_clip - clip_size;
                    ammo_in_clip = clip_size;
                }
            }
        }
        public void update(float timeM)
        {
            // The shot is consumed before the auto-reload test, so a shot that empties the clip
            // starts a reload in the same update.
            if (just_fired)
            {
                time_until_fire_ready = time_between_shots;
                muzzle_flash_alpha = 1f;
                draw_muzzle_flash = true;
                ammo_in_clip--;
            }
            just_fired = false;

            // Reloads automatically only when the clip is empty, reserve remains and no reload or
            // weapon change is running, so start_reload is not restarted every frame.
            if (ammo_in_clip <= 0 && ammo_out_of_clip > 0 && !reloading && !lowering_for_weapon_change)
            {
                start_reload();
            }
            // The flash fades by 0.2 per time unit, so from 1 it takes about five updates at timeM
            // 1 before drawing stops.
            if (muzzle_flash_alpha > 0f)
            {
                muzzle_flash_alpha -= 0.2f * timeM;
            }
            else
            {
                draw_muzzle_flash = false;
            }
            if (time_until_fire_ready > 0f)
            {
                time_until_fire_ready -= 1f * timeM;
            }

            // The three branches exclude each other, so only one of lowering, raising or waiting
            // advances in an update.
            if (reloading || lowering_for_weapon_change)
            {
                if (weapon_going_down)
                {
                    if (reload_and_change_offset < max_reload_offset)
                    {
                        reload_and_change_offset += reload_offset_rate * timeM;
                    }
                    else
                    {
                        // At the bottom, a reload transfers ammo, while a weapon change only marks
                        // the weapon as lowered and stays there.
                        if (reloading)
                        {
                            reload();
                        }
                        else if (lowering_for_weapon_change)
                        {
                            lowered = true;
                        }
                    }
                }
                else if (weapon_going_up)
                {
                    if (reload_and_change_offset > 0f)
                    {
                        reload_and_change_offset -= reload_offset_rate * timeM;
                    }
                    else
                    {
                        // A finished raise clears every animation flag, including any
                        // weapon-change lowering.
                        reloading = false;
                        reset_reload_and_weapon_change_stuff();
                    }
                }
                else if (reload_waiting)
                {
                    if (reload_wait_time < max_reload_wait_time)
                    {
                        reload_wait_time += 1f * timeM;
                    }
                    else
                    {
                        // When the wait ends, raising starts from the fully lowered offset.
                        reloading = true;
                        reload_waiting = false;
                        weapon_going_down = false;
                        weapon_going_up = true;
                        reload_and_change_offset = max_reload_offset;
                    }
                }
            }
        }
        /// <summary>
        /// Configures model, placement, flash, damage, ammo and sounds for type 0 (pistol), 1
        /// (machinegun) and 2 (shotgun); any other value gets the rocket launcher settings. Fields
        /// a branch does not assign keep whatever the object already holds, including shotgun,
        /// projectile_weapon and max_reload_offset.
        /// </summary>
        public void set_weapon(int type)
        {
            if (type == 0)//pistol
            {
                model = 4;

                scale_view_mdl = 0.3f;
                scale_external_mdl = 0.3f;

                rot_offset_view_mdl = new Vector3(0.3f, 0.2f, -1f);
                rot_offset_external_mdl = new Vector3(0f, 0f, -1f);

                muzzle_rot_offset_view_mdl = new Vector3(0.2f, 0.15f, -1f);
                muzzle_rot_offset_external_mdl = rot_offset_external_mdl;

                vibration_power = 0.6f;
                muzzle_flash_scale_view = 0.3f;
                muzzle_flash_scale_external = 0.3f;
                muzzle_offset = 5f;
                muzzle_offset_external = 6f;
                offset_view_mdl = 3;
                offset_external_mdl = 4;
                height_offset_external = 0f;
                fully_automatic = false;
                clip_size = 12;
                // Only this branch sets start ammo and starting ownership: 12 in the clip, 240 in
                // reserve and max_ammo 360. The other branches copy the start values the object
                // already holds.
                start_ammo_in_clip = clip_size;
                start_ammo_out_of_clip = clip_size * 20;
                ammo_in_clip = start_ammo_in_clip;
                ammo_out_of_clip = start_ammo_out_of_clip;
                max_ammo = clip_size * 30;
                fire_sound = 0;
                reload_sound = 0;
                player_has_weapon_at_start = true;
                player_has_weapon = true;
                direct_damage = 600;
            }
            else if (type == 1)//machinegun
            {
                model = 6;

                scale_view_mdl = 0.3f;
                scale_external_mdl = 0.25f;

                rot_offset_view_mdl = new Vector3(0.3f, 0.3f, -1f);
                rot_offset_external_mdl = new Vector3(0.1f, 0f, -1f); ;

                muzzle_rot_offset_view_mdl = new Vector3(0.15f, 0.1f, -1f);
                muzzle_rot_offset_external_mdl = rot_offset_external_mdl;

                vibration_power = 0.4f;
                muzzle_flash_scale_view = 0.5f;
                muzzle_flash_scale_external = 0.25f;
                muzzle_offset = 8f;
                muzzle_offset_external = 8.4f;
                offset_view_mdl = 3;
                offset_external_mdl = 5.1f;
                height_offset_external = -0.5f;
                fully_automatic = true;
                clip_size = 30;
                max_ammo = clip_size * 30;
                time_between_shots = 6;
                ammo_in_clip = start_ammo_in_clip;
                ammo_out_of_clip = start_ammo_out_of_clip;
                fire_sound = 1;
                reload_sound = 0;
                direct_damage = 200;
            }
            else if (type == 2)//shotgun
            {
                model = 7;

                scale_view_mdl = 0.3f;
                scale_external_mdl = 0.25f;

                rot_offset_view_mdl = new Vector3(0.3f, 0.2f, -1f);
                rot_offset_external_mdl = new Vector3(0.1f, 0f, -1f); ;

                muzzle_rot_offset_view_mdl = new Vector3(0.15f, 0.1f, -1f);
                muzzle_rot_offset_external_mdl = rot_offset_external_mdl;

                vibration_power = 1f;
                muzzle_flash_scale_view = 0.6f;
                muzzle_flash_scale_external = 0.25f;
                muzzle_offset = 8f;
                muzzle_offset_external = 8f;
                offset_view_mdl = 3;
                offset_external_mdl = 4.4f;
                height_offset_external = -0.5f;

                // The thirteen pellet directions form a pattern: the centre, four along the axes,
                // four diagonals, and four more along the axes at twice the distance. For example,
                // pellet 9 is (0.03, 0, 0).
                shotgun = true;
                pellets_offset[0] = new Vector3(0, 0, 0);
                pellets_offset[1] = new Vector3(pellet_offset_amount, 0, 0);
                pellets_offset[2] = new Vector3(0, pellet_offset_amount, 0);
                pellets_offset[3] = new Vector3(-pellet_offset_amount, 0, 0);
                pellets_offset[4] = new Vector3(0, -pellet_offset_amount, 0);
                pellets_offset[5] = new Vector3(pellet_offset_amount, pellet_offset_amount, 0);
                pellets_offset[6] = new Vector3(-pellet_offset_amount, -pellet_offset_amount, 0);
                pellets_offset[7] = new Vector3(pellet_offset_amount, -pellet_offset_amount, 0);
                pellets_offset[8] = new Vector3(-pellet_offset_amount, pellet_offset_amount, 0);
                pellets_offset[9] = new Vector3(pellet_offset_amount * 2, 0, 0);
                pellets_offset[10] = new Vector3(0, pellet_offset_amount * 2, 0);
                pellets_offset[11] = new Vector3(-pellet_offset_amount * 2, 0, 0);
                pellets_offset[12] = new Vector3(0, -pellet_offset_amount * 2, 0);
                range = 150;
                direct_damage = 100;
                damage_fall_off_start = 100f;
                damage_fall_off_rate = 2f;
                clip_size = 4;
                max_ammo = clip_size * 30;
                ammo_in_clip = start_ammo_in_clip;
                ammo_out_of_clip = start_ammo_out_of_clip;
                fire_sound = 2;
                reload_sound = 1; 
            }
            else//rocket launcher
            {
                model = 8;

                scale_view_mdl = 0.8f;
                scale_external_mdl = 0.8f;

                rot_offset_view_mdl = new Vector3(0.1f, -0.03f, -0.15f);
                rot_offset_external_mdl = new Vector3(0.5f, 0f, -0.15f);

                muzzle_rot_offset_view_mdl = new Vector3(0.3f, -0.03f, -1f);
                muzzle_rot_offset_external_mdl = new Vector3(0.08f, 0f, -0.15f);

                muzzle_flash_scale_view = 0.8f;
                muzzle_flash_scale_external = 1f;
                vibration_power = 0.5f;
                muzzle_offset = 11f;
                muzzle_offset_external = 6;
                offset_view_mdl = 6;
                offset_external_mdl = 2.5f;
                height_offset_external = -0.5f;

                projectile_weapon = true;
                // Lowers further than the default of 1, so with timeM 1 each leg of a reload takes
                // about 16 updates instead of 10.
                max_reload_offset = 1.6f;

                range = 800;
                direct_damage = 5000;
                splash_damage = 1000;
                ammo_in_clip = start_ammo_in_clip;
                ammo_out_of_clip = start_ammo_out_of_clip;
                fire_sound = 3;
                reload_sound = 2;
                clip_size = 4;
                max_ammo = clip_size * 30;
            }
        }
    }
}
