// Stand-in for the Unity engine's uGUI: it keeps what the scripts set; a button's listeners run when it is clicked.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    /// <summary>
    /// Auto-properties only hold what scripts set; a button's click event calls its listeners in
    /// the order they were added.
    /// </summary>
    public class Graphic : Component
    {
        public Color color { get; set; } = Color.white;

        public bool raycastTarget { get; set; } = true;
    }

    public class Image : Graphic
    {
        public enum Type
        {
            /// <summary>
            /// Unity also defines Sliced, Tiled and Filled, but this stub has only Simple.
            /// </summary>
            Simple
        }

        public Sprite sprite { get; set; }

        public Type type { get; set; }

        public bool preserveAspect { get; set; }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";

        public Font font { get; set; }

        public int fontSize { get; set; }

        public FontStyle fontStyle { get; set; }

        public TextAnchor alignment { get; set; }
    }

    public class Button : Component
    {
        public bool interactable { get; set; } = true;

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            private readonly List<Action> listeners = new List<Action>();

            public void AddListener(Action call)
            {
                listeners.Add(call);
            }

            public void Invoke()
            {
                foreach (Action listener in listeners.ToArray())
                {
                    listener();
                }
            }
        }
    }

    public class CanvasScaler : Component
    {
        public enum ScaleMode
        {
            ScaleWithScreenSize
        }

        public ScaleMode uiScaleMode { get; set; }
    }

    public class GraphicRaycaster : Component
    {
    }
}
