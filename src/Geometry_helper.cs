/*
 * Provides a straight-line distance between two points in 3D.
 */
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
    class Geometry_helper
    {
        /// <summary>
        /// Finds the distance in the X-Z plane first and then combines it with the Y difference,
        /// which gives the usual Euclidean distance; for example (3,12,4) and (0,0,0) give 5 on
        /// X-Z, then sqrt(25+144)=13.
        /// </summary>
        public float get_distance(Vector3 pointA,Vector3 pointB)
        {
            Vector3 delta = pointA - pointB;
            delta.X = Math.Abs(delta.X);
            delta.Y = Math.Abs(delta.Y);
            delta.Z = Math.Abs(delta.Z);

            float XZ = (float)Math.Sqrt(delta.X * delta.X + delta.Z * delta.Z);
            return (float)Math.Sqrt(XZ * XZ + delta.Y * delta.Y);

        }

    }
}
