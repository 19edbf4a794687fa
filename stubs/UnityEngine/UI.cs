// Stand-in for the engine's UI and event types (UnityEngine.UI, UnityEngine.Events): the state the
// scripts read and write, and the listeners that the scenes wire. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// A list of listeners called in the order they were added.
    /// </summary>
    public class UnityEvent
    {
        private readonly List<UnityAction> _listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            _listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (var listener in _listeners.ToArray())
            {
                listener();
            }
        }
    }

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> _listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            _listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (var listener in _listeners.ToArray())
            {
                listener(arg0);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Present so that the scripts' using directive resolves; no member of it is called.
    /// </summary>
    internal static class EventSystemsNamespace
    {
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Present so that the scripts' using directive resolves; no member of it is called.
    /// </summary>
    internal static class SceneManagementNamespace
    {
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : Behaviour
    {
        public string text = string.Empty;
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1;
    }

    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor;
    }

    /// <summary>
    /// A tap invokes onClick while interactable. Its image is the Image beside it unless set.
    /// </summary>
    public class Button : Behaviour
    {
        private Image _image;

        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();

        public Image image
        {
            get { return _image ?? GetComponent<Image>(); }
            set { _image = value; }
        }
    }

    /// <summary>
    /// The toggles of one group: one turned on turns the others off.
    /// </summary>
    public class ToggleGroup : Behaviour
    {
        internal readonly List<Toggle> Toggles = new List<Toggle>();
    }

    /// <summary>
    /// Raises onValueChanged when isOn changes, after turning off the other toggles of its group.
    /// </summary>
    public class Toggle : Behaviour
    {
        private bool _isOn;
        private ToggleGroup _group;

        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public ToggleGroup group
        {
            set
            {
                _group = value;
                value.Toggles.Add(this);
            }
        }

        public bool isOn
        {
            get { return _isOn; }
            set
            {
                if (_isOn != value)
                {
                    _isOn = value;
                    if (value && _group != null)
                    {
                        foreach (var other in _group.Toggles.ToArray())
                        {
                            if (other != this)
                            {
                                other.isOn = false;
                            }
                        }
                    }
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    /// <summary>
    /// Raises onValueChanged when value changes.
    /// </summary>
    public class Slider : Behaviour
    {
        private float _value;

        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value
        {
            get { return _value; }
            set
            {
                if (_value != value)
                {
                    _value = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    public class ScrollRect : Behaviour
    {
        public float verticalNormalizedPosition;
        public float horizontalNormalizedPosition;
    }

    public class LayoutElement : Behaviour
    {
        public float preferredWidth;
    }

    public class HorizontalLayoutGroup : Behaviour
    {
    }
}
