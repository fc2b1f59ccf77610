/*
 * Holds the scrolling credits text as a fixed array of 55 strings, plus a scroll offset. The
 * constructor fills the array. reset rewinds the offset to -730 and works out max_scroll from the
 * line spacing, and update moves the offset by one on each call. Entries holding a single space
 * act as vertical gaps between sections.
 */
using Microsoft.Xna.Framework;
using System;

namespace Papercraft_Monsters
{
    class Credits
    {


        public void reset()
        {
            scroll_amount = -730;
            // max_scroll is set only here, so it stays 0 until reset is called; with the defaults
            // it is 30 * 55 = 1650.
            max_scroll = gap_between_lines * max_lines;
        }

        public void update()
        {
            // Advances one unit per call with no time scaling, and nothing here stops it at
            // max_scroll.
            scroll_amount += 1;
        }

        /// <summary>
        /// Sized from the static max_lines, which is initialized before any instance field, so the
        /// array has 55 slots.
        /// </summary>
        public string[] lines = new string[max_lines];

        public int gap_between_lines = 30;
        public float scroll_amount = -730;
        public float max_scroll = 0;

        public Credits()
        {
            set_credits();
        }

        public int get_max_lines()
        {
            return (max_lines);
        }

        /// <summary>
        /// Fills every index from 0 to 54; a new line past the last one needs max_lines raised as
        /// well, or the assignment throws IndexOutOfRangeException.
        /// </summary>
        public void set_credits()
        {

            lines[0] = "Papercraft Monsters";
            lines[1] = "By";
            lines[2] = "Sam Porter";
            lines[3] = " ";
            lines[4] = " ";
            lines[5] = " ";
            lines[6] = " ";
            lines[7] = "Music";
            lines[8] = "By";
            lines[9] = "Chris Walden";
            lines[10] = " ";
            lines[11] = " ";
            lines[12] = " ";
            lines[13] = " ";

            lines[14] = "Sound Effects";
            lines[15] = " ";
            lines[16] = "From soundbible.com :";
            lines[17] = " ";

            lines[18] = "M1 Garand Single - Starfield7";
            lines[19] = "Pop Clip In - Lee Barrow";
            lines[20] = "Shotgun Blast - Pat Ellison";
            lines[21] = "Glock 17 9mm - RNolan";
            lines[22] = "Pellet Gun Pump - Lee Barrow";
            lines[23] = "Bottle Rocket - Lee Barrow";
            lines[24] = "Chambering A Round - Lee Barrow";
            lines[25] = "Dry Fire Gun - Lee Barrow";
            lines[26] = "M82 barrett 50 cal - RNolan";
            lines[27] = "Splat - Lee Barrow";
            lines[28] = "Ta Da - Lee Barrow";

            lines[29] = " ";

            lines[30] = "Sound effects from soundbible.com";
            lines[31] = "were offered and used under the";
            lines[32] = "Creative Commons Attribution 3.0 License";
            lines[33] = " ";
            lines[34] = " ";
            lines[35] = "Other sounds were created using";
            lines[36] = "bfxr.net and 'Audacity'";
            lines[37] = " ";


            lines[38] = " ";
            lines[39] = " ";
            lines[40] = " ";

            lines[41] = "Game Testers";
            lines[42] = " ";
            lines[43] = "Chris Walden";
            lines[44] = "Dana Hollis";

            lines[45] = " ";
            lines[46] = " ";
            lines[47] = " ";
            lines[48] = " ";

            lines[49] = "Special thanks to the extremely helpful members of the XNA Community";
            lines[50] = " ";
            lines[51] = " ";
            lines[52] = " ";
            lines[53] = " ";
            lines[54] = "Thank You For Playing!";

        }

        /// <summary>
        /// Shared by all instances; changing it later does not resize arrays that already exist.
        /// </summary>
        static public int max_lines = 55;
    }
}
