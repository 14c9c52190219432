/*
 * Shared game sound clips, reached through Singleton<GlobalSounds>; in SceneBuilder's scene only
 * the two whoosh fields get clips and the other clips stay null.
 */
using UnityEngine;

public class GlobalSounds : MonoBehaviour
{
	public AudioClip mainMenuLoop;
	/// <summary>
	/// In the built scene this is an empty array, not null.
	/// </summary>
	public AudioClip[] inGameMusicLoop;
	public AudioClip[] shipWhooshBy;
	public AudioClip electricalShipWhooshBy;
	public AudioClip pickupCoin;
	public AudioClip pickupAutopilot;
	public AudioClip pickupTractorBeam;
	public AudioClip pickupCloak;
	public AudioClip pickupMultiplier;
	public AudioClip pickupSuperCoin;
	public AudioClip pickupGeneric;
	public AudioClip uiCountdown;
	public AudioClip uiCountdownGo;

	public static GlobalSounds instance
	{
		get { return Singleton<GlobalSounds>.instance; }
	}
}
