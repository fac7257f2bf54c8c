// Stand-in for the Unity engine: the UI types and events.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public class RectTransform : Component
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        internal List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            calls.Add(call);
        }

        // A listener that throws is logged, as the event system does, and the others still run.
        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
            {
                try
                {
                    call();
                }
                catch (System.Exception e)
                {
                    Engine.LogException(e);
                }
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Font font;
        public Color color = Color.white;
        public int fontSize = 14;
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
        float fill = 1f;

        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp01(value); }
        }
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        internal override void OnCloned()
        {
            ButtonClickedEvent copy = new ButtonClickedEvent();
            // A clone here keeps the listeners added with AddListener, unlike Unity, where
            // instantiating copies only the listeners stored in the event and not those added at
            // runtime.
            copy.calls.AddRange(onClick.calls);
            onClick = copy;
        }
    }
}
