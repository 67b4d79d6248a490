/*
 * Keeps the user name and ID in static fields; Load and Main have empty bodies.
 */
using UnityEngine;
using System;

[System.Serializable]
public class NetworkController : MonoBehaviour
{
    [NonSerialized]
    public static  string UserName;
    [NonSerialized]
    public static string UserID;

    public static void Load()
    {

    }

     public virtual void Main()
     {
       
    }
    
}
