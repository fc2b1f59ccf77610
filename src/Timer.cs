/*
 * Converts time since the last update into a frame multiplier; for example, 16.67 × 0.06 ≈ 1.0.
 */
using Microsoft.Xna.Framework;
namespace Papercraft_Monsters
{
    class Timer
    {
        public float elapsed_since_last_update = 0;
        public float elapsed_time_modifier = 1;
        private float time_mod = 0.06f;

        public void update_elapsedtimeMod()
        {
            elapsed_time_modifier = elapsed_since_last_update * time_mod;
        }
    }
}
