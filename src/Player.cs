using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Papercraft_Monsters
{
    /// <summary>
    /// Holds one player's state for a match. It is advanced once per game tick by update(), and
    /// set_up() must run before update() because it creates the weapons and projectiles.
    /// </summary>
    class Player
    {
        public Vector3 position_new = Vector3.Zero; // a vector used for calculating where a player should be, taking into account collisons with fixed objects.
        public Vector3 position_start = Vector3.Zero; // where the player spawns in (X, Y, Z).
        public Vector3 position = Vector3.Zero; // where the player is made up of (X, Y, Z).
        public Vector3 rot_start = Vector3.Zero; // Direction to face at spawn-in.
        public Vector3 rot = Vector3.Zero; // which direction the player is facing.
        public Vector3 velocity = Vector3.Zero; // direction of travel.
        public Vector3 momentum = Vector3.Zero; // inertia of direction.

        public float vibration_power = 0.0f; //  how strong the controller is vibrating.
        public float vibration_hurt_power = 0.8f; // how hard the controller vibrates when getting hit.
        
        public Vector3 dm_start = Vector3.Zero; // where to spawn players in deathmatch.
        public Vector3 dm_start_rot = Vector3.Zero; //which direction to face in deathmatch.
        public string name = name_default; // the players current name.
        public bool signed_in = false; // if the player has activated a slot and is currently signed in.
        public Vector3 character_select_pos = new Vector3(0, 0, 20);
        public Vector3 character_select_cam_rot = Vector3.Zero;
        public Vector3 character_select_model_rot_start = new Vector3(0.0f, 2.4415927f, 0);
        public Vector3 character_select_model_rot = new Vector3(0, 2.9415927f, 0);

        public bool ready = false; // if the player is ready to start a deathmatch battle.
        public bool activated = false; // if the player has pressed start on a free slot and is currently inputting a name.
        public bool alive = true; // if the player still has health.
        public bool pause_menu_system_open = false;
        public Controls controls = new Controls();

        //****************************** SCORE *******************************//

        public int score = 0; // Players current score.
        public int total_kills = 0; // how many players has killed.
        public int kills_this_life = 0; // how many players this player has killed this life (unused).
        /// <summary>
        /// Lives are counted down by update() only while above zero. A death at zero lives sets
        /// no_live_left_cant_respawn, which stops the respawn countdown.
        /// </summary>
        public static int max_lives = 0; // how many lives for the player (at 0 a death is final; a new deathmatch round respawns everyone).
        /// <summary>
        /// This takes the static max_lives value at construction. Changing max_lives later only
        /// affects new players or a call to reset_score_and_lives_stuff().
        /// </summary>
        public int lives = max_lives; // how many lives this player has.
        public int suicides = 0; // if a player dies without killing anyone else, it counts as a 'suicide'.
        public int suicide_penalty = 50; // current levels penalise for suicides.
        /// <summary>
        /// Measured in the same time_mod units that update() adds up each tick, so 90 is about 90
        /// ticks at a time_mod of 1.
        /// </summary>
        public float multiplier_time_between_kills = 90; // how fast a player needs to kill monsters for the score multiplier to kick in.
        public float multiplier_time_since_last_kill = 0.0f; // How much time has passed since last time a player killed a monster.
        public int multiplier_num_of_kills_in_spree = 0; // How many kills the player has at this point.
        public bool play_multiplier_sound = false; // time to play a sound for a spree kill.
        public bool play_cha_ching = false; // time to play a sound for reaching the cha-Ching amount.
        /// <summary>
        /// The cha-ching bonus fires on every multiple of this count within one spree, so with 10
        /// it fires on kills 10, 20, 30 and so on.
        /// </summary>
        public int multiplier_ca_ching_amount = 10; // how many kills to reach before cha-Ching activates.
        public int spree_score = 0; // The potential bonus amount for this spree.
        public int cha_ching_bonus = 250; // how much extra score for reaching cha-Ching.

         //*********************** COLLISION DETECTION PARAMATERS ******************************//

        public BoundingBox AABB_bounding_box; // the player's boundingbox.

        public bool just_hurt = false; // current levels are expecting the first instance of player getting hurt.
        public bool hit = false; // if the player has been hit recently.
        public bool hurt = false; // if the player has been hit and has lowered health yet.
        public float hurt_time = 0.0f; // amount of time to display player as hit.
        /// <summary>
        /// At a time_mod of 1 the hurt tint lasts 8 ticks after the last hit.
        /// </summary>
        public static float max_hurt_time = 8.0f; // how long to display a player as hit when getting hurt.
        public Vector3 hurt_color = new Vector3(1, 0, 0); // player colouration when getting hit.

        /// <summary>
        /// At a time_mod of 1 this is a wait of 300 ticks between death and ready_to_respawn.
        /// </summary>
        public float max_respawn_time = 300; // how long the player is out of when respawning.
        public float time_until_ready_to_respawn = 0; // how much time is left until a player is ready to respawn.
        public bool ready_to_respawn = false; // if the player has respawned (full health etc).
        /*Only used in Deathmatch (if player has run out of lives, its game over)*/
        public bool no_live_left_cant_respawn = false; // if the player do not have lives, they are elinimated in deathmatch.

        public bool just_died = false; // the first instance of a single life (for removing controller vibration).

        public float pink_mist_scale = 1.0f; // used for scaling when a player is hit.
        public static float pink_mist_min_scale = 1.0f; // starting scale of the death effect.
        public float pink_mist_alpha = 1.0f; // transparency of the death effect.
        public static float pink_mist_max_alpha = 1.0f; // visibly start point of death bloodstain.
        public int pink_mist_model = 0; // Type of model to show when player is dying.
        public Vector3 blood_colour = new Vector3(1, 0, 0); // colour of blood splatters.

        //****************************** HEALTHBAR THINGS ************************************//

        public int max_health = 512; // Players full health.
        public int health = 512; // Players current health.
        public int healthbar_thickness = 16; // how thick healthbar model is in pixels.
        public Color healthbar_col = Color.Green; // Player Currents' healthbar colour.
        public Color healthy_color = Color.Green; // Healthy healthbar colour.
        public Color injured_color = Color.Yellow; // injured healthbar colour.
        public Color near_death_color = Color.Red; // near death healthbar colour.
        /// <summary>
        /// These thresholds are only stored here. Any colour switching based on them happens
        /// outside this class.
        /// </summary>
        public int near_death_health = 42; // Health amount when a health bar will show that player is near death.
        public int injured_health = 84; // Health amount when a healthbar will show that player is injured.
        public int array_number = 0; // where the player is in the players array.



        //********************************************* MODEL STUFF ***************************//

        public Vector3 rot_model_offset = new Vector3(-MathHelper.PiOver2, -MathHelper.PiOver2, 0); // where to rotate the model when drawing (many of my models are wrong).
        public int model = 0; // what player model to display.
        public float scale = 1;  // Players models scaling amount.
        public Vector3 Max_offset = new Vector3(3, 5, 3); // boundingbox scaling.
        public Vector3 Min_offset = new Vector3(-3, -3, -3);
        public Vector3 large_offset_max = new Vector3(5, 6, 5);
        public Vector3 large_offset_min = new Vector3(-5, -4, -5);
        public BoundingBox large_box = new BoundingBox();
        public int weapon_equipped = 0; // the position to select from the weapons array (which weapon the player is holding).
        public int next_selected_weapon = 0; // new weapon to select if requested with the D-pad. will not switch until current weapons reload timer has finished.
        public bool changing_weapon = false; // if the player has requested to change weapons and will soon change.
       
        //******************************* BOMB THINGS ***************************//

        public int start_bombs = 10; // Amount of bombs player starts with.
        public int num_of_bombs = 0; // Amount of bombs player has left on their current life.
        public int bomb_effect_mdl = 15; // Model to draw as bomb explosion (a spinning crystal).
        public float bomb_max_scale = 32; // the max scale for an exploding bomb.
        public float bomb_effect_scale = 1; // the max scale for an exploding bomb.
        public float bomb_expansion_rate = 2; // how quickly to scale out to max (higher number means faster).
        public float bomb_effect_Y_offset = 0; // where in the Y direction to draw bomb effect.
        public bool bomb_exploding = false; // if the current player is exploding their bomb.
        public Vector3 bomb_color = new Vector3(1, 1, 0); // yellow.

//**************************** INVENTORY THINGS ************************//
    
        public int nearby_enemies_min_number_warning = 2; // how many players need to be really close before the current player is warned.
        public bool display_nearby_enemies_msg = false; // display warning message to current player that there are quite a few nearby enemies.
        public float display_inventory_time = 20.0f; // how long to display the inventory message for when picking up items.
        public float display_inventory_time_remaining = 0; // counter image for when to stop displaying the inventory message.

        public bool pistol_picked_up = false; // true where the player has just picked up this weapon and will inform player via message.
        public bool assault_rifle_picked_up = false; // true where the player has just picked up this weapon and will inform player via message.
        public bool shotgun_picked_up = false; // true where the player has just picked up this weapon and will inform player via message.
        public bool rocket_launcher_picked_up = false; // true where the player has just picked up this weapon and will inform player via message.
        /// <summary>
        /// Static initializers run before instance ones, so this already reads 10 even though
        /// num_of_projectiles is declared further down.
        /// </summary>
        public int max_projectiles = num_of_projectiles; // how many bullets can exist on screen at the same time (per player).
        /// <summary>
        /// The array is created at construction but its slots stay null until weapons_set_up()
        /// fills them.
        /// </summary>
        public Weapon[] weapons = new Weapon[num_of_weapon_types]; // array of weapons that this player has this level.
        public static int num_of_weapon_types = 4; // how many weapons this game level can have (currently hard-coded to 4).
        /// <summary>
        /// The slots stay null until projectile_set_up() fills them.
        /// </summary>
        public Projectile[] projectiles = new Projectile[num_of_projectiles]; // number of shots this player can have simultaneously.
        public static int num_of_projectiles = 10; // amount of projeciles possible per player (default is 10).

//******************************************** MOVEMENT THINGS ***********************************//

        public bool falling = false; // if the player has left the ground and not 'jumped'.
        public float terminal_velocity = -6; // how fast the player falls at most.
        public float fall_rate = 0.05f; // how fast the player, when falling, speed up (created a fake form of gravity).       
        public float jump_force = 0.7f; // how high a player jumps.
        public float jump_force_jumpboots = 1.8f; // how high a player jumps when powered up.
        public bool has_speed_powerup = false; // if the player will walk quicker than normal due to a powerup.
        public float speedpowerup_timer = 0; // how much time left on effect.
        public float speedpowerup_timer_max = 1200; // how long the effect lasts for in total.
        public float speed_powerup_multiplier = 2; // how quick the player walks when having a speed boost.



        //***************************** CONTROLS THINGS *************//

        public bool right_trig_pulled = false; // if the right trigger is being pressed
        public bool left_trigger_pulled = false; // if the left trigger is being pressed
        public bool X_pressed = false;  // if the X button is pressed
        public bool B_pressed = false;  // if the B button is pressed
        public bool Y_pressed = false;  // if the Y button is pressed
        public bool A_pressed = false; // if the A button is pressed
        public bool RB_pressed = false;  // if the R bumper is pressed
        public bool LB_pressed = false; // if the L bumper is pressed

        public bool up_pressed = false; // if the d-pad_up button is pressed
        public bool right_pressed = false; // if the d-pad_right arrow key is pressed
        public bool down_pressed = false; // if the d-pad_down button is pressed
        public bool left_pressed = false; // if the d-pad_left button is pressed
        public bool start_pressed = false; // if the start button is pressed
        public bool back_pressed = false; // if the back button is pressed


        public int value = 10; // how much a player is worth to kill (score wise).


        // ****************** OUT OF BATTLE THINGS ************** //


        public bool out_battle_zone = false; // flag, if a player is currently outside of the battle zone.
        /// <summary>
        /// At a time_mod of 1 the player has 300 ticks to return before damage starts.
        /// </summary>
        public float max_out_of_battle_time = 300.0f; // how long a player has left to get back into the battle zone.
        public float out_of_battle_time = 0; // how much time a player has left until they continuously hurt until they are dead.
        /// <summary>
        /// This is applied once per update() call and is not scaled by time_mod, so the damage rate
        /// follows how often update() is called.
        /// </summary>
        public int out_of_battle_damage = 2; // how much damage to do per tick (currently called every 4 main game ticks).

        public float distance_from_last_hit_target = 0; // currently unused.


        // **************** PLAYER APK THINGS *************** //
        public bool lighting_enabled = false; // kind of works, draws a basic amount of lighting on the player characters.


        public Vector3 Background_offset = new Vector3(-400, 0, 0); // moves the background around (the level is drawn to fit, the background is square, this will make it 'fit').

                 //********** CONTROLLER SENSITIVITY ************//
        public float X_axis_look_sensitivity = 0.05f; // how sensitive the controller X axis is.
        public float Y_axis_look_sensitivity = 0.05f; // how sensitive the controller Y axis is.


        public Menu Pause_menu = new Menu(); // pause menu for the current player.
        public Menu character_select_menu = new Menu(); // character building menu for this player.
       
        /// <summary>
        /// The bomb count is decremented with no check here, so callers must confirm num_of_bombs
        /// is above zero first.
        /// </summary>
        public void activate_bomb() // self-explainatory;
        {
            bomb_exploding = true;
            bomb_effect_scale = 1.0f;
            num_of_bombs--;
        }

        /// <summary>
        /// The scale grows by a fixed step per call and ignores time_mod. From 1 with a step of 2
        /// it passes 32 after 16 calls (33), and the next call resets it.
        /// </summary>
        public void update_bomb() // only done during game play;
        {
            if (bomb_exploding)
            {
                if (bomb_effect_scale <= bomb_max_scale) bomb_effect_scale += bomb_expansion_rate;
                else
                {
                    bomb_effect_scale = 1.0f;
                    bomb_exploding = false;
                }
            }
        }

        public int get_start_bombs()
        {
            return start_bombs;
        }

        public void display_inventory()
        {
            display_inventory_time_remaining = display_inventory_time;
        }
        public void reset_vibration() // should be obvious what this does.
        {
            vibration_power = 0;
        }

        /// <summary>
        /// At a time_mod of 1 a vibration of 0.8 drops by 0.05 per tick and reaches zero in 16
        /// ticks. The value is clamped so it never goes negative.
        /// </summary>
        public void update_vibrations(float time_mod) // allmost should be obvious, but usually fades out over 20 main game ticks (1 tick = 1/60th of a second).
        {
            vibration_power -= 0.05f * time_mod;
            if (vibration_power <= 0) vibration_power = 0;
        }

        public void add_vibration(float power) // typically called when getting hurt to simulate an impact but can be used for explosions etc.
        {
            // Taking the larger value means overlapping hits never add up beyond the strongest
            // one.
            if (power > vibration_power) vibration_power = power; // a weaker vibration than the current one is ignored.
        }

        public void reset_name() // used for character building etc. (resets a name upon signing in).
        {
            name = name_default;
        }

        public void reset_character_model_spin() // currently used for making a character spin (name select menu).
        {
            character_select_model_rot = character_select_model_rot_start;
        }

        /// <summary>
        /// The angle advances 0.02 per call and wraps to 0 at 2π, so one full turn takes about 314
        /// calls.
        /// </summary>
        public void spin_character_model() // used for if a player is selecting a name and will spin their characcter model around.
        {
            character_select_model_rot.Y += 0.020f;
            if (character_select_model_rot.Y >= MathHelper.TwoPi)
            {
                character_select_model_rot.Y = 0;
            }
        }
        /// <summary>
        /// The loop requires every weapons slot to be filled, so this must only run after
        /// weapons_set_up().
        /// </summary>
        public void reset_weapons() // self-explainatory
        {
            changing_weapon = false;
            pistol_picked_up = false;
            assault_rifle_picked_up = false;
            shotgun_picked_up = false;
            rocket_launcher_picked_up = false;
            display_inventory_time_remaining = 0;

            for (int i = 0; i < num_of_weapon_types; i++)
            {
                weapons[i].reset_to_start_values(); // spawn at whatever ammo amounts for current level.
                // Inside the loop this assignment repeats, but the result is the same: the first
                // weapon is always selected.
                weapon_equipped = 0; // always hold pistol at start.
            } 
        }

        public void just_left_battle_zone() // going out of battle zone will trigger a countdown timer and a warning message.
        {
            out_of_battle_time = max_out_of_battle_time;
            out_battle_zone = true;
        }

        /// <summary>
        /// The sound flags are cleared on every call. A flag set by a kill is therefore only
        /// visible until the next update(), so it must be read within that window.
        /// </summary>
        public void update_multiplier(float t) // used for when a player is on a killing spree bonus (has to keep killing within the timeframe or it elapses).
        {
            multiplier_time_since_last_kill += t;

            // The spree ends only once the gap strictly exceeds the limit. A kill at exactly 90
            // still continues the spree.
            if (multiplier_time_since_last_kill > multiplier_time_between_kills)
            {
                multiplier_num_of_kills_in_spree = 0;
                spree_score = 0;
            }

            play_multiplier_sound = false;
            play_cha_ching = false;
        }

        /// <summary>
        /// Worked example with a value of 10 and a bonus of 250. The first kill gives 10. Kills 2
        /// to 9 each give 10 plus 20, so 30. The 10th kill gives 10 plus 20 plus 250, so 280.
        /// spree_score follows the same totals.
        /// </summary>
        public void killed_monster(int monster_value) // telling the player that they have just killeda wandering monster.
        {
            total_kills++; // increases score and potential bonus and updates multiplier.
            score += monster_value;
            spree_score += monster_value;
            multiplier_time_since_last_kill = 0;
            multiplier_num_of_kills_in_spree++;

            // A lone kill earns only the base value, and the bonus starts from the second kill in
            // a spree.
            if (multiplier_num_of_kills_in_spree >= 2)
            {
                if (multiplier_num_of_kills_in_spree % multiplier_ca_ching_amount == 0)
                {
                    play_cha_ching = true;  // ultimate bonus (the player is clearly doing well).
                    score += (monster_value * 2) + cha_ching_bonus;
                    spree_score += (monster_value * 2) + cha_ching_bonus;
                }
                else
                {
                    play_multiplier_sound = true; // player is on a killing spree.
                    score += (monster_value * 2);
                    spree_score += (monster_value * 2);
                }
            }
        }

        /// <summary>
        /// This kill does not touch the spree counters, so killing a player neither extends nor
        /// resets a monster spree.
        /// </summary>
        public void killed_player(int player_value) // telling the player that they have just killed another player.
        {
            total_kills++;
            score += player_value;
        }

        public void killed_self() // telling the player that they have commited suicide.
        {
            suicides++;
            // Score is an int and can go negative after repeated suicides.
            score -= suicide_penalty;
        }

        /// <summary>
        /// Order matters here. Weapons and projectiles must exist before anything that touches
        /// them, and position and rotation are copied from the start values, which must already be
        /// set.
        /// </summary>
        public void set_up(int pos_in_array) // used to load images etc.
        {
            weapons_set_up();
            projectile_set_up();
            position = position_start;
            rot = rot_start;
            array_number = pos_in_array;
            Pause_menu.set_pause_menu();
            character_select_menu.set_character_menu();
            reset_vibration();
            num_of_bombs = start_bombs;
            bomb_exploding = false;
        }

        public void reset_score_and_lives_stuff() // only used in deathmatch current levels(score is stat wise).
        {
            total_kills = 0;
            suicides = 0;
            lives = max_lives;
            score = 0;
            spree_score = 0;
            multiplier_num_of_kills_in_spree = 0;
            multiplier_time_since_last_kill = 0;
            kills_this_life = 0;
            no_live_left_cant_respawn = false; // reset to start at level lead (beginning of this level).
        }

        /// <summary>
        /// Weapons are reset through reset_weapons(), so weapons_set_up() must already have run.
        /// </summary>
        public void reset() // completly restarting the level.
        {
            reset_weapons();
            reset_vibration();
            reset_score_and_lives_stuff();
            health = max_health;
            position = position_start;
            rot = rot_start;
            alive = true;
            just_died = false;
            hurt = false;
            hit = false;
            just_hurt = false;
            speedpowerup_timer = 0;
            display_inventory_time_remaining = 0;
            has_speed_powerup = false;
            bomb_exploding = false;
            num_of_bombs = start_bombs;
            display_nearby_enemies_msg = false;
            play_multiplier_sound = false;
            play_cha_ching = false;
            multiplier_time_since_last_kill = 0;
            multiplier_num_of_kills_in_spree = 0;
            spree_score = 0;
            pause_menu_system_open = false; // reset to cutscene start point.
            Pause_menu.open = false;
        }

        public void weapons_set_up() // spawns in defualt weapon amounts. 
        {
            for (int i = 0; i < num_of_weapon_types; i++)
            {
                weapons[i] = new Weapon();
                weapons[i].set_weapon(i);
            }
        }


        public void projectile_set_up() // spawns in default amount of projectiles.
        {
          
            for (int i = 0; i < num_of_projectiles; i++)
            {
                projectiles[i] = new Projectile();
            }
           
        }

        /// <summary>
        /// new_weapon must be a valid weapons index, from 0 to num_of_weapon_types minus 1, or the
        /// lookup throws.
        /// </summary>
        public void change_weapon(int new_weapon) // will change weapons if player actually has the weapon in the inventory.
        {
            if (weapons[new_weapon].player_has_weapon) // tell player about this via a message (including the reload animation).
            {
                next_selected_weapon = new_weapon;
                changing_weapon = true;
                // The actual switch is deferred. update() completes it once the current weapon
                // reports lowered.
                weapons[weapon_equipped].lower_weapon_for_weapon_change();
            }
        }

        /// <summary>
        /// Y is forced to 0, so spawn points are always on the ground plane whatever height the
        /// caller expects.
        /// </summary>
        public void spawn(float X, float Z) // only used for Deathmatch levels, will randomize spawn points for the player and makes sure the player is idle (and full health).
        {
            alive = true;
            just_died = false;
            health = max_health; // full health.
            position.X = X;
            position.Y = 0;
            position.Z = Z; // new spawn points based on arguments.
            hurt_time = 0;
            hurt = false;
            hit = false;
            just_hurt = false;
            ready_to_respawn = false;
            speedpowerup_timer = 0;
            has_speed_powerup = false;
        }

        public void on_death()
        {
            reset_weapons(); // lose weapons and controller vibration when player dies.
            reset_vibration();
        }

        public void update(float time_mod) // main game tick event to update everything as required for the player image etc.
        {
            update_multiplier(time_mod);

            // The countdown is scaled by time_mod, but once it reaches zero the damage is applied
            // on every call.
            if (out_battle_zone) // just left the battle_zone? 
            {
                if (out_of_battle_time > 0) out_of_battle_time -= 1.0f * time_mod; // lose health unless in battle zone anytime soon.
                else
                {
                    health -= out_of_battle_damage;
                    hit = true; // showing that the player is getting hurt.
                }
            }

            // The just_died and alive checks make this block run only once per death, even while
            // health stays at or below zero.
            if (health <= 0 && !just_died && alive) //how player dies and wether or not the player can respawn (lives remaining kind of thing).
            {
                alive = false;
                on_death();
                just_died = true;
                pink_mist_alpha = pink_mist_max_alpha;
                pink_mist_scale = pink_mist_min_scale;
                time_until_ready_to_respawn = max_respawn_time;
                ready_to_respawn = false;
               
                if(lives > 0)
                {                   
                    lives--; 
                }
                else no_live_left_cant_respawn = true; // game over in deathmatch if player cannot spawn.
            }

            if (just_died) // first instance of the player being dead logic.
            {
                // The check comes before the decrement, so the fade runs one more step after alpha
                // reaches zero. From 1 at a step of 0.1, that is about 11 ticks.
                if (pink_mist_alpha <= 0) just_died = false;
                pink_mist_alpha -= 0.1f * time_mod; // fading the 'blood mist' sprite.
                pink_mist_scale += 0.3f * time_mod; // getting bigger (fading effect).
            }

            // A player with no lives left never reaches ready_to_respawn, so they stay out.
            if (!alive && !ready_to_respawn && !no_live_left_cant_respawn) // if a player is dead and can respawn
            {
                if (time_until_ready_to_respawn <= 0) // respawn timer (can set to 0 lives or less waiting time if required, defults to 0 (always can respawn upon death in current levels).
                {
                    ready_to_respawn = true; // respawn time ready.
                    // The timer is refilled here so the next death starts a full wait again.
                    time_until_ready_to_respawn = max_respawn_time; // to stop from spamming, after a little while (not when spawned!)  a player will respawn again.
                }

                else
                {
                    time_until_ready_to_respawn -= 1 * time_mod; // waiting to respawn.
                }
            }

            if (changing_weapon) // if the player has requested to change weapons with the d-pad, hold off until timer is elapsed -+
            {
                // This waits on the current weapon's lowered flag, which
                // lower_weapon_for_weapon_change() starts. Only once it is set does the index
                // switch and the new weapon reload.
                if (weapons[weapon_equipped].lowered) // timer is elapsed so:           |
                {
                    weapons[weapon_equipped].reset_reload_and_weapon_change_stuff(); //  // change weapons.
                    weapon_equipped = next_selected_weapon; //                             |
                    weapons[next_selected_weapon].reload(); //                            |
                    changing_weapon = false; // reack to keep calling this logic ------+
                }
            }

            // The >= check lets one more pass run at exactly 0. After that the value goes negative
            // and this block is skipped until display_inventory() sets it again.
            if (display_inventory_time_remaining >= 0) // if the inventory message is ready to display - counter to stop.
            {
                display_inventory_time_remaining -= time_mod; // count down to display inventory messages (set when picking up weapons in the 'Collectables executable code')
                if(display_inventory_time_remaining <= 0) // ? stop.
                {
                    // first instance of out of the loop logic.
                    pistol_picked_up = false; // reset all picked up weapons.
                    assault_rifle_picked_up = false;
                    shotgun_picked_up = false;
                    rocket_launcher_picked_up = false;
                }
            }

            // Cleared every tick, so just_hurt is true for at most one update() per hit.
            just_hurt = false; // only the first instance of player getting hurt does this.

            if (alive) // alive and just hurt? run stuff.
            {
                // Hits on a dead player are dropped, because hit is cleared below either way.
                if (hit)
                {
                    hurt = true; // so game knows to display the player in 'hurt color' (zero alpha blend for fading effect when hit).
                    just_hurt = true; // vibrate the controller for the first time said player has been hit.
                    hurt_time = max_hurt_time;
                    add_vibration(vibration_hurt_power); // +80% strength vibration (almost full strength).
                }
            }

            // hit must be set again each tick, for example by the out-of-zone damage above or by
            // outside code, before the next update().
            hit = false;
            if (hurt_time > 0)
            {
               hurt_time -= 1 * time_mod; // waiting to fade to visible (normal appearance again).
            }
            else
            {
                hurt = false; // display normal.
                hurt_time = 0;
            }

            power_up_timer(time_mod); // update effects for powerups such as jumpboots and speed powerups.

            // Velocity is added as is, not scaled by time_mod.
            position += velocity; // Update the player.
            update_vibrations(time_mod); // update controller vibrations.
            // The boxes are rebuilt after the move so that collision checks use this tick's
            // position.
            update_boundingbox(); // Update the player's boundingbox.
            update_bomb(); // update player exploding bombs if requested.
        } // End of update()

        public void update_boundingbox() // self-explainatory (updates stuff like boundingbox min, max and position etc).
        {
            AABB_bounding_box.Max = position + Max_offset;
            AABB_bounding_box.Min = position + Min_offset;
            large_box.Max = position + large_offset_max;
            large_box.Min = position + large_offset_min;
        }

        /// <summary>
        /// The timer counts up from 0 and ends the effect once it exceeds the max. At a time_mod of
        /// 1 that is about 1201 ticks.
        /// </summary>
        private void power_up_timer(float timeMod) // only used if the player has a speed powerup.
        {
            if (has_speed_powerup)
            {
                if (speedpowerup_timer <= speedpowerup_timer_max)
                {
                    speedpowerup_timer += 1 * timeMod; // speed 1 until max (drain the effect over x amount of time).
                }

                else if (speedpowerup_timer > speedpowerup_timer_max)
                {
                    speedpowerup_timer = 0; // stop the effect.
                    has_speed_powerup = false;
                }
            }
        }
      
       
        public const string name_default = "Guest"; // the default name for all players (if unused they will always be called 'guest').
    }
}
