/*
 * Chooses and plays a sound when a troop spawns, based on the alliance and type from the
 * troopMover on the same object. A strong troop has a 35% chance of a one-shot taunt at full
 * volume. Otherwise it gets a looping tank or plane clip at full volume. Any other troop gets the
 * looping clip at half volume.
 */
using UnityEngine;

public class troopAudioManager : MonoBehaviour {

	public AudioClip[] tauntArray;
	public AudioClip[] defaultPlaneSfx;
	public AudioClip[] defaultTankSfx;
	private AudioClip currentSfx;

	void Awake(){
		// The taunt is fixed in Awake, before Start decides whether to use it; the int overload
		// excludes the array length.
		currentSfx=tauntArray[Random.Range(0,tauntArray.Length)];
	}


	/// <summary>
	/// A troop whose type is neither grounded nor aerial, and that does not get a taunt, plays
	/// nothing.
	/// </summary>
	void Start(){
		if(gameObject.GetComponent<troopMover>().troopAlliance==troopMover.troopType.strong){
			if(Random.value>0.65f){
				playTaunt(currentSfx,false,1.0f);}
			else if(gameObject.GetComponent<troopMover>().troopAppliance==troopMover.troopType.grounded){
				playTaunt(defaultTankSfx[Random.Range(0,defaultTankSfx.Length)],true,1.0f);
			}
			else if(gameObject.GetComponent<troopMover>().troopAppliance==troopMover.troopType.aerial){
				playTaunt(defaultPlaneSfx[Random.Range(0,defaultPlaneSfx.Length)],true,1.0f);
			}
		}
		else{
			if(gameObject.GetComponent<troopMover>().troopAppliance==troopMover.troopType.grounded){
				playTaunt(defaultTankSfx[Random.Range(0,defaultTankSfx.Length)],true,0.5f);
			}
			else if(gameObject.GetComponent<troopMover>().troopAppliance==troopMover.troopType.aerial){
				playTaunt(defaultPlaneSfx[Random.Range(0,defaultPlaneSfx.Length)],true,0.5f);
			}

		}


	}

	void playTaunt(AudioClip _audio, bool _loop, float _volume){
		GetComponent<AudioSource>().clip=_audio;
		GetComponent<AudioSource>().volume=_volume;
		if(_loop){GetComponent<AudioSource>().loop = true;}
		else{GetComponent<AudioSource>().loop = false;}
		if(!GetComponent<AudioSource>().isPlaying){
			GetComponent<AudioSource>().Play();}
	}
}
