/*
 * Plain data record for one game object: start and current position, rotation, velocity, a model
 * index, scale, and flags for use, life, background offset and lighting.
 */
using Microsoft.Xna.Framework;

namespace Papercraft_Monsters
{
    class GameObject
    {
        public Vector3 position_start = Vector3.Zero;
        public Vector3 position = Vector3.Zero;
        public Vector3 rot = Vector3.Zero;
        public Vector3 velocity = Vector3.Zero;
        public int model = 0;

        public bool in_use = false;
        public bool alive = true;

        public float scale = 1f;

        public bool use_backgroundOffset = false;

        public bool lighting_enabled = false;
    }
}
