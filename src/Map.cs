using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Papercraft_Monsters
{
    /// <summary>
    /// The boxes are nested: inner_limits (80) sits inside teleport_limits (120), inside
    /// flying_saucer_limits (160), inside limits (650), inside limits_outer (1200). Each box is
    /// centred on the origin and has equal extents on every axis.
    /// </summary>
    class Map
    {
        public float floor = 0;//value to check players Y position against
        public BoundingBox limits = new BoundingBox(new Vector3(-650, -650, -650), new Vector3(650, 650, 650));//limits of the game area, nothing beyond this box
        public BoundingBox limits_outer = new BoundingBox(new Vector3(-1200, -1200, -1200), new Vector3(1200, 1200, 1200));//monster spawn points are calculated within these limits
        public BoundingBox inner_limits = new BoundingBox(new Vector3(-80, -80, -80), new Vector3(80, 80, 80));//used for placing collectables and checking what AI should do on spawn
        public BoundingBox flying_saucer_limits = new BoundingBox(new Vector3(-160, -160, -160), new Vector3(160, 160, 160));//used for the path that flying saucers follow
        public BoundingBox teleport_limits = new BoundingBox(new Vector3(-120, -120, -120), new Vector3(120, 120, 120));//used for calculating position that an npc teleports to
        /// <summary>
        /// This matches the half-width of flying_saucer_limits, 160.
        /// </summary>
        public float battle_zone_radius = 160;//if players get further away from center than this then trigger teleporting of enemies
        public float ground_level = -3;
    }
}
