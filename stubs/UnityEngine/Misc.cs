// Stand-in for UnityEngine (Unity's engine API): Animator, audio, renderers, materials, textures, Resources, SystemLanguage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AvatarIKGoal { LeftFoot = 0, RightFoot = 1, LeftHand = 2, RightHand = 3 }

	// Keeps what is set and gives it back; unset goals and body give the object's own pose.
	public class Animator : Behaviour
	{
		Dictionary<AvatarIKGoal, Vector3> ikPos = new Dictionary<AvatarIKGoal, Vector3> ();
		Dictionary<AvatarIKGoal, Quaternion> ikRot = new Dictionary<AvatarIKGoal, Quaternion> ();
		Dictionary<AvatarIKGoal, float> ikPosWeight = new Dictionary<AvatarIKGoal, float> ();
		Dictionary<AvatarIKGoal, float> ikRotWeight = new Dictionary<AvatarIKGoal, float> ();
		Dictionary<string, bool> bools = new Dictionary<string, bool> ();
		Vector3? body, lookAt;
		Quaternion? bodyRot;
		float[] lookWeights = new float[5];

		public Vector3 bodyPosition { get { return body ?? transform.position; } set { body = value; } }
		public Quaternion bodyRotation { get { return bodyRot ?? transform.rotation; } set { bodyRot = value; } }

		public void SetIKPositionWeight (AvatarIKGoal goal, float value) { ikPosWeight [goal] = value; }
		public void SetIKRotationWeight (AvatarIKGoal goal, float value) { ikRotWeight [goal] = value; }
		public float GetIKPositionWeight (AvatarIKGoal goal) { float w; return ikPosWeight.TryGetValue (goal, out w) ? w : 0f; }
		public float GetIKRotationWeight (AvatarIKGoal goal) { float w; return ikRotWeight.TryGetValue (goal, out w) ? w : 0f; }
		public void SetIKPosition (AvatarIKGoal goal, Vector3 goalPosition) { ikPos [goal] = goalPosition; }
		public void SetIKRotation (AvatarIKGoal goal, Quaternion goalRotation) { ikRot [goal] = goalRotation; }
		public Vector3 GetIKPosition (AvatarIKGoal goal) { Vector3 p; return ikPos.TryGetValue (goal, out p) ? p : transform.position; }
		public Quaternion GetIKRotation (AvatarIKGoal goal) { Quaternion q; return ikRot.TryGetValue (goal, out q) ? q : transform.rotation; }

		public void SetLookAtWeight (float weight, float bodyWeight = 0f, float headWeight = 1f, float eyesWeight = 0f, float clampWeight = 0.5f)
		{
			lookWeights = new float[] { weight, bodyWeight, headWeight, eyesWeight, clampWeight };
		}

		public void SetLookAtPosition (Vector3 lookAtPosition) { lookAt = lookAtPosition; }

		// Read-back helpers (not in Unity's API) for tests.
		public float GetLookAtWeight () { return lookWeights [0]; }
		public Vector3 GetLookAtPosition () { return lookAt ?? transform.position; }

		// The avatar's bones, as Unity's avatar asset maps them. After the IK pass the hips take the body
		// position and each limb's end bone its goal once that goal has weight; bones keep their lengths, so
		// the end bone's parent is moved to bring it there.
		public Transform hips;
		public readonly Dictionary<AvatarIKGoal, Transform> goalBones = new Dictionary<AvatarIKGoal, Transform> ();

		internal void ApplyPose ()
		{
			if (hips != null && body.HasValue) hips.position = body.Value;
			foreach (KeyValuePair<AvatarIKGoal, Transform> pair in goalBones)
				if (pair.Value != null && GetIKPositionWeight (pair.Key) > 0f && ikPos.ContainsKey (pair.Key))
					(pair.Value.parent ?? pair.Value).position += ikPos [pair.Key] - pair.Value.position;
		}

		public void SetBool (string name, bool value) { bools [name] = value; }
		public bool GetBool (string name) { bool b; return bools.TryGetValue (name, out b) && b; }

		internal override void OnCloned ()
		{
			ikPos = new Dictionary<AvatarIKGoal, Vector3> (ikPos);
			ikRot = new Dictionary<AvatarIKGoal, Quaternion> (ikRot);
			ikPosWeight = new Dictionary<AvatarIKGoal, float> (ikPosWeight);
			ikRotWeight = new Dictionary<AvatarIKGoal, float> (ikRotWeight);
			bools = new Dictionary<string, bool> (bools);
		}
	}

	public class AudioClip : Object
	{
		internal AudioClip () { }
	}

	// Play marks it playing; nothing is heard.
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float pitch { get; set; } = 1f;
		public bool isPlaying { get; private set; }

		public void Play () { isPlaying = true; }
	}

	public class Shader : Object
	{
		internal Shader () { }
		public static Shader Find (string name) { return new Shader { name = name }; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		internal byte[] data = new byte[0];

		public Texture2D (int width, int height) { this.width = width; this.height = height; }

		internal Texture2D (byte[] bytes) : this (8, 8) { LoadImage (bytes); }

		// Width and height come from a PNG header when there is one.
		public bool LoadImage (byte[] bytes)
		{
			data = bytes ?? new byte[0];
			byte[] sig = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
			if (data.Length < 24) return false;
			for (int i = 0; i < 8; i++)
				if (data [i] != sig [i]) return false;
			width = (data [16] << 24) | (data [17] << 16) | (data [18] << 8) | data [19];
			height = (data [20] << 24) | (data [21] << 16) | (data [22] << 8) | data [23];
			return true;
		}
	}

	public class Material : Object
	{
		public Material (Shader shader) { this.shader = shader; name = shader == null ? "" : shader.name; }

		public Shader shader { get; set; }
		public Texture mainTexture { get; set; }
	}

	public class Renderer : Component
	{
		Material instance;

		// An own copy is made on first access, as Unity does.
		public Material material {
			get {
				if (instance == null) instance = new Material (Shader.Find ("Diffuse"));
				return instance;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	// Prefabs registered with EngineHost.RegisterPrefab; a missing AudioClip is a blank clip.
	public static class Resources
	{
		public static Object Load (string path) { return Load (path, typeof(Object)); }

		public static Object Load (string path, Type systemTypeInstance)
		{
			GameObject g = EngineHost.LoadPrefab (path);
			if ((object)g != null) {
				if (systemTypeInstance.IsInstanceOfType (g)) return g;
				if (typeof(Component).IsAssignableFrom (systemTypeInstance)) return g.Find (systemTypeInstance);
			}
			if (systemTypeInstance == typeof(AudioClip)) return new AudioClip { name = path.Substring (path.LastIndexOf ('/') + 1) };
			return null;
		}
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish,
		French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish,
		Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown
	}
}
