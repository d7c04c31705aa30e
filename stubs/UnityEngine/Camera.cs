// Stand-in for UnityEngine's Camera (the engine is not here): an unturned orthographic camera that maps screen
// pixels (Screen.width x Screen.height, origin bottom left) to the world around its position and back.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// Half the height of the view in world units.
        public float orthographicSize = 5f;

        /// The first enabled camera tagged MainCamera, else the first enabled camera.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera camera in Object.FindObjectsOfType<Camera>())
                {
                    if (!camera.enabled)
                        continue;
                    if (camera.CompareTag("MainCamera"))
                        return camera;
                    if (first == null)
                        first = camera;
                }
                return first;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 center = transform.position;
            return new Vector3(center.x + (position.x / Screen.width * 2f - 1f) * orthographicSize * Screen.width / Screen.height,
                center.y + (position.y / Screen.height * 2f - 1f) * orthographicSize, center.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 center = transform.position;
            return new Vector3(((position.x - center.x) / (orthographicSize * Screen.width / Screen.height) + 1f) * Screen.width / 2f,
                ((position.y - center.y) / orthographicSize + 1f) * Screen.height / 2f, position.z - center.z);
        }
    }
}
