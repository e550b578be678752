// Stand-in for UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems and
// UnityEngine.SceneManagement: plain state, listeners and scene loads by name. Not the engine.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events {
    public class UnityEvent {
        List<Action> listeners = new List<Action>();
        public void AddListener(Action call) => listeners.Add(call);
        public void Invoke() { foreach (Action a in listeners.ToArray()) a(); }
    }

    public class UnityEvent<T> {
        List<Action<T>> listeners = new List<Action<T>>();
        public void AddListener(Action<T> call) => listeners.Add(call);
        public void Invoke(T arg) { foreach (Action<T> a in listeners.ToArray()) a(arg); }
    }
}

namespace UnityEngine.UI {
    public class Text : Behaviour {
        public string text = "";
    }

    public class Image : Behaviour {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class Selectable : Behaviour {
        public bool interactable = true;
    }

    public class Button : Selectable {
        public UnityEvent onClick = new UnityEvent();
    }

    /// <summary>Setting isOn to a new value raises onValueChanged.</summary>
    public class Toggle : Selectable {
        bool on = true;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        public bool isOn {
            get => on;
            set { if (on == value) return; on = value; onValueChanged.Invoke(value); }
        }
    }

    public class Slider : Selectable {
        /// <summary>
        /// A plain field with no clamping to a range and no onValueChanged, unlike Unity's Slider,
        /// which has both.
        /// </summary>
        public float value;
    }
}

namespace UnityEngine.EventSystems {
    public class PointerEventData {
        public Vector2 delta;
    }
}

namespace UnityEngine.SceneManagement {
    public struct Scene {
        public string name;
    }

    /// <summary>LoadScene reloads, at the end of the frame, the scene built by the builder added under that name.</summary>
    public static class SceneManager {
        static Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static string active, pending;

        public static void AddScene(string name, Action build) => builders[name] = build;
        public static void LoadScene(string sceneName) => pending = sceneName;
        public static Scene GetActiveScene() => new Scene { name = active };

        internal static void LoadPending() {
            if (pending == null) return;
            active = pending;
            pending = null;
            // An unknown name throws from the dictionary here, unlike Unity, which logs an error
            // and loads nothing.
            Engine.Load(builders[active]);
        }
    }
}
