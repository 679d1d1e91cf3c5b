/*
 * Each Awake records its object as the shared Instance; later Awakes overwrite earlier ones.
 */
using UnityEngine;

namespace StartScene
{
	public class Singleton<T> : MonoBehaviour where T: MonoBehaviour
	{
		private static T _instance;

		public static T Instance{ get { return _instance; } }

		protected virtual void Awake ()
		{
			_instance = this as T;
		}

	}
}
