// Stand-in for the Unity engine's UI, not the engine: buttons, images, texts and input fields
// that hold their state and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public bool interactable = true;
        readonly ButtonClickedEvent clicked = new ButtonClickedEvent();
        public ButtonClickedEvent onClick => clicked;

        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();
            public void AddListener(Action call) => listeners.Add(call);
            public void Invoke() { foreach (Action call in listeners.ToArray()) call(); }
        }
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Text : Behaviour
    {
        public string text;
    }

    public class InputField : Behaviour
    {
        public string text;
        public void Rebuild(CanvasUpdate update) { }
    }

    /// <summary>
    /// Unity's CanvasUpdate also has PostLayout, PreRender, LatePreRender and MaxUpdateValue; this
    /// stub keeps only the first two stages.
    /// </summary>
    public enum CanvasUpdate { Prelayout, Layout }
}

namespace UnityEngine.EventSystems
{
    public interface ISelectHandler
    {
        void OnSelect(BaseEventData eventData);
    }

    public class BaseEventData { }
}
