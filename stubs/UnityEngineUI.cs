// Stand-in for the game engine's UI module (UnityEngine.UI) and its events: components that hold
// their values; a Button's or Toggle's listeners run when the host or a test clicks it.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveListener(UnityAction call) { calls.Remove(call); }
        public void RemoveAllListeners() { calls.Clear(); }
        public void Invoke() { foreach (var c in calls.ToArray()) c(); }
        public int listenerCount { get { return calls.Count; } }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void RemoveAllListeners() { calls.Clear(); }
        public void Invoke(T0 v) { foreach (var c in calls.ToArray()) c(v); }
    }
}

namespace UnityEngine.UI
{
    public static class LayoutRebuilder
    {
        /// <summary>
        /// This stub's ForceRebuildLayoutImmediate does nothing, unlike Unity, which recalculates
        /// the layout under the given RectTransform at once.
        /// </summary>
        public static void ForceRebuildLayoutImmediate(RectTransform rect) { }
    }

    /// <summary>Children laid out one after another: the preferred size is the sum of their sizes.</summary>
    public static class LayoutUtility
    {
        /// <summary>
        /// This stub sums the sizeDelta of active children on the axis and looks at no layout
        /// components, unlike Unity, which asks the layout elements on the transform; GetMinSize
        /// also returns this sum here.
        /// </summary>
        public static float GetPreferredSize(RectTransform rect, int axis)
        {
            float size = 0;
            foreach (Transform child in rect)
                if (child.gameObject.activeSelf) size += axis == 0 ? ((RectTransform)child).sizeDelta.x : ((RectTransform)child).sizeDelta.y;
            return size;
        }
        public static float GetMinSize(RectTransform rect, int axis) { return GetPreferredSize(rect, axis); }
    }

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
        public int fontSize = 14;
        /// <summary>Width the text needs: a plain estimate of half the font size per character.</summary>
        public float preferredWidth { get { return (text ?? "").Length * fontSize * 0.5f; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
        /// <summary>
        /// SetNativeSize does nothing in this stub, unlike Unity, which sizes the Image to its
        /// sprite's pixel size.
        /// </summary>
        public void SetNativeSize() { }
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool _isOn;
        public bool isOn
        {
            get { return _isOn; }
            set { if (_isOn == value) return; _isOn = value; onValueChanged.Invoke(value); }
        }
    }

    public class Outline : Behaviour { }

    public class ContentSizeFitter : Behaviour
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }
        public FitMode horizontalFit, verticalFit;
    }

    public class ScrollRect : Behaviour
    {
        public bool vertical = true, horizontal;
        public float verticalNormalizedPosition = 1, horizontalNormalizedPosition;
    }

    public class RectOffset { public int left, right, top, bottom; }

    public class GridLayoutGroup : Behaviour
    {
        public RectOffset padding = new RectOffset();
    }
}
