// Stand-in for the Unity engine: lights, cameras, renderers, materials, textures, audio, animation, particles, colliders.
using System.Collections.Generic;

namespace UnityEngine {
	public class Light : Behaviour {
		public float range = 10, intensity = 1;
	}

	public class Camera : Behaviour {
		// The first enabled camera on a scene object tagged MainCamera, else null.
		public static Camera main {
			get {
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera")) {
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}
	}

	public class Projector : Behaviour {
		public float orthographicSize = 10;
	}

	public class Renderer : Component {
		public bool enabled = true;
		Material mat;
		// This renderer's own material (a copy when one is assigned).
		public Material material {
			get => mat ?? (mat = new Material());
			set => mat = value == null ? null : new Material(value);
		}
	}

	public class MeshRenderer : Renderer { }
	public class ParticleRenderer : Renderer { }

	public class Material : Object {
		readonly Dictionary<string, Texture> textures = new();
		readonly Dictionary<string, Color> colors = new();

		public Material() { }
		public Material(Material source) {
			name = source.name;
			textures = new Dictionary<string, Texture>(source.textures);
			colors = new Dictionary<string, Color>(source.colors);
		}

		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public void SetTexture(string propertyName, Texture texture) => textures[propertyName] = texture;
		public Texture GetTexture(string propertyName) => textures.TryGetValue(propertyName, out Texture t) ? t : null;
		public void SetColor(string propertyName, Color color) => colors[propertyName] = color;
		// White when the colour was never set.
		public Color GetColor(string propertyName) => colors.TryGetValue(propertyName, out Color c) ? c : Color.white;
	}

	public class Texture : Object {
		public int width, height;
	}

	public class Texture2D : Texture {
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class TextAsset : Object {
		public string text;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour {
		public float volume = 1;
		// Every clip given to PlayOneShot, in order.
		public readonly List<AudioClip> played = new();
		public void PlayOneShot(AudioClip clip) => played.Add(clip);
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2 }

	public class AnimationClip : Object {
		public float frameRate = 30, length;
		public WrapMode wrapMode;
	}

	public class AnimationState {
		public string name;
		public AnimationClip clip;
		public float speed = 1;
	}

	public class Animation : Behaviour {
		readonly Dictionary<string, AnimationState> states = new();
		public WrapMode wrapMode;
		// Name of the clip last played, null before any.
		public string playing { get; private set; }

		public AnimationState this[string name] => states.TryGetValue(name, out AnimationState s) ? s : null;
		public AnimationClip GetClip(string name) => this[name]?.clip;

		// A clip of frames firstFrame..lastFrame of clip: (lastFrame - firstFrame) / frameRate seconds.
		public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame, bool addLoopFrame) {
			// The addLoopFrame argument is ignored here, where Unity adds a closing frame for
			// looping; the new clip carries only name, frame rate and length, with none of the
			// source clip's curves.
			AnimationClip c = new AnimationClip { name = newName, frameRate = clip.frameRate, length = (lastFrame - firstFrame) / clip.frameRate };
			states[newName] = new AnimationState { name = newName, clip = c };
		}

		/// <summary>
		/// Play only records the name and reports whether the state exists; nothing runs over time,
		/// unlike Unity, where the clip plays and by default stops other clips on the object.
		/// </summary>
		public bool Play(string animation) {
			if (!states.ContainsKey(animation)) return false;
			playing = animation;
			return true;
		}
	}

	public class ParticleEmitter : Component {
		public float minEmission, maxEmission;
	}

	public class TextMesh : Component {
		public string text;
	}

	public class Collider : Component {
		public bool enabled = true;
		internal virtual float Radius => 0;
	}

	public class SphereCollider : Collider {
		public float radius = 0.5f;
		/// <summary>
		/// The radius is used as it stands, with no transform scale or centre offset, both of which
		/// Unity applies to a sphere collider.
		/// </summary>
		internal override float Radius => radius;
	}

	public class CharacterController : Collider {
		public float radius = 0.5f;
		internal override float Radius => radius;
		// Moves by motion; nothing blocks it.
		public void Move(Vector3 motion) => transform.position += motion;
	}
}
