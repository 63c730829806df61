using UnityEngine;

/// <summary>
/// Instance is the live component of type T: the first one found in the scene, kept until it is
/// destroyed, after which the next access finds the new one.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance {
		get {
			if (instance == null) {
				instance = (T)FindObjectOfType (typeof(T));
				if (instance == null) {
					Debug.LogError (typeof(T) + " is nothing");
				}
			}
			return instance;
		}
	}
}
