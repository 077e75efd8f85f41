/*
 * A shared count of levels, ten unless some code changes it.
 */
using UnityEngine;

public class LockLevel : MonoBehaviour {

	public static int levels = 10;
}
