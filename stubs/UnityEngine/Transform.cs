// Stand-in for the Unity engine: Transform, RectTransform and the screen rectangles of the UI.
namespace UnityEngine
{
    // Positions are kept as they are set: only root objects are placed in the world here,
    // and UI objects are placed by their RectTransform inside their parent's rectangle.
    public class Transform : Component
    {
        internal GameObject parentObject;

        public Vector3 position { get; set; }

        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 eulerAngles { get; private set; }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            // worldPositionStays is ignored; Unity uses it to keep or recompute the child's world
            // position.
            parentObject = parent.gameObject;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            eulerAngles += new Vector3(xAngle, yAngle, zAngle);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition { get; set; }

        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        // The rectangle in screen pixels, origin bottom-left; the pivot is the centre.
        // A ScreenSpaceOverlay canvas fills the screen at scale 1.
        public Rect screenRect
        {
            get
            {
                RectTransform parent = parentObject?.transform as RectTransform;
                if (GetComponent<Canvas>() != null || parent is null)
                {
                    return new Rect(0f, 0f, Camera.ScreenWidth, Camera.ScreenHeight);
                }

                Rect area = parent.screenRect;
                float width = area.width * (anchorMax.x - anchorMin.x) + sizeDelta.x;
                float height = area.height * (anchorMax.y - anchorMin.y) + sizeDelta.y;
                float centerX = area.x + area.width * (anchorMin.x + anchorMax.x) / 2f + anchoredPosition.x;
                float centerY = area.y + area.height * (anchorMin.y + anchorMax.y) / 2f + anchoredPosition.y;
                return new Rect(centerX - width / 2f, centerY - height / 2f, width, height);
            }
        }
    }

    public static class RectTransformUtility
    {
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
        {
            return rect.screenRect.Contains(screenPoint);
        }
    }
}
