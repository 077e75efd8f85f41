/*
 * Tags a troop with two troopType values, its alliance and its appliance.
 */
using UnityEngine;

public class troopMover : MonoBehaviour {

	public enum troopType { strong, weak, grounded, aerial }

	public troopType troopAlliance;
	public troopType troopAppliance;
}
