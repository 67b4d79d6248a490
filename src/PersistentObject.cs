/*
 * Keeps one object per runtime type alive across scene loads, destroying any later duplicate in
 * Awake.
 */
using System;
using UnityEngine;

[Serializable]
public class PersistentObject : MonoBehaviour
{
    public virtual void Awake()
    {
        if (FindObjectsOfType(GetType()).Length > 1)
            DestroyImmediate(gameObject);
        else
            DontDestroyOnLoad(gameObject);
    }

    public virtual void Main()
    {
    }
}
