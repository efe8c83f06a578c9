// Stand-in for Unity's UI (UnityEngine.UI): images, texts and buttons as data; nothing is drawn.
using System;

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1);
        public float fillAmount = 1;

        /// <summary>
        /// Empty here; Unity's SetNativeSize resizes the image to its sprite's pixel size.
        /// </summary>
        public void SetNativeSize()
        {
        }
    }

    public class Text : Component
    {
        public string text = "";
    }

    public class Button : Component
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            private Action calls;

            public void AddListener(Action call) => calls += call;

            public void Invoke() => calls?.Invoke();
        }
    }
}
