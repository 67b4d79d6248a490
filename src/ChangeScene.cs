/*
 * Declares a serializable component with no members of its own.
 */
using UnityEngine;

[System.Serializable]
public class ChangeScene : MonoBehaviour {

}
