/*
 * Returns a GameObject's component of type T, adding one first when none exists.
 */
using UnityEngine;

public static class UnityEngineExtensions 
{	
	public static T GetOrAddComponent<T> (this GameObject gameObject) where T : Component
	{
		T result = gameObject.GetComponent<T> ();

		if (result == null) 
		{
			result = gameObject.AddComponent<T> ();
		}

		return result;
	}
}
