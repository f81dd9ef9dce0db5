// Stand-in for the engine's UI and event types (UnityEngine.UI, UnityEngine.Events, CanvasGroup):
// Text, Image, Button, Toggle with ToggleGroup, ScrollRect, Scrollbar, VerticalLayoutGroup,
// UnityEvent and UnityAction. No drawing, layout or pointer input: the player's `click` command
// presses buttons and flips toggles.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> calls = new List<Delegate>();

        public void RemoveAllListeners() => calls.Clear();

        // For Instantiate: a copy whose listeners on objects of the cloned hierarchy call the clones.
        internal UnityEventBase Rebound(Dictionary<Object, Object> clones)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (var call in calls)
                foreach (var one in call.GetInvocationList())
                    copy.calls.Add(one.Target is Object target && clones.TryGetValue(target, out var clone)
                        ? Delegate.CreateDelegate(one.GetType(), clone, one.Method)
                        : one);
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.Remove(call);

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray()) call();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => calls.Remove(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in calls.ToArray()) call(arg0);
        }
    }
}

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        public ToggleGroup group { get; set; }
        bool on;

        // A change raises onValueChanged; turning one on turns the others of its group off first.
        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (on && group is not null) group.TurnOthersOff(this);
                onValueChanged.Invoke(on);
            }
        }
    }

    public class ToggleGroup : Behaviour
    {
        /// <summary>
        /// Only stored and never read: turning off the last toggle of a group always succeeds here,
        /// while Unity keeps one toggle on unless allowSwitchOff is set.
        /// </summary>
        public bool allowSwitchOff { get; set; }

        internal void TurnOthersOff(Toggle keep)
        {
            foreach (var go in Engine.Objects.ToArray())
                foreach (var c in go.comps.ToArray())
                    if (c is Toggle t && !ReferenceEquals(t, keep) && ReferenceEquals(t.group, this) && !t.destroyed) t.isOn = false;
        }
    }

    public class ScrollRect : Behaviour
    {
        /// <summary>
        /// A stored number that moves nothing, while Unity derives it from the content's position
        /// and scrolls the content when it is set.
        /// </summary>
        public float verticalNormalizedPosition { get; set; } = 1f;
    }

    public class Scrollbar : Selectable
    {
        public float value { get; set; }
    }

    public class VerticalLayoutGroup : Behaviour
    {
        public RectOffset padding { get; set; } = new RectOffset();
    }
}
