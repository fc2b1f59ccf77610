// Replacement for the BoxCollider library, which can't be had: a model's triangles, kept in the
// model's own space, and a test of a segment against them.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BoxCollider
{
    public class CollisionMesh
    {
        // Three corners a triangle, in the model's space.
        private readonly List<Vector3> corners = new List<Vector3>();
        private readonly BoundingBox bounds;

        /// <summary>
        /// depth would be the depth of a tree of boxes; one box around the list is enough for the
        /// game's models, so it is not used.
        /// </summary>
        public CollisionMesh(Model model, int depth)
        {
            Matrix[] bones = new Matrix[model.Bones.Count];
            model.CopyAbsoluteBoneTransformsTo(bones);

            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (ModelMeshPart part in mesh.MeshParts)
                {
                    VertexDeclaration declaration = part.VertexBuffer.VertexDeclaration;
                    VertexElement position = Array.Find(declaration.GetVertexElements(), e => e.VertexElementUsage == VertexElementUsage.Position);
                    Vector3[] vertices = new Vector3[part.NumVertices];
                    part.VertexBuffer.GetData(part.VertexOffset * declaration.VertexStride + position.Offset, vertices, 0, part.NumVertices, declaration.VertexStride);

                    int[] indices = new int[part.PrimitiveCount * 3];
                    if (part.IndexBuffer.IndexElementSize == IndexElementSize.SixteenBits)
                    {
                        ushort[] short_indices = new ushort[indices.Length];
                        part.IndexBuffer.GetData(part.StartIndex * 2, short_indices, 0, short_indices.Length);
                        indices = Array.ConvertAll(short_indices, i => (int)i);
                    }
                    else
                    {
                        part.IndexBuffer.GetData(part.StartIndex * 4, indices, 0, indices.Length);
                    }

                    foreach (int index in indices)
                        corners.Add(Vector3.Transform(vertices[index], bones[mesh.ParentBone.Index]));
                }
            }

            bounds = BoundingBox.CreateFromPoints(corners);
        }

        /// <summary>
        /// True when the segment from start to end crosses a triangle: distance is how far from
        /// start the nearest crossing lies, position where it lies and normal that triangle's
        /// normal. False, with all three at zero, when it crosses none.
        /// </summary>
        public bool PointIntersect(Vector3 start, Vector3 end, out float distance, out Vector3 position, out Vector3 normal)
        {
            distance = 0;
            position = Vector3.Zero;
            normal = Vector3.Zero;

            float length = Vector3.Distance(start, end);
            if (length == 0)
                return false;
            Ray ray = new Ray(start, (end - start) / length);
            float? box_distance = ray.Intersects(bounds);
            if (box_distance == null || box_distance > length)
                return false;

            float nearest = float.MaxValue;
            for (int i = 0; i < corners.Count; i += 3)
            {
                // Moller-Trumbore: the crossing's distance along the ray and its place inside the
                // triangle, from the two edges at the first corner.
                Vector3 edge1 = corners[i + 1] - corners[i];
                Vector3 edge2 = corners[i + 2] - corners[i];
                Vector3 p = Vector3.Cross(ray.Direction, edge2);
                float det = Vector3.Dot(edge1, p);
                if (Math.Abs(det) < 1e-8f)
                    continue;
                Vector3 s = (start - corners[i]) / det;
                float u = Vector3.Dot(s, p);
                if (u < 0 || u > 1)
                    continue;
                Vector3 q = Vector3.Cross(s, edge1);
                float v = Vector3.Dot(ray.Direction, q);
                if (v < 0 || u + v > 1)
                    continue;
                float t = Vector3.Dot(edge2, q);
                if (t >= 0 && t <= length && t < nearest)
                {
                    nearest = t;
                    normal = Vector3.Normalize(Vector3.Cross(edge1, edge2));
                }
            }

            if (nearest == float.MaxValue)
                return false;
            distance = nearest;
            position = start + ray.Direction * nearest;
            return true;
        }
    }
}
