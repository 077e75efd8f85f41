/*
 * A component holding one mission's display name and gold time.
 */
using UnityEngine;

public class ButtonStateManager : MonoBehaviour {

	public string levelName;
	public int levelGoldTime;
}
