/*
 * Describes one menu entry: its position and size, its display text, and a set of action flags
 * where a flag set to true says what choosing the entry does. Its layout methods turn these values
 * into screen positions for drawing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Papercraft_Monsters
{
    class Menu_item
    {
        public float X = 0;
        public float Y = 0;

        public float height = 0;
        public float width = 0;
        public bool pressed = false;

        public int sprite = 0;

        public Color col = new Color();//text colour
        /// <summary>
        /// Fraction of the viewport width that a selected entry moves left; only the selected form
        /// of get_picture_box reads it.
        /// </summary>
        public float selected_X_offset = -0.05f;
        /// <summary>
        /// Multiplier applied to both width and height of a selected entry.
        /// </summary>
        public float selected_scale_increase = 1.2f;

        //set menu item action to true

        public bool start_sp=false;
        public bool start_co_op = false;
        public bool start_dm = false;
        public bool open_options_menu = false;
        public bool roll_credits = false;
        public bool exit_game = false;
        public bool controls = false;
        public bool controls_from_pause = false;
        public bool twoplayers = false;
        public bool threeplayers = false;
        public bool fourplayers = false;
        public bool start_singleplayer_mode=false;
        public bool game_continue = false;
        public bool game_restart = false;
        public bool open_pause_options_menu = false;
        public bool end_game = false;

        //For options main menu
        public string text = null; //options item text
        public bool uses_text = false;
        public bool sound_effects_volume = false;//if action=true then dispplay text and change item value
        public bool music_volume = false;//if action=true then dispplay text and change item value
        public bool change_storage_device = false;
        public bool reset_volume_defaults = false;

        public bool go_back = false;


        /// <summary>
        /// Sets X in pixels so the measured text is centred across the viewport, so text must
        /// already hold the string. VP.Width / 2 is integer division, so an odd width drops half a
        /// pixel.
        /// </summary>
        public void center_text_pos_x(Viewport VP, SpriteFont font)
        {
            X = VP.X + VP.Width / 2 - font.MeasureString(text).X / 2f;
        }

        public void center_text_pos_y(Viewport VP, SpriteFont font)
        {
            Y = VP.Y + VP.Height / 2 - font.MeasureString(text).Y / 2;
        }

        /// <summary>
        /// Treats X, Y, width and height as fractions of the viewport, not pixels; for example
        /// X=0.4 and width=0.2 on a 1280-wide viewport at VP.X=0 give rec.X=512 and rec.Width=256.
        /// </summary>
        public Rectangle get_picture_box(Viewport VP)
        {
            Rectangle rec = new Rectangle();
            rec.X = (int)(X * VP.Width) + VP.X;
            rec.Y = (int)(Y * VP.Height) + VP.Y;
            rec.Width = (int)(width * VP.Width);
            rec.Height = (int)(height * VP.Height);
            return rec;
        }


        /// <summary>
        /// A selected box shifts left by selected_X_offset and grows by selected_scale_increase
        /// from its top-left corner; with X=0.4 and width=0.2 on 1280 pixels it becomes rec.X=448
        /// and rec.Width=307.
        /// </summary>
        public Rectangle get_picture_box(Viewport VP,bool is_selected)
        {
            Rectangle rec = new Rectangle();
            if (is_selected)
            {
                rec.X = (int)((X + selected_X_offset) * VP.Width) + VP.X;
                rec.Y = (int)(Y * VP.Height) + VP.Y;
                rec.Width = (int)(width * selected_scale_increase * VP.Width);
                rec.Height = (int)(height * selected_scale_increase * VP.Height);
            }
            else
            {
                rec.X = (int)(X * VP.Width) + VP.X;
                rec.Y = (int)(Y * VP.Height) + VP.Y;
                rec.Width = (int)(width * VP.Width);
                rec.Height = (int)(height * VP.Height);
            }
            return rec;
        }
    }
}
