/*
 * Bundles camera matrices, position and look vectors with a viewport, and turns that viewport into
 * the pixel coordinates of its centre.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Papercraft_Monsters
{
    class Camera
    {
        public Matrix cameraProjectionMatrix;
        public Matrix cameraViewMatrix;
        public Matrix rotationMatrix;
        public Vector3 pos = new Vector3(60, 15, 40);
        public Vector3 look = new Vector3(0, 0, 1);
        public Vector3 camRef = new Vector3(0, 0, 1);
        public Vector3 character_select_pos = new Vector3(0, 2, 0);
        public Viewport vport = new Viewport();
        public Vector3 cam_offset = new Vector3(0, 4, 0);
        public Vector2 center_screen = Vector2.Zero;

        public void set_center_screen()
        {
            // Integer division happens before the sum, so a viewport at X 640 with width 1280
            // gives centre X 1280. This must be called again whenever vport changes, because
            // nothing recomputes center_screen.
            center_screen.X = vport.X + (vport.Width / 2);
            center_screen.Y = vport.Y + (vport.Height / 2);
        }
    }
}
