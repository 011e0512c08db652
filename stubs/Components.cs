// Stand-in for the game engine (UnityEngine): the built-in components and assets, with state only,
// plus the velocity-and-drag body and a printed line for what a person would see or hear.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Positions add up through parents; rotation and scale are each object's own.</summary>
	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;

		public Transform parent
		{
			get { return parentTransform; }
			set {
				Vector3 world = position;
				SetParent (value);
				position = world;
			}
		}

		internal void SetParent (Transform value)
		{
			if ((object)parentTransform != null) { parentTransform.children.Remove (this); }
			parentTransform = value;
			if (value != null) { value.children.Add (this); }
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler (value); } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public int childCount { get { return children.Count; } }

		public Transform GetChild (int index) { return children[index]; }

		public void Rotate (float x, float y, float z) { rotation = rotation * Quaternion.Euler (x, y, z); }

		public Transform Find (string path)
		{
			Transform t = this;
			foreach (string part in path.Split ('/')) {
				t = t.children.Find (c => c.name == part);
				if (t == null) { return null; }
			}
			return t;
		}

		public IEnumerator GetEnumerator () { return children.ToArray ().GetEnumerator (); }
	}

	/// <summary>Mass 1: a force changes the velocity by force times the step; the engine moves dynamic bodies.</summary>
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float drag;
		bool kinematic;

		/// <summary>A kinematic body is moved by script alone, so it keeps no velocity.</summary>
		public bool isKinematic
		{
			get { return kinematic; }
			set {
				kinematic = value;
				if (value) { velocity = Vector2.zero; }
			}
		}

		public void AddForce (Vector2 force)
		{
			if (!kinematic) { velocity += force * Time.fixedDeltaTime; }
		}

		public void AddRelativeForce (Vector2 force) { AddForce (transform.rotation * (Vector3)force); }
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2 (1f, 1f);
	}

	public struct ContactPoint2D
	{
		public Vector2 point;
	}

	public class Collision2D
	{
		public GameObject gameObject;
		public ContactPoint2D[] contacts;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[2];

		public void SetPosition (int index, Vector3 position) { positions[index] = position; }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
	}

	public class Animator : Behaviour
	{
		public void SetTrigger (string name) { Engine.Print ("animator", this.name + " " + name); }

		public void SetInteger (string name, int value) { Engine.Print ("animator", this.name + " " + name + "=" + value); }
	}

	/// <summary>Music: a source prints each change between playing, paused and stopped.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		string state = "stopped";

		public bool isPlaying { get { return state == "playing"; } }

		void Set (string value)
		{
			if (state != value) { Engine.Print ("music", clip.name + " " + value); }
			state = value;
		}

		public void Play () { Set ("playing"); }
		public void Stop () { Set ("stopped"); }
		public void Pause () { Set ("paused"); }

		public static void PlayClipAtPoint (AudioClip clip, Vector3 position) { Engine.Print ("sound", clip.name); }
	}

	public class AudioClip : Object { }

	public class Sprite : Object { }

	public class TextAsset : Object
	{
		public string text;
	}
}
