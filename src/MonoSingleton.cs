using UnityEngine;

/// <summary>
/// One shared instance of T, found in the loaded scenes. instance stays null until an object with
/// T exists, so a scene opened without the title scene's controllers can tell.
/// </summary>
public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
	private static T m_Instance;

	public static T instance {
		get {
			if (m_Instance == null) {
				m_Instance = FindObjectOfType (typeof(T)) as T;
				if (m_Instance != null) {
					m_Instance.OnInitialize ();
				}
			}
			return m_Instance;
		}
	}

	// A subclass with its own Awake hides this one; its instance then starts on first use.
	private void Awake ()
	{
		if (m_Instance == null) {
			m_Instance = this as T;
			m_Instance.OnInitialize ();
		}
	}

	private void OnDestroy ()
	{
		if (m_Instance == this) {
			OnFinalize ();
			m_Instance = null;
		}
	}

	public abstract void OnInitialize ();

	public abstract void OnFinalize ();
}
