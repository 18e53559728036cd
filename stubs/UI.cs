// Stand-in for the Unity engine's UI, event system and TextMesh Pro: only the members that src/ and the example call.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Toggle : Component
    {
        bool on;
        public ToggleEvent onValueChanged = new ToggleEvent();

        // a new value calls the listeners with it
        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }

        public class ToggleEvent
        {
            List<Action<bool>> listeners = new List<Action<bool>>();

            public void AddListener(Action<bool> listener) => listeners.Add(listener);
            public void Invoke(bool value) => listeners.ForEach(listener => listener(value));
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Component
    {
        public static EventSystem current;
        public GameObject currentSelectedGameObject;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text;
    }
}
