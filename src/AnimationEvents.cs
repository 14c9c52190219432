/*
 * Parameterless public methods that forward to the game manager, GUI screens, pooling and sounds,
 * most checking that the needed singleton exists first. The intro cutscene methods share static
 * fields. FireMissile spawns a pooled missile with its collider and Projectile turned off and
 * plays a scripted animation on it. DetonateMissile turns them back on, returns the missile to the
 * pool and spawns an explosion where it was. Prefabs are looked up once and cached for all
 * instances.
 */
using UnityEngine;

public class AnimationEvents : MonoBehaviour
{
	/// <summary>
	/// Static, so a missile fired from one instance can be detonated by another.
	/// </summary>
	static Transform introCutsceneMissile = null;
	static Transform introCutsceneMissilePrefab;
	static Projectile introCutsceneMissileProjectile;
	static Transform introCutsceneExplosion;
	static Transform introCutsceneExplosionPrefab;

	public void ResumeGame()
	{
		if (GameManager.instance != null)
		{
			GameManager.instance.ResumeGame();
		}
	}

	public void DisableResumeScreen()
	{
		if (GUIResumeScreen.instance != null)
		{
			GUIResumeScreen.instance.SetEnabled(false);
		}
	}

	public void IntroCutscene_FireMissile()
	{
		if (introCutsceneMissilePrefab == null)
		{
			// The missile prefab is found by the name of the current ship item's missile prefab
			// and cached after the first lookup.
			introCutsceneMissilePrefab = AssetManager.instance.GetAsset<Transform>(GameManager.instance.shipItem.missilePrefab.name);
		}
		introCutsceneMissile = Pool.Instantiate(introCutsceneMissilePrefab, transform.position, transform.rotation);
		// With the collider and Projectile off, the missile moves only by its animation.
		introCutsceneMissile.collider.enabled = false;
		introCutsceneMissile.animation.Play("MissileIntroCutscene");
		introCutsceneMissileProjectile = introCutsceneMissile.GetComponent<Projectile>();
		introCutsceneMissileProjectile.enabled = false;
	}

	public void IntroCutscene_DetonateMissile()
	{
		// If no missile is in flight, the explosion still spawns, at the world origin.
		Vector3 detonatePos = Vector3.zero;
		if (introCutsceneMissile != null)
		{
			introCutsceneMissile.animation.Stop("MissileIntroCutscene");
			// The collider and Projectile are switched back on before the missile returns to the
			// pool, so the pooled instance is left in its normal state.
			introCutsceneMissile.collider.enabled = true;
			introCutsceneMissileProjectile.enabled = true;
			detonatePos = introCutsceneMissile.position;
			Pool.Destroy(introCutsceneMissile.gameObject, introCutsceneMissilePrefab);
			introCutsceneMissile = null;
			introCutsceneMissileProjectile = null;
		}
		if (introCutsceneExplosionPrefab == null)
		{
			introCutsceneExplosionPrefab = AssetManager.instance.GetAsset<Transform>("Explosion_Core");
		}
		Pool.Instantiate(introCutsceneExplosionPrefab, detonatePos, Quaternion.identity);
	}

	public void IntroCutscene_CleanupDetonation()
	{
		if (introCutsceneExplosion != null)
		{
			Pool.Destroy(introCutsceneExplosion.gameObject, introCutsceneExplosionPrefab);
			introCutsceneExplosion = null;
		}
	}

	public void IntroCutscene_CreateMenuLoopFX()
	{
		// Clears any existing menu loop FX before creating it again.
		GameManager.CleanupMenuLoopFX();
		GameManager.CreateMenuLoopFX();
	}

	public void ToGameplayCutscene_CleanupMenuLoopFX()
	{
		GameManager.CleanupMenuLoopFX();
	}

	public void FadeToWhite()
	{
		GUIFadeScreen.instance.ActivateWhiteFade(true, 0.5f);
	}

	public void RevivePlayer()
	{
		if (GameManager.playerController != null)
		{
			GameManager.playerController.Revive();
		}
	}

	public void CleanupEffect()
	{
		// Returns the object this component sits on to the pool.
		Pool.Destroy(this.gameObject);
	}

	public void MUIElement_Enable()
	{
		MUIElement e = GetComponent<MUIElement>();
		if (e != null)
		{
			e.SetEnabled(true);
		}
	}

	public void MUIElement_Disable()
	{
		MUIElement e = GetComponent<MUIElement>();
		if (e != null)
		{
			e.SetEnabled(false);
		}
	}

	public void SFX_Play_321()
	{
		if (MUISounds.instance != null && GlobalSounds.instance != null)
		{
			MUISounds.instance.PlayUISound(GlobalSounds.instance.uiCountdown);
		}
	}

	public void SFX_Play_Go()
	{
		if (MUISounds.instance != null && GlobalSounds.instance != null)
		{
			MUISounds.instance.PlayUISound(GlobalSounds.instance.uiCountdownGo);
		}
	}
}
