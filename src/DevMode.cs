/*
 * Holds a set of public switches for testing options, each read and written directly as a field,
 * plus two methods that set or clear the deathmatch pair of flags together.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

//game dev mode, allows a number of options that help testing

namespace Papercraft_Monsters
{
    class DevMode
    {
        public bool ignore_controller_disconnects=false;
        public bool auto_activate_players = false;
        public bool just_display_frame_rate = false;
        public bool display_enabled = false;
        public bool shotgun_monster_spawner_enabled = false;
        public bool AI_disabled = false;
        public bool draw_npc_damage_sphere_pos = false;
        public bool toggle_ai_with_lb_button = false;
        public bool draw_title_safe_area = false;
        public bool draw_pc_title_safe_area = false;
        public bool players_can_hurt_each_other = false;
        public bool players_score_points_for_killing_each_other = false;
        public bool dawkins_mode_enabled = false;
        public bool player_can_hurt_self_with_rockets=false;

        /// <summary>
        /// This starts true, like the draw flags below; every other switch in the class is off by
        /// default.
        /// </summary>
        public bool shotgun_altfiremethod = true;

        public bool draw_hud = true;
        public bool draw_weapon = true;
        public bool draw_pause_menu = true;
        public bool draw_pickups = true;

        public bool auto_set_4_players = false;
        public bool can_change_players_midgame = false;

        public bool one_of_each_npc_type = false;

        /// <summary>
        /// Turns on both player-versus-player damage and scoring for kills between players, so the
        /// two flags stay in step.
        /// </summary>
        public void set_deathmatch()
        {
            players_can_hurt_each_other = true;
            players_score_points_for_killing_each_other = true;
        }

        /// <summary>
        /// Undoes set_deathmatch by clearing the same two flags; other flags, such as self damage
        /// from rockets, keep their values.
        /// </summary>
        public void set_not_deathmatch()
        {
            players_can_hurt_each_other = false;
            players_score_points_for_killing_each_other = false;        }


    }
}
