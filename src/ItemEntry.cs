/// <summary>
/// Defines a ship item: an equippable item with a float yOffset and asset references to prefabs and
/// audio clips, each tagged with RequireType naming Transform or AudioClip. Autopilot, warp speed
/// and light speed each have an on and an off effect prefab. Cloaking, multiplier, tractor beam and
/// the two sc effects have only one. EquippableEntry looks ShipItem entries up by item id when a
/// ship is bought.
/// </summary>
[System.Serializable]
public class ShipItem : EquippableItem
{
	public float yOffset;

	[RequireType(typeof(UnityEngine.Transform))]
	public AssetManagerRef deathEffectPrefab;

	[RequireType(typeof(UnityEngine.Transform))]
	public AssetManagerRef missilePrefab;

	[RequireType(typeof(UnityEngine.AudioClip))]
	public AssetManagerRef sfx_fireMissile;

	[RequireType(typeof(UnityEngine.AudioClip))]
	public AssetManagerRef sfx_shipTurn;

	[RequireType(typeof(UnityEngine.AudioClip))]
	public AssetManagerRef sfx_engine;
            
	[RequireType(typeof(UnityEngine.Transform))]
	public AssetManagerRef powerup_autoPilotEffectPrefab;

	[RequireType(typeof(UnityEngine.Transform))]
	public AssetManagerRef powerup_warpSpeedEffectPrefab;

	[RequireType(typeof(UnityEngine.Transform))]
	public AssetManagerRef powerup_lightSpeedEffectPrefab;

	[RequireType(typeof(UnityEngine.Transform))]
	public AssetManagerRef powerupOff_autoPilotEffectPrefab;
            
	[RequireType(typeof(UnityEngine.Transform))]
	public AssetManagerRef powerupOff_warpSpeedEffectPrefab;
            
	[RequireType(typeof(UnityEngine.Transform))]
	public AssetManagerRef powerupOff_lightSpeedEffectPrefab;

	[RequireType(typeof(UnityEngine.Transform))]
	public AssetManagerRef powerup_cloakingEffectPrefab;

	[RequireType(typeof(UnityEngine.Transform))]
	public AssetManagerRef powerup_multiplierEffectPrefab;

	[RequireType(typeof(UnityEngine.Transform))]
	public AssetManagerRef powerup_tractorBeamEffectPrefab;

	[RequireType(typeof(UnityEngine.Transform))]
	public AssetManagerRef powerup_scDeathEffectPrefab;

	[RequireType(typeof(UnityEngine.Transform))]
	public AssetManagerRef powerup_scRespawnEffectPrefab;
	
}

/// <summary>
/// Array container held by ShipItemDataWrapper for the ITEMS_SHIPS asset.
/// </summary>
[System.Serializable]
public class ShipItemData
{
	public ShipItem[] entries; 
}
