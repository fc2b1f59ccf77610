/*
 * Loads fonts, sounds, textures and models through the ContentManager into fields of Game1, then
 * builds split-screen viewports, projection matrices and default object pools. LoadContent runs as
 * one ordered pass, and several steps depend on earlier ones. Collision meshes wrap monster models
 * that are already loaded, and picture boxes are created before their textures are assigned. After
 * loading, each pool array is filled up to its max_ count, players get start positions and angles
 * and are set up by index, and a few fixed scene objects are placed. UnloadContent does nothing
 * itself.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;
using BoxCollider;

namespace Papercraft_Monsters
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);        
           
            //Load all the application content

            //Load font assets
            sFont1 = Content.Load<SpriteFont>("SpriteFont1");
            // Each Load call reads a compiled asset by name. ContentManager caches what it loads,
            // so loading the same name again returns the same instance rather than a second copy.
            sFont2 = Content.Load<SpriteFont>("SpriteFontTwo");
            sFontBig = Content.Load<SpriteFont>("SpriteFontBig");
            hintFont = Content.Load<SpriteFont>("hintFont");

            //load music
            music_01 = Content.Load<SoundEffect>("audio\\johnthriller1");
            // CreateInstance returns a SoundEffectInstance, a single controllable playing copy
            // that can be paused, stopped or looped. SoundEffect.Play, by contrast, starts an
            // independent copy that cannot be reached afterwards.
            music_01_instance = music_01.CreateInstance();

            // load sounds
            wave_manager.wave_complete_noise = Content.Load<SoundEffect>("audio\\PM Ta_Da");
            // The wave-complete sound is stored on wave_manager rather than on Game1, and it also
            // gets its own instance so that one playing copy can be controlled.
            wave_manager.wave_complete_instance = wave_manager.wave_complete_noise.CreateInstance();
            explosion_01 = Content.Load<SoundEffect>("audio\\PM_explosion_01");
            menu_click_lanrora = Content.Load<SoundEffect>("audio\\PM_menu_click_lanrora");
            misfire = Content.Load<SoundEffect>("audio\\PM_misfire");
            monster_death_02 = Content.Load<SoundEffect>("audio\\PM_monster_death_02");
            laser_shot = Content.Load<SoundEffect>("audio\\Laser_Shoot22");
            bomb_noise = Content.Load<SoundEffect>("audio\\possible_bomb_noise_02");
            teleport = Content.Load<SoundEffect>("audio\\PM_teleport_01");
            // monster_swipe pairs a SoundEffect with a volume_mod value kept beside it, 0.4 here.
            // How that value scales playback is decided where the sound is played.
            monster_swipe.effect = Content.Load<SoundEffect>("audio\\swipe_04");
            monster_swipe.volume_mod = 0.4f;

            // These four PictureBox slots are created before their tex and set_box are assigned
            // further down, so this loop must stay ahead of those lines.
            for (int i = 0; i < 4; i++)
                weapon_graphics[i] = new PictureBox();

            // Fire sounds use indexes 0 to 3 in the same order as the weapon symbols and weapon
            // models below: pistol, assault rifle, shotgun, rocket launcher.
            weapons_fire[0] = Content.Load<SoundEffect>("audio\\PM_pistol_fire");
            weapons_fire[1] = Content.Load<SoundEffect>("audio\\PM_AR_fire");
            weapons_fire[2] = Content.Load<SoundEffect>("audio\\PM_shotgun_blast_02");
            weapons_fire[3] = Content.Load<SoundEffect>("audio\\PM_rocket_launch");
            // Only three reload sounds are loaded for four weapons, and slot 0 is the asset shared
            // by pistol and assault rifle. Reload indexes therefore do not line up one-to-one with
            // fire indexes.
            weapons_reload[0] = Content.Load<SoundEffect>("audio\\PM_pistol_AR_reload");
            weapons_reload[1] = Content.Load<SoundEffect>("audio\\PM_shotgun_reload");
            weapons_reload[2] = Content.Load<SoundEffect>("audio\\PM_rocket_launcher_reload");
            
            // Nine hurt sounds fill indexes 0 to 8, and only those indexes are loaded here.
            player_hurt_sfx[0] = Content.Load<SoundEffect>("audio\\PM_player_hurt_01");
            player_hurt_sfx[1] = Content.Load<SoundEffect>("audio\\PM_player_hurt_02");
            player_hurt_sfx[2] = Content.Load<SoundEffect>("audio\\PM_player_hurt_03");
            player_hurt_sfx[3] = Content.Load<SoundEffect>("audio\\PM_player_hurt_04");
            player_hurt_sfx[4] = Content.Load<SoundEffect>("audio\\PM_player_hurt_05");
            player_hurt_sfx[5] = Content.Load<SoundEffect>("audio\\PM_player_hurt_06");
            player_hurt_sfx[6] = Content.Load<SoundEffect>("audio\\PM_player_hurt_07");
            player_hurt_sfx[7] = Content.Load<SoundEffect>("audio\\PM_player_hurt_08");
            player_hurt_sfx[8] = Content.Load<SoundEffect>("audio\\PM_player_hurt_09");

            sfx_gun_pickup = Content.Load<SoundEffect>("audio\\PM_gun_pickup_01");
            sfx_health_pickup = Content.Load<SoundEffect>("audio\\PM_health_pickup_01");
            sfx_bomb_pickup = Content.Load<SoundEffect>("audio\\possible_bomb_noise_01");
            multiplier_sound = Content.Load<SoundEffect>("audio\\PM_score_multiplier");
            // Like monster_swipe, this pairs an effect with a volume_mod, here 2 instead of 0.4.
            multiplier_sound_cha_ching.effect = Content.Load<SoundEffect>("audio\\multiplier_4");
            multiplier_sound_cha_ching.volume_mod = 2;

            //split screen stuff
            defaultviewport = graphics.GraphicsDevice.Viewport;
            leftviewport = defaultviewport;
            rightviewport = defaultviewport;
            topleftviewport = defaultviewport;
            toprightviewport = defaultviewport;
            bottomleftviewport = defaultviewport;
            bottomrightviewport = defaultviewport;

            // Halving is integer division: on a 1280x720 screen every split viewport becomes 640
            // wide. With an odd width such as 1281, each half is still 640 and the last pixel
            // column is not covered.
            leftviewport.Width /= 2;
            rightviewport.Width /= 2;
            topleftviewport.Width /= 2;
            toprightviewport.Width /= 2;
            bottomleftviewport.Width /= 2;
            bottomrightviewport.Width /= 2;

            // Only the four quadrants halve their height. On 1280x720, left and right are 640x720
            // and each quadrant is 640x360.
            topleftviewport.Height /= 2;
            toprightviewport.Height /= 2;
            bottomleftviewport.Height /= 2;
            bottomrightviewport.Height /= 2;

            // Right-side viewports begin where the left half ends, X = 640 in the example. Left
            // and top-left keep the X = 0 they copied.
            rightviewport.X = leftviewport.Width;
            toprightviewport.X = leftviewport.Width;

            // Bottom quadrants begin at the quarter height, Y = 360 in the example, and
            // bottom-right also moves to X = 640, so the four quarters tile the screen.
            bottomleftviewport.Y = topleftviewport.Height;
            bottomrightviewport.X = topleftviewport.Width;
            bottomrightviewport.Y = topleftviewport.Height;

            //set up camera defaults
            camProjectionMatrix = Matrix.CreatePerspectiveFieldOfView(
            MathHelper.ToRadians(45.0f), graphics.GraphicsDevice.Viewport.AspectRatio,
            1.0f, 10000.0f);

            // Halving the aspect ratio fits the half-width, full-height left and right viewports:
            // 16:9, about 1.78, becomes about 0.89. Quadrants halve both sides and keep the
            // full-screen ratio, so the first matrix suits them. Both matrices use a 45° vertical
            // field of view, near plane 1 and far plane 10000, and both are computed from the
            // viewport size at load time only.
            camProjectionMatrix_half = Matrix.CreatePerspectiveFieldOfView(
            MathHelper.ToRadians(45.0f), graphics.GraphicsDevice.Viewport.AspectRatio / 2,1.0f, 10000.0f);

            haze = Content.Load<Texture2D>("Overlays\\PM_haze_01");
            controller_image.tex = Content.Load<Texture2D>("Overlays\\PM_controller_image_01");
            controller_image.set_box(0, 0, 1, 1);
            weapon_graphics[0].tex = Content.Load<Texture2D>("Overlays\\PM_pistol_symbol");
            weapon_graphics[1].tex = Content.Load<Texture2D>("Overlays\\PM_AR_symbol");
            weapon_graphics[2].tex = Content.Load<Texture2D>("Overlays\\PM_shotgun_symbol");
            weapon_graphics[3].tex = Content.Load<Texture2D>("Overlays\\PM_rocket_launcher_symbol");

            dpad_cross.tex = Content.Load<Texture2D>("Overlays\\xboxControllerDPad");
            a_continue.tex = Content.Load<Texture2D>("Overlays\\a_continue");
            a_select.tex = Content.Load<Texture2D>("Overlays\\a_select");
            a_continue.set_box(0.5f, 0.82f, 255, 60);
            a_select.set_box(0.5f, 0.18f, 195, 60);
            dpad_cross.set_box(0, 0, 64, 64);

            // The four weapon symbols sit at offsets (0,-64), (80,0), (0,64) and (-80,0), one on
            // each side of a shared centre. Each offset equals the symbol's own width or height of
            // 80 by 64, and the order matches the weapon indexes.
            weapon_graphics[0].set_box(0, -64, 80, 64);
            weapon_graphics[1].set_box(80, 0, 80, 64);
            weapon_graphics[2].set_box(0, 64, 80, 64);
            weapon_graphics[3].set_box(-80, 0, 80, 64);

 
            Crosshair = Content.Load<Texture2D>("Overlays\\PM_crosshair_01");
            healthbar = Content.Load<Texture2D>("Overlays\\PM_white_square");
            Menu_background = Content.Load<Texture2D>("Overlays\\PM_menu_background_01b");
            //MENU
            main_title.tex = Content.Load<Texture2D>("Overlays\\PM_title_02");
            wave_complete_pic.tex = Content.Load<Texture2D>("Overlays\\PM_wave_complete");
            press_start.tex = Content.Load<Texture2D>("Overlays\\PM_press_start");
            ready.tex = Content.Load<Texture2D>("Overlays\\PM_ready");
            game_over.tex = Content.Load<Texture2D>("Overlays\\PM_game_over");
            scoreboard.tex = Content.Load<Texture2D>("Overlays\\PM_scoreboard");
            score.tex = Content.Load<Texture2D>("Overlays\\PM_score");
            kills.tex = Content.Load<Texture2D>("Overlays\\PM_kills");
            deaths.tex = Content.Load<Texture2D>("Overlays\\PM_deaths");
            name.tex = Content.Load<Texture2D>("Overlays\\PM_name");


            main_title.set_box(0.3f, 0.1f, 0.4f, 0.25f);
            wave_complete_pic.set_box(0.3f, 0.2f, 0.4f, 0.25f);
            // press_start is positioned from defaultviewport itself, using its centre (640, 360 on
            // 1280x720) as captured at load time.
            press_start.set_box(defaultviewport.Width/2, defaultviewport.Height/2,240,80);
            ready.set_box(0.3f, 0.2f, 0.4f, 0.2f);
            game_over.set_box(0.3f, 0.2f, 0.4f, 0.2f);
            scoreboard.set_box(0.3f, 0.0f, 0.4f, 0.2f);
            // score, kills and deaths share one row at 0.25, spaced 0.25 apart, with name at 0 on
            // the same row.
            score.set_box(0.25f, 0.25f, 0.1f, 0.1f);
            kills.set_box(0.5f, 0.25f, 0.1f, 0.1f);
            deaths.set_box(0.75f, 0.25f, 0.1f, 0.1f);
            name.set_box(0.0f, 0.25f, 0.1f, 0.1f);

            arrow = Content.Load<Texture2D>("Overlays\\PM_arrorw_up");
            arrow_down = Content.Load<Texture2D>("Overlays\\PM_arrow_down");

            // Entries 0 to 5 are the main menu, 6 to 8 are continue, restart and end game, 9 to 11
            // are the player counts, and 12 is controls.
            menu_sprites[0] = Content.Load<Texture2D>("Overlays\\PM_mainmenu_sp");
            menu_sprites[1] = Content.Load<Texture2D>("Overlays\\PM_mainmenu_co_op");
            menu_sprites[2] = Content.Load<Texture2D>("Overlays\\PM_mainmenu_dm");
            menu_sprites[3] = Content.Load<Texture2D>("Overlays\\PM_mainmenu_options");
            menu_sprites[4] = Content.Load<Texture2D>("Overlays\\PM_mainmenu_credits");
            menu_sprites[5] = Content.Load<Texture2D>("Overlays\\PM_mainmenu_exit");
            menu_sprites[6] = Content.Load<Texture2D>("Overlays\\PM_continue");
            menu_sprites[7] = Content.Load<Texture2D>("Overlays\\PM_restart");
            menu_sprites[8] = Content.Load<Texture2D>("Overlays\\PM_end_game");
            menu_sprites[9] = Content.Load<Texture2D>("Overlays\\PM_2players");
            menu_sprites[10] = Content.Load<Texture2D>("Overlays\\PM_3players");
            menu_sprites[11] = Content.Load<Texture2D>("Overlays\\PM_4players");
            menu_sprites[12] = Content.Load<Texture2D>("Overlays\\PM_controls");

            //load models
            models[0] = Content.Load<Model>("Models\\PM_conc_tile_lit_01b");
            models[1] = Content.Load<Model>("Models\\PM_moon_01");
            models[2] = Content.Load<Model>("Models\\PM_stars_01");
            models[3] = Content.Load<Model>("Models\\PM_bomb");
            models[4] = Content.Load<Model>("Models\\PM_pistol_01");
            models[5] = Content.Load<Model>("Models\\PM_muzzle_flash_01");
            models[6] = Content.Load<Model>("Models\\PM_assault_rifle_01");
            models[7] = Content.Load<Model>("Models\\PM_shotgun_01");
            models[8] = Content.Load<Model>("Models\\PM_rocket_launcher_01");
            models[9] = Content.Load<Model>("Models\\PM_black_floor");
            models[10] = Content.Load<Model>("Models\\PM_healthpack");
            models[11] = Content.Load<Model>("Models\\PM_hemisphere");
            models[12] = Content.Load<Model>("Models\\PM_energy_shot");
            models[13] = Content.Load<Model>("Models\\PM_eyeball_iris");
            models[14] = Content.Load<Model>("Models\\PM_aztec_statue_mouth_and_eyes");
            models[15] = Content.Load<Model>("Models\\PM_rings");

            models_explosions[0] = Content.Load<Model>("Models\\PM_explosion_01");
            models_explosions[1] = Content.Load<Model>("Models\\PM_explosion_02");
            models_explosions[2] = Content.Load<Model>("Models\\PM_explosion_03");
            models_explosions[3] = Content.Load<Model>("Models\\PM_explosion_04");
            models_explosions[4] = Content.Load<Model>("Models\\PM_explosion_05");

            // Monster models run from 0 to 19, and slots 15 to 19 hold the saucer, eyeball, statue
            // and two score cubes. Index order matters because the collision meshes below reuse
            // slots 0, 15 and 18.
            models_monsters[0] = Content.Load<Model >("Models\\PM_char_zombie_01");
            models_monsters[1] = Content.Load<Model>("Models\\PM_char_zombie_07");
            models_monsters[2] = Content.Load<Model>("Models\\PM_char_zombie_03");
            models_monsters[3] = Content.Load<Model>("Models\\PM_char_mummy_01");
            models_monsters[4] = Content.Load<Model>("Models\\PM_char_zombie_04");
            models_monsters[5] = Content.Load<Model>("Models\\PM_char_zombie_05");
            models_monsters[6] = Content.Load<Model>("Models\\PM_char_hairy_dude_01");
            models_monsters[7] = Content.Load<Model>("Models\\PM_char_cyclops");
            models_monsters[8] = Content.Load<Model>("Models\\PM_char_bug_eyed_monster");
            models_monsters[9] = Content.Load<Model>("Models\\PM_char_zombie_06");
            models_monsters[10] = Content.Load<Model>("Models\\PM_char_vampire");
            models_monsters[11] = Content.Load<Model>("Models\\PM_char_frankensteins_monster");
            models_monsters[12] = Content.Load<Model>("Models\\PM_char_clown");
            models_monsters[13] = Content.Load<Model>("Models\\PM_char_alien");
            models_monsters[14] = Content.Load<Model>("Models\\PM_char_robot_01");
            models_monsters[15] = Content.Load<Model>("Models\\PM_flying_saucer");
            models_monsters[16] = Content.Load<Model>("Models\\PM_eyeball_03");
            models_monsters[17] = Content.Load<Model>("Models\\PM_aztec_statue_03");
            models_monsters[18] = Content.Load<Model>("Models\\PM_score_cube_100");
            models_monsters[19] = Content.Load<Model>("Models\\PM_score_cube_500");

            // Six player models are loaded, while four player slots get start positions below.
            models_players[0] = Content.Load<Model>("Models\\PM_char_soldier");
            models_players[1] = Content.Load<Model>("Models\\PM_char_girl_in_the_red_top");
            models_players[2] = Content.Load<Model>("Models\\PM_char_scientist");
            models_players[3] = Content.Load<Model>("Models\\PM_char_dave");
            models_players[4] = Content.Load<Model>("Models\\PM_char_girl_jeans_02");
            models_players[5] = Content.Load<Model>("Models\\PM_char_space_trooper");
            
            // Collision meshes are built only after models_monsters is filled, because three of
            // them wrap models already loaded. Slot 2 instead loads its own collision model for
            // the eyeball rather than reusing models_monsters[16].
            collision_models[0] = new CollisionMesh(models_monsters[0], 2);
            collision_models[1] = new CollisionMesh(models_monsters[15], 2);
            collision_models[2] = new CollisionMesh(Content.Load<Model>("Models\\PM_eyeball_collision_mdl"), 2);
            collision_models[3] = new CollisionMesh(models_monsters[18], 2);
            
            info.set();

            /////////////////////////////////SET DEFAULTS////////////////////////////////////

            for (int a = 0; a < max_game_objects; a++)
                gameobjects[a] = new GameObject();

            // From here each pool is filled up to its max_ constant, so no slot is null when the
            // setup below indexes it. Every alien projectile gets model slot 12, the energy shot,
            // before set_alien_projectile runs on it.
            for (int i = 0; i < max_alien_projectiles; ++i)
            {
                alien_projectiles[i] = new Projectile();
                alien_projectiles[i].model = 12;
                alien_projectiles[i].set_alien_projectile();
            }
                               

            for (int a = 0; a < max_cameras; a++)
                cams[a] = new Camera();

            for (int a = 0; a < max_players; a++)
                players[a] = new Player();

            // GamePadState is a struct, so new GamePadState() is its default value, with no
            // buttons pressed and IsConnected false.
            for (int a = 0; a < max_players; a++)
                currentState[a] = new GamePadState();

            for (int a = 0; a < max_background_objects; a++)
                BackgroundObjects[a] = new GameObject();

            // Each pickup and each monster receives its own array index as its identifier, so
            // index and ID stay equal.
            for (int a = 0; a < max_pickups; a++)
                pickups[a] = new PickUp(a);

            for (int a = 0; a < max_monsters; a++)
            {
                monsters[a] = new NPC();
                monsters[a].set_ID(a);  
            }

            for (int a = 0; a < max_blasts; a++)
            {
                blasts[a] = new Blast();
            }
      
            // position_start values sit 10 units from the origin on the X-Z plane at Y = 0, one
            // per axis direction. These lines write up to players[3], so max_players must be at
            // least 4.
            players[0].position_start = new Vector3(0, 0, 10);
            players[1].position_start = new Vector3(10, 0, 0);
            players[2].position_start = new Vector3(0, 0, -10);
            players[3].position_start = new Vector3(-10, 0, 0);

            // dm_start values are five times farther out, at 50 units. Players 0 and 1 face each
            // other across the Z axis, and players 2 and 3 across the X axis.
            players[0].dm_start = new Vector3(0, 0, 50);
            players[1].dm_start = new Vector3(0, 0, -50);
            players[2].dm_start = new Vector3(50, 0, 0);
            players[3].dm_start = new Vector3(-50, 0, 0);

            // Each deathmatch start angle faces its player inward, toward the origin: yaw 0
            // looks along +Z.
            players[0].dm_start_rot.Y = (float)Math.PI;
            players[1].dm_start_rot.Y = 0;
            // Worked check: player 2 starts at +X 50, and a yaw of -π/2 turns the +Z view toward
            // -X, back to the centre. Player 3 at -X uses +π/2 to turn toward +X.
            players[2].dm_start_rot.Y = -(float)Math.PI / 2;
            players[3].dm_start_rot.Y = (float)Math.PI / 2;

            // set_up runs after all start positions and angles are assigned, and each player
            // receives its own index.
            for (int a = 0; a < max_players; a++)
                players[a].set_up(a);

            gameobjects[0].model = 0;
            gameobjects[0].position = new Vector3(0, -3, 0);
            // Both floor layers share this rotation, -π/2 about X and π/2 about Z, and this one is
            // scaled 15 times.
            gameobjects[0].rot = new Vector3((float)(-Math.PI / 2), 0, (float)(Math.PI / 2));
            gameobjects[0].scale = 15;

            gameobjects[1].model = 9;
            gameobjects[1].rot = new Vector3((float)(-Math.PI / 2), 0, (float)(Math.PI / 2));
            // The second layer sits at Y -3.2, 0.2 below the tile at -3, so the two surfaces do
            // not share a plane.
            gameobjects[1].position = new Vector3(0, -3.2f, 0);
            gameobjects[1].scale = 1;

            // Of the two background objects only the moon sets use_backgroundOffset. The star mesh
            // at scale 100 is instead turned -π/2 about X.
            BackgroundObjects[0].model = 1;
            BackgroundObjects[0].scale = 80;
            BackgroundObjects[0].rot.Z = -0.5f;
            BackgroundObjects[0].use_backgroundOffset = true;

            BackgroundObjects[1].model = 2;
            BackgroundObjects[1].scale = 100;
            BackgroundObjects[1].rot.X = -(float)(Math.PI / 2);
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }
    }
}
