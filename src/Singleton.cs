using UnityEngine;
using System;

/// <summary>
/// A searchable object instance that is globally accessible.
/// </summary>
/// <typeparam name="T">Object type that we want to search and to be globally accessible.</typeparam>
public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    // Static variable of the class
    protected static T s_instance;

    /// <summary>
    /// Searches the scene once when no instance is cached. The search does not include inactive
    /// objects and returns null when none exists.
    /// </summary>
    public static T Instance
    {
        get
        {
            //If there is no instance of the object, get one or create one
            if (Singleton<T>.s_instance == null)
            {
                //Try to find an instance (it is auto-registering in the Awake method)
                Singleton<T>.s_instance = (T)FindObjectOfType(typeof(T));
            }
            return Singleton<T>.s_instance;
        }
        set
        {
            Singleton<T>.s_instance = value;
        }
    }

    /// <summary>
    /// Only the cached instance clears the reference, so a duplicate being destroyed does not unset
    /// it.
    /// </summary>
    public void OnDestroySingleton()
    {
        if (this == s_instance)
        {
            s_instance = null;
        }
    }
}
