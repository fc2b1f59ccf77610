/*
 * Holds up to ten menu entries in a fixed array that the constructor fills. Each set_ method
 * reconfigures the first num_of_items entries for one screen, giving each its sprite index or
 * text, an action flag and its layout. The main, pause and player-count menus place items by
 * screen fractions. The options menu gets pixel positions from arrange_options_menu. The set_
 * methods only assign fields and never clear them, so an entry keeps whatever an earlier call on
 * the same Menu left in it.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Papercraft_Monsters
{
    class Menu
    {
        /// <summary>
        /// Every loop here stops at num_of_items, so it must stay at or below max_items (10), or
        /// item[i] runs past the array.
        /// </summary>
        public int num_of_items = 2;
        private static int max_items = 10;
        public bool open = false;
        public Menu_item[] item = new Menu_item[max_items];
        public int selected = 0;
        public bool vertical = true;
        public bool character_select = false;

        public bool accessed_from_pause_menu = false;


        /// <summary>
        /// Creating every slot up front lets the set_ methods write item fields without null
        /// checks.
        /// </summary>
        public Menu()
        {
            for (int i = 0; i < max_items; i++)
            {
                item[i] = new Menu_item();
            }
        }

        /// <summary>
        /// Changes only the count and layout flags; no item fields are written here.
        /// </summary>
        public void set_character_menu()
        {
            num_of_items = 6;
            vertical = false;
            character_select = true;
            
            

        }

        /// <summary>
        /// item[0] is centred horizontally and the others copy its X. They stack in 30-pixel steps
        /// starting 200 pixels below the title-safe top, so item[2].Y is that top plus 260. It
        /// reads num_of_items, so set_options_menu should have run first so that five rows are
        /// placed.
        /// </summary>
        public void arrange_options_menu(Viewport port, SpriteFont sfont)
        {
            item[0].center_text_pos_x(port,sfont);
            item[0].Y = port.TitleSafeArea.Y + 200;
            
            for (int i = 1; i < num_of_items; i++)
            {
                item[i].X = item[0].X;
                item[i].Y = port.TitleSafeArea.Y + 200 + (30 * i);
            }
        }

        public void set_options_menu()
        {
            num_of_items = 5;
            vertical = true;

            item[0].text = "Sound Effects Volume: ";
            item[0].sound_effects_volume = true;

            item[1].text = "Music Volume: ";
            item[1].music_volume = true;

            item[2].text = "Select Storage Device";
            item[2].change_storage_device = true;

           
            item[3].text = "Reset to Defaults";
            item[3].reset_volume_defaults = true;

          

            item[4].text = "Return";
            item[4].go_back = true;

            for (int i = 0; i < num_of_items; i++)
            {
                item[i].col = Color.Gray;
            }
        }

        public void set_player_numbers_menu()
        {
            num_of_items = 3;
            vertical = true;

            item[0].sprite = 9;
            item[0].twoplayers = true;

            item[1].sprite = 10;
            item[1].threeplayers = true;

            item[2].sprite = 11;
            item[2].fourplayers = true;

            

            for (int i = 0; i < num_of_items; i++)
            {
                item[i].width = 0.2f;
                // Rows are 0.05 apart and 0.04 tall, which leaves a 0.01 gap, and the third item
                // ends at 0.5 + 0.04 = 0.54.
                item[i].Y = 0.4f + (0.05f * i); //40% from top of screen + gaps between as determined by item[i]
                item[i].height = 0.04f;
                item[i].X = 0.35f;
                item[i].col = Color.Yellow;
            }
           
        }

        public void set_pause_menu()
        {
            // Unlike the other set_ methods, this one leaves vertical as it was.
            num_of_items = 5;

            item[0].sprite = 6;//continue
            item[1].sprite = 7;//restart
            item[2].sprite = 3;//options
            item[3].sprite = 12;//controls
            item[4].sprite = 8; //exit

            item[0].width = 0.19f;
            item[1].width = 0.15f;
            item[2].width = 0.15f;
            item[3].width = 0.18f;
            item[4].width = 0.2f;

            item[0].game_continue = true;
            item[1].game_restart = true;
            item[2].open_pause_options_menu = true;
            item[3].controls_from_pause = true;
            item[4].end_game = true;

            // One factor enlarges widths, heights and row spacing together. item[4].width becomes
            // 0.2 × 1.8 = 0.36, and item[4].Y = 0.30 + 0.05 × 4 × 1.8 = 0.66.
            float scale = 1.8f;

            // The widths are reassigned just above, so calling set_pause_menu again does not
            // compound the scaling.
            for (int i = 0; i < num_of_items; i++)
            {
                item[i].width *= scale;
            }
            for (int i = 0; i < num_of_items; i++)
            {
                item[i].Y = 0.30f + (0.05f * i * scale); //30% from top of screen + gaps between as determined by item[i]
                item[i].height = 0.04f * scale;
                item[i].X = 0.35f;
                item[i].col = Color.Yellow;
            }
        }

        public void set_main_menu()
        {
            // Seven rows run from Y 0.4 to 0.7. They share X 0.35, so differing widths leave them
            // left-aligned.
            num_of_items = 7;

            item[0].start_singleplayer_mode = true;
            
            item[0].width = 0.25f;
            item[0].sprite = 0;//start
            item[1].start_co_op = true;
            item[1].width = 0.28f;
            item[1].sprite = 1;//coop
            item[2].width = 0.25f;
            item[2].start_dm = true;
            item[2].sprite = 2;//deathmatch
            item[3].width = 0.17f;
            item[3].open_options_menu = true;
            item[3].sprite = 3;//option
            item[4].width = 0.18f;
            item[4].controls = true;
            item[4].sprite = 12; //controls
            item[5].width = 0.16f;
            item[5].sprite = 4;//credit
            item[5].roll_credits = true;
            item[6].exit_game = true;
            item[6].width = 0.09f;
            item[6].sprite = 5;//end

            


            for (int i = 0; i < num_of_items; i++)
            {
                item[i].Y = 0.4f + (0.05f * i); //40% from top of screen + gaps between as determined by item[i]
                item[i].height = 0.04f;
                item[i].X = 0.35f;
                item[i].col = Color.Yellow;
            }


        }
    }
}
