// Plain stand-in for Unity's engine: vectors, cameras, colliders and the picking that the
// renderer and the physics engine would do, seen from straight above the board.
using System;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
        public static bool operator ==(Vector3 a, Vector3 b) { return Distance(a, b) < 1e-5f; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

        public static float Distance(Vector3 a, Vector3 b)
        {
            return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
        }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float distance = Distance(current, target);
            if (distance <= maxDistanceDelta) return target;
            float k = maxDistanceDelta / distance;
            return new Vector3(current.x + (target.x - current.x) * k, current.y + (target.y - current.y) * k, current.z + (target.z - current.z) * k);
        }
    }

    public struct Quaternion
    {
        public static Quaternion identity { get { return new Quaternion(); } }
    }

    public struct Color
    {
        public float r, g, b, a;
        public static Color green { get { return new Color { g = 1, a = 1 }; } }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public struct Bounds
    {
        public Vector3 center, size;
    }

    public class Camera : Behaviour
    {
        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get { return Engine.objects.Where(o => o.activeSelf && o.CompareTag("MainCamera")).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }

        /// <summary>Screen (x, y) is world (x, z): the ray falls straight down onto the board.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(new Vector3(position.x, 100, position.y), new Vector3(0, -1, 0));
        }
    }

    /// <summary>A box centred on its object.</summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public Vector3 size = Vector3.one;
        public Bounds bounds { get { return new Bounds { center = transform.position, size = size }; } }
    }

    public static class Physics
    {
        /// <summary>Hits the topmost enabled collider of an active object whose box holds the
        /// ray's (x, z), as the straight-down rays of ScreenPointToRay see it.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            float highest = float.MinValue;
            foreach (GameObject o in Engine.objects)
            {
                Collider box = o.activeSelf ? o.GetComponent<Collider>() : null;
                if (box == null || !box.enabled) continue;
                Bounds b = box.bounds;
                float top = b.center.y + b.size.y / 2;
                if (Math.Abs(ray.origin.x - b.center.x) <= b.size.x / 2 && Math.Abs(ray.origin.z - b.center.z) <= b.size.z / 2
                    && ray.origin.y - top <= maxDistance && top > highest)
                {
                    highest = top;
                    hitInfo.collider = box;
                }
            }
            return hitInfo.collider != null;
        }
    }
}
