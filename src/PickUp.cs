/*
 * Represents one collectable on the ground, placed at an X-Z spot and turned into a bomb, health
 * or weapon pick-up by a type number. place fixes the position before calling set_up, because
 * set_up copies that position into the collision sphere and marks the pick-up active. update then
 * spins it a little on each call.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

//The id for the pick-up is the position in the array, it also has a variable called ID which it's given at creation

namespace Papercraft_Monsters
{
    class PickUp
    {
        public BoundingSphere sphere;
        public int ID;
        public Vector3 position = Vector3.Zero;
        public Vector3 rot = Vector3.Zero;
        public bool active = false;

        public bool bomb = false;
        public bool pistol = false;
        public bool assault_rifle = false;
        public bool shotgun = false;
        public bool rocket_launcher = false;
        public bool health = false;
        public bool two_weapon_powerup = false;

        public int model = 3;
        public float scale = 1; 
        public bool lighting_enabled = false;

        /// <summary>
        /// Ammo given by weapon pick-ups; set_up changes it only for types 2 to 5, so types 0 and 1
        /// keep whatever value was last set.
        /// </summary>
        public int ammo_amount = 4;

        public Vector2 bounds_max = new Vector2(80, 80);
        public Vector2 bounds_min = new Vector2(-80, -80);

        public PickUp(int pickup_id)
        {
            ID = pickup_id;
        }

        /// <summary>
        /// Use this to move the pick-up instead of calling set_up alone, since set_up takes the
        /// sphere centre from position.
        /// </summary>
        public void place(int X, int Z,int pickup_type)
        {
            position.X = X;
            position.Z = Z;
            position.Y = -1;//make sure it's on the ground

            set_up(pickup_type);
        }

        /// <summary>
        /// Clears every type flag first, so a reused pick-up never keeps its old type. Types 0 to 5
        /// map to bomb, health, pistol, assault rifle, shotgun and rocket launcher; any other
        /// number leaves all flags false but still activates the pick-up.
        /// </summary>
        public void set_up(int type)
        {
            bomb = false;
            pistol = false;
            health = false;
            assault_rifle = false;
            shotgun = false;
            rocket_launcher = false;
            two_weapon_powerup = false;

           

            if (type == 0)
            {
                bomb = true;
                model = 3;
                rot.X = -MathHelper.PiOver2;
                scale = 1;
            }

            else if (type == 1)
            {
                health = true;
                model = 10;
                scale = 1;
            }

            else if (type == 2)
            {
                pistol = true;
                model = 4;
                rot.X = -MathHelper.PiOver2;
                scale = 0.4f;
                ammo_amount = 48;
            }

            else if (type == 3)
            {
                assault_rifle = true;
                model = 6;
                rot.X = -MathHelper.PiOver2;
                scale = 0.5f;
                ammo_amount = 120;
            }

            else if (type == 4)
            {
                shotgun = true;
                model = 7;
                rot.X = -MathHelper.PiOver2;
                scale = 0.5f;
                ammo_amount = 12;
            }

            else if (type == 5)
            {
                rocket_launcher = true;
                model = 8;
                rot.X = -MathHelper.PiOver2;
                scale = 0.8f;
                ammo_amount = 12;
            }

            // Vector3 is a value type, so the sphere keeps this position even if position changes
            // later.
            sphere.Center = position;
            sphere.Radius = 5;
            active = true;
        }

        public void update()
        {
            // Adds 0.02 radians per call and wraps at two pi, so a full turn takes 315 calls.
            rot.Y += 0.02f;
            if (rot.Y >= MathHelper.TwoPi)
            {
                rot.Y = 0;
            }
        }



    }
}
