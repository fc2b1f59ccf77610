/*
 * Computes screen positions for text and pictures inside a viewport. TextAlignment turns a
 * rectangle, a SpriteFont and margins into draw positions. It measures the string with
 * MeasureString to centre or right-align it, and it steps between lines by the font's LineSpacing
 * plus extra spacing. PictureBox stores X, Y, width and height, and each getter reads them
 * differently: as pixel offsets, viewport fractions or a centre point. Its pulse method changes
 * scale, which only the pulsing getters apply.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Papercraft_Monsters
{
    public class TextAlignment
    {
        public Vector2 center_text(SpriteFont font, Rectangle vp, string text)
        {
            // Centres the measured string both ways: for a 200 by 100 rect at the origin and text
            // measuring 50 by 20, it returns (75, 40). vp.Width / 2 is integer division, so an odd
            // width loses half a pixel.
            return new Vector2((vp.X + (vp.Width / 2) - (font.MeasureString(text).X / 2)), (vp.Y + (vp.Height / 2) - (font.MeasureString(text).Y / 2)));
        }
        public Vector2 center_text_top(SpriteFont font, Rectangle vp, float space_from_top, float additional_line_spacing, int line_num, string text)
        {
            return new Vector2((vp.X + (vp.Width / 2) - (font.MeasureString(text).X / 2)), this.align_top(font, vp, space_from_top, additional_line_spacing, line_num));
        }
        /// <summary>
        /// Returns the X at which the text's right edge sits indent pixels inside the rect's right
        /// edge: rect X 0, width 200, text 50 wide and indent 10 give 140.
        /// </summary>
        public float align_right(SpriteFont font, Rectangle vp, float indent, string text)
        {
            return (vp.X + (vp.Width) - (font.MeasureString(text).X + indent));
        }
        public float align_left(Rectangle vp, float indent)
        {
            return ( vp.X + indent );
        }
        public float align_top(SpriteFont font, Rectangle vp, float space_from_top, float additional_line_spacing, int line_num)
        {
            return (vp.Y + space_from_top + (font.LineSpacing + additional_line_spacing) * (line_num));
        }
        public float align_bottom(SpriteFont font, Rectangle vp, float space_from_bottom, float additional_line_spacing, int line_num, int num_of_lines)
        {
            return (vp.Y + vp.Height - space_from_bottom + (font.LineSpacing + additional_line_spacing) * (line_num) - (font.LineSpacing + additional_line_spacing) * (num_of_lines));
        }
        /// <summary>
        /// Each combined helper pairs an X from align_left or align_right with a Y from align_top
        /// or align_bottom, passing the same arguments through.
        /// </summary>
        public Vector2 align_top_left(SpriteFont font, Rectangle vp, float space_from_top, float indent, float additional_line_spacing, int line_num)
        {
            return new Vector2(this.align_left(vp, indent), this.align_top(font, vp, space_from_top, additional_line_spacing, line_num));
        }
        public Vector2 align_bottom_left(SpriteFont font, Rectangle vp, float space_from_bottom, float indent, float additional_line_spacing, int line_num, int num_of_lines)
        {
            return new Vector2(this.align_left(vp, indent), this.align_bottom(font, vp, space_from_bottom, additional_line_spacing, line_num, num_of_lines));
        }
        public Vector2 align_bottom_right(SpriteFont font, Rectangle vp, float space_from_bottom, float indent, float additional_line_spacing, int line_num, int num_of_lines, string text)
        {
            return new Vector2(this.align_right(font, vp, indent, text), this.align_bottom(font, vp, space_from_bottom, additional_line_spacing, line_num, num_of_lines));
        }
        public Vector2 align_top_right(SpriteFont font, Rectangle vp, float space_from_top, float indent, float additional_line_spacing, int line_num, string text)
        {
            return new Vector2(this.align_right(font, vp, indent, text), this.align_top(font, vp, space_from_top, additional_line_spacing, line_num));
        }
    }

    /// <summary>
    /// Stores a position and size for a texture. The fields have no fixed unit; each getter below
    /// decides whether X and Y are pixels, viewport fractions, a top-left corner or a centre.
    /// </summary>
    class PictureBox
    {
        public Texture2D tex;

        public float X = 0;
        public float Y = 0; 
        public float width = 0;
        public float height = 0;
        public bool width_and_height_relative_to_viewport = true;

        //for the main menu pulsing box
        public bool pulsing = false;
        /// <summary>
        /// Multiplier applied only by the two pulsing getters. pulse moves it between pulse_min and
        /// pulse_max by scale_increment per call.
        /// </summary>
        public float scale = 1f;
        public float pulse_max = 1.2f;
        public float pulse_min = 0.7f;
        public float scale_increment = 0.02f;
        public bool increasing_scale = true;

        /// <summary>
        /// Takes one step per call with no time factor, so its speed depends on how often it runs.
        /// The bound check comes before the step, so scale can pass a bound by less than one
        /// increment: from 1.19 it rises to 1.21, and the next call drops it to 1.19.
        /// </summary>
        public void pulse()
        {
            if(scale >= pulse_max)
            {
                increasing_scale = false;
            }
            else if (scale <= pulse_min)
            {
                increasing_scale = true;
            }

            if (increasing_scale)
            {
                scale += scale_increment;
            }
            else
            {
                scale -= scale_increment;
            }
        }


        /// <summary>
        /// Treats X and Y as the box centre in pixels from the viewport corner and scales the size:
        /// X 100, width 50 and scale 1.2 give width 60 starting at 70 plus vp.X.
        /// </summary>
        public Rectangle get_absolute_pulsing_pic_box(Viewport vp)
        {

            return new Rectangle((int)(X - width * scale * 0.5f + vp.X), (int)(Y - height * scale * 0.5f + vp.Y), (int)(width * scale), (int)(height * scale));

        }
        /// <summary>
        /// Ignores X and Y and centres the scaled box in the viewport.
        /// </summary>
        public Rectangle center_absolute_pulsing_pic_box(Viewport vp)
        {
            return new Rectangle((int)(vp.X + vp.Width / 2 - width * scale * 0.5f), (int)(vp.Y + vp.Height / 2 - height * scale * 0.5f), (int)(width * scale), (int)(height * scale));
        }
        /// <summary>
        /// X and Y are the top-left corner in pixels; each is truncated before vp.X or vp.Y is
        /// added.
        /// </summary>
        public Rectangle get_absolute_pic_box(Viewport vp)
        {
            return new Rectangle(vp.X + (int)X, vp.Y + (int)Y, (int)width, (int)height);
        }
        public Rectangle get_centered_absolute_pic_box(Viewport vp)
        {
            return new Rectangle((int)(vp.X + vp.Width * 0.5f - width * 0.5f), (int)(vp.Y + vp.Height * 0.5f - height * 0.5f), (int)width, (int)height);
        }
        /// <summary>
        /// Here X and Y shift the box centre away from the viewport centre, in pixels.
        /// </summary>
        public Rectangle get_centered_absolute_offset_pic_box(Viewport vp)
        {
            return new Rectangle((int)(vp.X + X + vp.Width * 0.5f - width * 0.5f), (int)(vp.Y + Y + vp.Height * 0.5f - height * 0.5f), (int)width, (int)height);
        }

        

        /// <summary>
        /// Leaves width_and_height_relative_to_viewport unchanged; the five-argument overload sets
        /// it.
        /// </summary>
        public void set_box(float set_X, float set_Y, float set_width, float set_height)
        {
            X = set_X;
            Y = set_Y;
            width = set_width;
            height = set_height;
        }
        public void set_box(float set_X, float set_Y, float set_width, float set_height, bool w_h_val_relative_to_VP)
        {
            X = set_X;
            Y = set_Y;
            width = set_width;
            height = set_height;
            width_and_height_relative_to_viewport = w_h_val_relative_to_VP;
        }

        /// <summary>
        /// X and Y are viewport fractions that mark the box centre. Width and height are pixels at
        /// a 720-pixel-tall viewport, scaled by VP.Height / 720. Example: a 1280 by 1080 viewport,
        /// width 100 and height 50 give 150 by 75. With X and Y at 0.5, X = 640 - 75 = 565 and Y =
        /// 540 - 37 = 503.
        /// </summary>
        public Rectangle scale_to_vp_height(Viewport VP)
        {
            
            Rectangle loc;
            loc = new Rectangle();

            loc.Width = (int)(width * (VP.Height/720f));
            loc.Height = (int)(height * (VP.Height / 720f));
            loc.X = ((int)(X * VP.Width)) + VP.X - (loc.Width / 2);
            loc.Y = ((int)(Y * VP.Height)) + VP.Y - (loc.Height / 2);
            
           
            return loc;
        }
        /// <summary>
        /// X and Y are fractions of the viewport; width and height are fractions too when
        /// width_and_height_relative_to_viewport is set, otherwise pixels.
        /// </summary>
        public Rectangle get_picture_box(Viewport VP)
        {
            Rectangle loc;
            loc = new Rectangle();

            // The product is truncated before the viewport origin is added: X 0.333 on a 1280-wide
            // viewport gives 426.
            loc.X = ((int)(X * VP.Width)) + VP.X;
            loc.Y = ((int)(Y * VP.Height)) + VP.Y;
            if (width_and_height_relative_to_viewport)
            {
                loc.Width = (int)(width * VP.Width);
                loc.Height = (int)(height * VP.Height);
            }
            else
            {
                loc.Width =(int) width;
                loc.Height = (int)height;
            }
           
            return loc;
        }
        /// <summary>
        /// With titlesafe false, this matches the one-argument overload. With titlesafe true, X and
        /// Y become fractions of TitleSafeArea instead of the full viewport.
        /// </summary>
        public Rectangle get_picture_box(Viewport VP, bool titlesafe)
        {
            Rectangle loc;
            loc = new Rectangle();
            if (!titlesafe)
            {
                loc.X = ((int)(X * VP.Width)) + VP.X;
                loc.Y = ((int)(Y * VP.Height)) + VP.Y;
                if (width_and_height_relative_to_viewport)
                {
                    loc.Width = (int)(width * VP.Width);
                    loc.Height = (int)(height * VP.Height);
                }

                else
                {
                    loc.Width = (int)width;
                    loc.Height = (int)height;
                }
            }
            else
            {
                // In the title safe branch width and height are always pixels, whatever
                // width_and_height_relative_to_viewport says.
                loc.X = ((int)(X * VP.TitleSafeArea.Width)) + VP.TitleSafeArea.X;
                loc.Y = ((int)(Y * VP.TitleSafeArea.Height)) + VP.TitleSafeArea.Y;

                loc.Width = (int)width;
                loc.Height = (int)height;
            }

            return loc;
        }
    }
}
