/*
 * Holds one explosion effect that grows and fades. Setting just_exploded makes the next update
 * restart it at max_alpha and min_scale and take the model from explosion_type. Each update while
 * exploding then raises scale and lowers alpha, both scaled by timeM, until alpha is clamped at
 * zero and exploding turns off.
 */
using Microsoft.Xna.Framework;

namespace Papercraft_Monsters
{
    class Blast
    {
        public Vector3 pos = Vector3.Zero;
        public Vector3 rot = Vector3.Zero;
        public static float min_scale = 1;
        public float scale = min_scale;
        public static float max_alpha = 1;
        public float alpha = max_alpha;
        public bool exploding = false;
        public bool just_exploded = false;
        public float rate_of_expansion = 1;
        public float rate_of_fade = 0.1f;
        public Vector3 colour = new Vector3(1,1,0);
        //0 = bullet shot, 1 = party popper
        public int model = 0;

        public void update(float timeM, int explosion_type)
        {
            if (just_exploded == true)
            {
                alpha = max_alpha;
                scale = min_scale;
                just_exploded = false;
                exploding = true;
                model = explosion_type;
                

            }
            if (exploding == true)
            {
                // With rate_of_fade 0.1 and timeM 1, alpha falls from 1 to zero in about ten
                // updates, while scale grows by rate_of_expansion each update.
                alpha -= rate_of_fade * timeM;
                scale += rate_of_expansion * timeM;
                if (alpha <= 0)
                {
                    alpha = 0;
                    exploding = false;
                }

            }
        }
    }
}
