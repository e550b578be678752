// Stand-in for UnityEngine's camera, rendering, particle, audio, animation and canvas components:
// they keep their state and print sounds as they play. Nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Camera : Behaviour {
        public float fieldOfView = 60;
        public float aspect => (float)Screen.width / Screen.height;
        /// <summary>The active camera tagged "MainCamera".</summary>
        public static Camera main => Engine.objects.FirstOrDefault(g => g.CompareTag("MainCamera") && g.activeInHierarchy)?.GetComponent<Camera>();

        /// <summary>p.z is the depth along the camera's view; a negative depth lies behind it.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) {
            float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * p.z;
            Vector3 local = new Vector3((p.x / Screen.width * 2 - 1) * t * aspect, (p.y / Screen.height * 2 - 1) * t, p.z);
            return transform.position + transform.rotation * local;
        }
    }

    public class Material : Object { }
    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class Renderer : Component {
        public bool enabled = true;
        /// <summary>
        /// Unlike Unity, where reading material gives each renderer its own copy, this is a plain
        /// field holding whatever was assigned.
        /// </summary>
        public Material material;
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class Skybox : Behaviour {
        public Material material;
    }

    public class ParticleSystem : Component {
        /// <summary>
        /// The cycle is fixed at one second, unlike Unity, where main.duration sets it.
        /// </summary>
        const float DURATION = 1;
        bool playing, looping = true;
        float playedAt;
        MinMaxGradient color;

        /// <summary>A system that stops looping ends once its one-second cycle is over.</summary>
        public bool isPlaying => playing && (looping || Time.time - playedAt < DURATION);
        public void Play() { playing = true; playedAt = Time.time; }
        public void Stop() { playing = false; }
        public MainModule main => new MainModule { system = this };

        public struct MainModule {
            internal ParticleSystem system;
            public bool loop { get => system.looping; set => system.looping = value; }
            public MinMaxGradient startColor { get => system.color; set => system.color = value; }
        }

        public struct MinMaxGradient {
            public Color colorMin, colorMax;
            public MinMaxGradient(Color min, Color max) { colorMin = min; colorMax = max; }
        }
    }

    public class AudioSource : Behaviour {
        public AudioClip clip;
        public float volume = 1;
        public void Play() { if (clip) Console.WriteLine("[sound] " + clip.name); }
        /// <summary>
        /// An empty body: Play only prints, so there is nothing to stop, unlike Unity, which halts
        /// the playing clip.
        /// </summary>
        public void Stop() { }
        public void PlayOneShot(AudioClip oneShot) => Console.WriteLine("[sound] " + oneShot.name);
    }

    public class Animator : Behaviour {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
    }

    public class Canvas : Behaviour { }

    public class CanvasGroup : Component {
        public float alpha = 1;
        public bool interactable = true;
    }
}
