/*
 * Lazily provides one component of type T, reusing a scene object named with a dot plus the type
 * name or else creating that object with DontSave flags. Init runs only on a freshly created
 * object. Static fields are per closed generic type, so each T has its own instance and quitting
 * flag.
 */
using UnityEngine;


namespace MIVEFEN.GoogleDriveAccess {
	public class MonoSingleton<T>: MonoBehaviour where T : MonoSingleton<T>{
		private static bool applicationIsQuitting = false;
		private static T instance;
		public static T Instance{
			get{
				if (instance == null && !applicationIsQuitting) {
					Create();
				}
				return instance;
			}
		}

        public static bool HasInstance() {
            return instance != null;
        }

		/// <summary>
		/// For Requester the object looked up or created is named ".Requester".
		/// </summary>
		public static void Create(){
            if (instance != null) return;
			ConnectInstanceIfExists();
            if (instance != null) return;
			var go = new GameObject(GetObjectName());
			instance = go.AddComponent<T>();
			instance.Init();
            go.hideFlags = HideFlags.DontSave;
		}

        private static void ConnectInstanceIfExists() {
            GameObject inst = GameObject.Find(GetObjectName());
			if(inst) {
				instance = inst.GetComponent<T>();
			}
		}

		public void SetParent(Transform parent){
			if (instance != null) {
				instance.transform.parent = parent;
			}
        }

		protected virtual void Init(){
		}

		private static string GetName(){
			return typeof( T ).Name;
		}

		private static string GetObjectName(){ return "." + GetName(); }

		protected static string GetTag(){
			return string.Format("[{0}] ", GetName());
		}

		private void OnDestroy() {
			OnDestroyInternal();
		}

		protected virtual void OnDestroyInternal() {
            // After any instance of this type is destroyed, Instance stops recreating it and the
            // stored reference compares equal to null.
            applicationIsQuitting = true;
		}
	}
}
