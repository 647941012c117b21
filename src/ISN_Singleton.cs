using UnityEngine;
using System;


/// <summary>
/// Lazily finds or creates one component of type T.
/// </summary>
public abstract class ISN_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;


	protected ISN_Singleton() { } // guarantee this will be always a singleton only - can't use the constructor!

	[Obsolete("instance is deprecated, please use Instance instead.")]
	public static T instance {
		get {
			return Instance;
		}
	}

	public static T Instance {
		get {


						// The flag is static and never reset, so once set, Instance returns null
						// for the rest of the run.
						if (applicationIsQuitting) {
								Debug.Log ("[" + typeof(T) + "] [Welrinor.Singleton] is already destroyed. Returning null. Please check HasInstance first before accessing instance in destructor.");
								return null;
						}

						// _instance is assigned only here, so HasInstance is false until Instance
						// is first read.
						if (_instance == null) {
								_instance = FindObjectOfType (typeof(T)) as T;
								if (_instance == null) {
										_instance = new GameObject ().AddComponent<T> ();
										_instance.gameObject.name = _instance.GetType ().Name;
								}
			
						}
			
						return _instance;





				}
	}


	public static bool HasInstance {
		get {


						return !IsDestroyed;


				}
	}


	public static bool IsDestroyed {
		get {


						if (_instance == null) {
								return true;
						}
			
						return false;


				}
	}



	/// <summary>
	/// Only the destruction of the instance itself clears it; the quitting flag is set on quit.
	/// </summary>
	protected void OnDestroy() {

						if (_instance == this) {
								_instance = null;
						}


		}

	
	



	static private bool applicationIsQuitting = false;

	protected virtual void OnApplicationQuit() {
		_instance = null;
		applicationIsQuitting = true;
		
		
	}

}
