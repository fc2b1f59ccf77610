using System.Linq;
using Microsoft.Xna.Framework;

namespace Papercraft_Monsters
{
    class Projectile
    {
        public Vector3 pos = Vector3.Zero; //position
        public Vector3 vector = Vector3.Zero; //direction
        public Vector3 rotation = Vector3.Zero; //model rotation
        public int model = 0; //model pointer/label
        public bool fired = false; //flag to check when a bullet has been fired
        public float speed = 50;
        
        public int direct_damage = 400; //amount of damage inflicted by a direct hit
        public int splash_damage = 0; //amount of damage given to things within the blast radius but not by direct hit
        public float blast_radius = 100;
        public BoundingSphere area_of_effect;
        public float player_damage_mod = 0.25f; //modifier applied for player damage received from projectile splash damage
        public bool instakill_player_if_direct_hit = true;
        public Vector3 col = new Vector3(0,1,0);
        public float scale = 6;
        /// <summary>
        /// Who fired: the index of the player (0-3) or, for an alien shot, of the monster.
        /// </summary>
        public int parent = 0; //index of the player or monster that fired
        public string explosion_sound = "PM_explosion_01";

        public float range = 800; //maximum range projectile can travel before disappearing
        public float distance_travelled = 0;


        /// <summary>
        /// Only the speed changes; damage, radius and range keep their current values.
        /// </summary>
        public void set_alien_projectile()
        {
            speed = 4;
        }

        /// <summary>
        /// Spins each axis by 0.5 radians per call and wraps it back once it passes a full turn, so
        /// the angle stays near 0 to 2π.
        /// </summary>
        public void three_axis_rotate() //rotates bullet in model space
        {
            rotation.X += 0.5f;
            rotation.Y += 0.5f;
            rotation.Z += 0.5f;
            if (rotation.X > MathHelper.TwoPi)
                rotation.X -= MathHelper.TwoPi;
            if (rotation.Y > MathHelper.TwoPi)
                rotation.Y -= MathHelper.TwoPi;
            if (rotation.Z > MathHelper.TwoPi)
                rotation.Z -= MathHelper.TwoPi;
        }

        /// <summary>
        /// Call before each shot. It restarts the travelled distance so range is measured from the
        /// new shot, and syncs the splash sphere to the current blast_radius.
        /// </summary>
        public void fire(int parent_num)
        {
            distance_travelled = 0;
            // The sphere's radius is copied here, so changing blast_radius takes effect only on
            // the next fire.
            area_of_effect.Radius = blast_radius;
            parent = parent_num;
        }
        
    }
}
