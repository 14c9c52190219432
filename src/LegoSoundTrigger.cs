/*
 * Plays a pass-by sound once when any collider stays in its trigger, and allows it again on
 * disable.
 */
using System;
using UnityEngine;

public class LegoSoundTrigger : MonoBehaviour 
{
	private bool hasPlayed				= false;
	public bool playElectricalSound		= false;
	
	private void OnDisable()
	{
		hasPlayed = false;
	}
	
	private void OnTriggerStay (Collider c)
	{
		if (hasPlayed)
			return;

		// Returning before hasPlayed is set means the sound can still play once preseeding ends.
		if (PreseedManager.isPreseeding)
			return;

		hasPlayed = true;
		if(playElectricalSound)
		{
			SoundManager.PlayOneShot(GlobalSounds.instance.electricalShipWhooshBy, transform.position, 0.3f, UnityEngine.Random.Range(0.55f, 0.65f));
		}
		else
		{
			SoundManager.PlayOneShot(GlobalSounds.instance.shipWhooshBy[UnityEngine.Random.Range(0, GlobalSounds.instance.shipWhooshBy.Length)], transform.position, 1f, UnityEngine.Random.Range(0.85f, 1.25f));
		}
	}
}
