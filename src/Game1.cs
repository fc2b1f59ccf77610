/*
 * Declares the game's shared state: fixed-size pools for models, players, cameras, monsters,
 * pickups, blasts and projectiles, plus fonts, textures, sounds and menu sprites. The constants at
 * the top set the pool lengths, and the arrays below are allocated from them when a Game1 is
 * constructed. The constructor registers gamer services, requests a 1280x720 back buffer and sets
 * the content root. Initialize only hands off to the base game.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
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
        // Constant variables.
        private const int max_models = 16;
        private const int max_models_monsters = 20;
        /// <summary>
        /// Derived from the monster model count, so it is 20 - 2 = 18 and follows any change to
        /// max_models_monsters.
        /// </summary>
        private const int max_non_score_cube_monsters = max_models_monsters - 2;
        private const int max_models_explosions = 5;
        private const int max_models_players = 6;
        /// <summary>
        /// These constants only size the arrays declared below. Slots that hold class references
        /// stay null until something assigns them.
        /// </summary>
        private const int max_game_objects = 2;
        private const int max_cameras = 4;
        private const int max_players = 4;
        private const int max_background_objects = 2;
        private const int max_pickups = 30;
        private const int num_of_pickuptypes = 6;
        private const int max_monsters = 50;
        private const int max_collision_models = 4;
        private const int max_blasts = 30;
        private const int max_menu_sprites = 13;
        private const int num_of_player_hurt_sfx = 9;
        private const int max_alien_projectiles = 50;

        // Credits and players
        Credits credits = new Credits();
        /// <summary>
        /// Starts at one player. The player, camera, gamepad and controller arrays are still sized
        /// for max_players (4).
        /// </summary>
        int num_of_players = 1;

        Microsoft.Xna.Framework.Graphics.Texture2D[] menu_sprites = new Texture2D[max_menu_sprites];

        BoxCollider.CollisionMesh[] collision_models = new BoxCollider.CollisionMesh[max_collision_models];   // collision detection

        // Screen data.
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        Viewport defaultviewport;
        Viewport leftviewport;
        Viewport rightviewport;
        Viewport topleftviewport;
        Viewport toprightviewport;
        Viewport bottomleftviewport;
        Viewport bottomrightviewport;
        /// <summary>
        /// A parameterless Matrix constructor yields an all-zero matrix, not identity, so both
        /// projections are unusable until assigned.
        /// </summary>
        Matrix camProjectionMatrix = new Matrix();
        Matrix camProjectionMatrix_half = new Matrix();

        // Camera
        Camera[] cams = new Camera[max_cameras];

        // Players.
        Player[] players = new Player[max_players];
        Projectile[] alien_projectiles = new Projectile[max_alien_projectiles];
        /// <summary>
        /// Holds one pad state per player slot, parallel to players. Each entry is a default struct
        /// value until it is written.
        /// </summary>
        GamePadState[] currentState = new GamePadState[max_players];	// Current pad state for each gamepad

        // Control
        Info info = new Info();

        // Development statistics
        DevMode dev_mode = new DevMode();
        System.Random rand = new Random();
        Lanrora_random rand_with_gaps = new Lanrora_random();
        Geometry_helper geometryHelper = new Geometry_helper();

        // Models representing objects.
        Model[] models = new Model[max_models];
        Model[] models_monsters = new Model[max_models_monsters];
        Model[] models_players = new Model[max_models_players];
        Model[] models_explosions = new Model[max_models_explosions];
        GameObject[] gameobjects = new GameObject[max_game_objects];
        GameObject[] BackgroundObjects = new GameObject[max_background_objects];
        PickUp[] pickups = new PickUp[max_pickups];
        NPC[] monsters = new NPC[max_monsters];
        Blast[] blasts = new Blast[max_blasts];

        // Game State
        Map map = new Map();
        Timer time = new Timer();

        private SpriteFont sFont1;
        private SpriteFont sFont2;
        private SpriteFont sFontBig;
        private SpriteFont hintFont;
        private Texture2D Crosshair;
        private Texture2D healthbar;
        private Texture2D Menu_background;
        private Texture2D Paused_sprite;
        private Texture2D arrow;
        private Texture2D arrow_down;
        private Texture2D haze;
        private SoundEffect music_01;
        private SoundEffectInstance music_01_instance;

        WaveManager wave_manager = new WaveManager();

        /// <summary>
        /// The test segment runs along x from -10 to 10 at a fixed height and depth, so it is 20
        /// units long. The hit flag starts false.
        /// </summary>
        Vector3 testRayStart = new Vector3(-10, 2.1f, 1.1f);
        Vector3 testRayEnd = new Vector3(10, 2.1f, 1.1f);
        bool testRayHit = false;
        bool bullet_hit = false;


        //Menu sprites
        PictureBox main_title = new PictureBox();
        PictureBox wave_complete_pic = new PictureBox();
        PictureBox press_start = new PictureBox();
        PictureBox ready = new PictureBox();
        PictureBox game_over = new PictureBox();
        PictureBox scoreboard = new PictureBox();
        PictureBox score = new PictureBox();
        PictureBox name = new PictureBox();
        PictureBox kills = new PictureBox();
        PictureBox deaths = new PictureBox();

        // Audio
        SoundEffect sfx_gun_pickup;
        SoundEffect sfx_health_pickup;
        SoundEffect sfx_bomb_pickup;
        SoundEffect bomb_noise;
        SoundEffect explosion_01;
        SoundEffect menu_click_lanrora;
        SoundEffect misfire;
        SoundEffect monster_death_02;
        SoundEffect teleport;
        SoundEffect laser_shot;
        SoundEffect multiplier_sound;
        SoundEffect[] player_hurt_sfx = new SoundEffect[num_of_player_hurt_sfx];
        lanrora_sfx monster_swipe = new lanrora_sfx();
        /// <summary>
        /// These lengths are literals rather than constants: four fire sounds but only three reload
        /// sounds. Indexing both arrays with the same weapon number therefore needs care.
        /// </summary>
        SoundEffect[] weapons_fire = new SoundEffect[4];
        SoundEffect[] weapons_reload = new SoundEffect[3];
        lanrora_sfx multiplier_sound_cha_ching = new lanrora_sfx();

        // Sprites
        PictureBox controller_image = new PictureBox();
        /// <summary>
        /// Unlike the single PictureBox fields, which are created here, this array only reserves
        /// four null slots.
        /// </summary>
        PictureBox[] weapon_graphics = new PictureBox[4];
        PictureBox dpad_cross = new PictureBox();
        PictureBox a_continue = new PictureBox();
        PictureBox a_select = new PictureBox();

		// Graphical
		TextAlignment text_align = new TextAlignment();

        /// <summary>
        /// Every entry is false by default. The combined flag below starts true independently of
        /// this array, so the two disagree until one of them is updated.
        /// </summary>
        bool[] controller_active = new bool[max_players];
        bool all_used_controllers_active = true;

        public Game1()
        {
            // The component is added in the constructor so that it is already registered when
            // base.Initialize initializes the component list.
            Components.Add(new GamerServicesComponent(this));

            // GraphicsDeviceManager has to be created in the constructor. The preferred 1280x720
            // size applies when the device is created.
            graphics = new GraphicsDeviceManager(this);

            graphics.PreferredBackBufferHeight = 720;
            graphics.PreferredBackBufferWidth = 1280;

            // Asset names passed to Content.Load are resolved relative to this folder.
            Content.RootDirectory = "Content";
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // base.Initialize initializes the registered components, including the gamer services
            // one, and then calls LoadContent. Any setup added here that LoadContent needs must
            // come before this call.
            base.Initialize();
        }
    }
}
