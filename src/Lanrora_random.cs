using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Papercraft_Monsters
{
    class Lanrora_random
    {
        Random random_num = new Random();

        /// <summary>
        /// Draws from min+1 to max-1, then moves any value at or below gap down by one. The result
        /// lies in [min, max-1] and is never gap. Example: with min 0, max 5 and gap 2, a draw of 2
        /// becomes 1 and a draw of 3 stays 3, so the possible results are {0,1,3,4}.
        /// </summary>
        public int random_num_with_gaps(int min,int max,int gap)
        {
            int value = random_num.Next(min+1,max);
            if (value <= gap)
            {   //if  it's less than or equal to the gap then just take one off
                value = value - 1;
            }
            return value;
        }

        /// <summary>
        /// The gaps are applied from highest to lowest. Each shift can carry a value below the next
        /// gap. This needs gap &lt; gapTwo.
        /// </summary>
        public int random_num_with_gaps(int min, int max, int gap,int gapTwo)
        {
            int minDif = 2;
            int value = random_num.Next(min + minDif, max);
            if (value <= gapTwo)
            {   //if  it's less than or equal to the gap then just take one off
                value = value - 1;
            }
            if (value <= gap)
            {   //if  it's less than or equal to the gap then just take one off
                value = value - 1;
            }
            return value;
        }

        /// <summary>
        /// gap &lt; gapTwo &lt; gapThree is needed. The draw starts at min+3 so that three
        /// decrements still end at min or above.
        /// </summary>
        public int random_num_with_gaps(int min, int max, int gap, int gapTwo,int gapThree)
        {
            int minDif = 3;
            int value = random_num.Next(min + minDif, max);
            if (value <= gapThree)
            {   //if  it's less than or equal to the gap then just take one off
                value = value - 1;
            }
            if (value <= gapTwo)
            {   //if  it's less than or equal to the gap then just take one off
                value = value - 1;
            }
            if (value <= gap)
            {   //if  it's less than or equal to the gap then just take one off
                value = value - 1;
            }
            return value;
        }

        /// <summary>
        /// The draw always starts at min+3, even when fewer values are blocked. When a value is not
        /// blocked, its shift is skipped and the bottom of the range is never reached.
        /// </summary>
        public int random_num_with_gaps(int min, int max, bool fifteen_blocked, bool sixteen_blocked, bool seventeen_blocked)
        {
            int minDif = 3;
            int value = random_num.Next(min + minDif, max);
            int fifteen = 15;
            int sixteen = 16;
            int seventeen = 17;
            if (seventeen_blocked && value <= seventeen)
            {   //if  it's less than or equal to the gap then just take one off
                value = value - 1;
            }
            if (sixteen_blocked && value <= sixteen)
            {   //if  it's less than or equal to the gap then just take one off
                value = value - 1;
            }
            if (fifteen_blocked && value <= fifteen)
            {   //if  it's less than or equal to the gap then just take one off
                value = value - 1;
            }
            return value;
        }




    }
}
