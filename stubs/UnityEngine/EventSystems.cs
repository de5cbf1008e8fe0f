// Stand-in for the Unity engine's event system: the mouse click on uGUI buttons.
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    // Each frame the event system lets its input module handle the mouse.
    public class EventSystem : MonoBehaviour
    {
        private void Update()
        {
            GetComponent<StandaloneInputModule>()?.Process();
        }
    }

    public class StandaloneInputModule : Component
    {
        // On the frame the left button goes down, the topmost active, interactable button under the mouse is clicked.
        // Objects are drawn in the order they were made, so the last one found is on top.
        internal void Process()
        {
            if (!Input.GetMouseButtonDown(0))
            {
                return;
            }

            Button clicked = null;
            foreach (GameObject gameObject in SceneRunner.objects)
            {
                Button button = gameObject.GetComponent<Button>();
                if (button != null && button.interactable && gameObject.activeInHierarchy &&
                    RectTransformUtility.RectangleContainsScreenPoint(button.GetComponent<RectTransform>(), Input.mousePosition))
                {
                    clicked = button;
                }
            }

            // Fires on press; Unity's buttons fire on release over the same button.
            clicked?.onClick.Invoke();
        }
    }
}
