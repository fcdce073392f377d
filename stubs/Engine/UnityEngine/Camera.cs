// Part of the Unity engine stand-in (see README.md): the orthographic Camera (screen pixels map to world
// units one to one, the screen's centre on the camera's x/y), Ray, RaycastHit and Physics.Raycast.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>
        /// Unity cameras start perspective with an orthographic size of 5; here they start
        /// orthographic with half the screen height, so one pixel is one world unit.
        /// </summary>
        public bool orthographic = true;
        public float orthographicSize = Screen.height / 2f;

        // The first camera on an active object; the scene's "Main Camera" is made when there is none.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in PlayerLoop.AllObjects())
                {
                    Camera camera = go.GetComponent<Camera>();
                    if (camera != null && camera.enabled && go.activeInHierarchy)
                    {
                        return camera;
                    }
                }
                // Unity gives null when no enabled camera is tagged MainCamera; this stub makes
                // one instead, and it takes the first enabled camera whatever its tag.
                GameObject cameraObject = new GameObject("Main Camera");
                cameraObject.transform.position = new Vector3(0f, 0f, -10f);
                return cameraObject.AddComponent<Camera>();
            }
        }

        private float UnitsPerPixel
        {
            get { return orthographicSize * 2f / Screen.height; }
        }

        /// <summary>
        /// Unlike Unity, the camera's rotation and its orthographic flag are not read.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 camera = transform.position;
            return new Vector3(camera.x + (position.x - Screen.width / 2f) * UnitsPerPixel, camera.y + (position.y - Screen.height / 2f) * UnitsPerPixel, camera.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 camera = transform.position;
            return new Vector3((position.x - camera.x) / UnitsPerPixel + Screen.width / 2f, (position.y - camera.y) / UnitsPerPixel + Screen.height / 2f, position.z - camera.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), Vector3.forward);
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }

        public Vector3 GetPoint(float distance)
        {
            return origin + direction * distance;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, float.PositiveInfinity);
        }

        // The nearest enabled collider of an active object that the ray meets within the distance.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            bool hit = false;
            foreach (GameObject go in PlayerLoop.AllObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go._components)
                {
                    Collider collider = c as Collider;
                    float d;
                    if (collider != null && collider.enabled && Intersect(ray, collider.bounds, out d) && d <= distance && (!hit || d < hitInfo.distance))
                    {
                        hit = true;
                        hitInfo.collider = collider;
                        hitInfo.distance = d;
                        hitInfo.point = ray.GetPoint(d);
                    }
                }
            }
            return hit;
        }

        // Slab test of the ray against the box; the distance is 0 when the ray starts inside.
        private static bool Intersect(Ray ray, Bounds box, out float distance)
        {
            float tMin = 0f;
            float tMax = float.PositiveInfinity;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] min = { box.min.x, box.min.y, box.min.z };
            float[] max = { box.max.x, box.max.y, box.max.z };
            distance = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (d[i] == 0f)
                {
                    if (o[i] < min[i] || o[i] > max[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i];
                float t2 = (max[i] - o[i]) / d[i];
                tMin = Mathf.Max(tMin, Mathf.Min(t1, t2));
                tMax = Mathf.Min(tMax, Mathf.Max(t1, t2));
                if (tMin > tMax)
                {
                    return false;
                }
            }
            // Unity skips colliders that the ray starts inside; here they are hit at distance 0.
            distance = tMin;
            return true;
        }
    }
}
