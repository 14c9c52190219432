using System.IO;
using UnityEngine;
using Xunit;

public class GameplayTests
{
	class CountingPickup : CollectibleBase
	{
		public int collected;

		public override void Collect()
		{
			collected++;
		}
	}

	static void BeginScene()
	{
		Runtime.BeginScene();
		Runtime.persistentDataPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Directory.CreateDirectory(Runtime.persistentDataPath);
	}

	static GameObject Body(Vector3 position, TagComponent.Tag tag)
	{
		GameObject go = new GameObject("body", typeof(BoxCollider));
		go.transform.position = position;
		if (tag != TagComponent.Tag.Untagged)
			go.AddComponent<TagComponent>().type = tag;
		return go;
	}

	[Fact]
	public void PickupsAreCollectedOnlyByTheCollectorAndMissiles()
	{
		BeginScene();
		GameObject pickup = new GameObject("pickup", typeof(Rigidbody), typeof(CountingPickup));
		pickup.AddComponent<SphereCollider>().isTrigger = true;
		Body(Vector3.zero, TagComponent.Tag.Collector);
		Body(Vector3.zero, TagComponent.Tag.Projectile);
		Body(Vector3.zero, TagComponent.Tag.Player);
		Body(Vector3.zero, TagComponent.Tag.Untagged);
		Runtime.EndScene();
		Runtime.Step(1f / 30f);
		Assert.Equal(2, pickup.GetComponent<CountingPickup>().collected);
	}

	[Fact]
	public void OnlyUntaggedCollidersKnockShipPartsOff()
	{
		BeginScene();
		GameObject hitByWall = new GameObject("part", typeof(Rigidbody), typeof(BoxCollider), typeof(DamageableComponent));
		GameObject hitByMissile = new GameObject("part", typeof(Rigidbody), typeof(BoxCollider), typeof(DamageableComponent));
		hitByMissile.transform.position = new Vector3(10f, 0f, 0f);
		Body(Vector3.zero, TagComponent.Tag.Untagged);
		Body(hitByMissile.transform.position, TagComponent.Tag.Projectile);
		Runtime.EndScene();
		Runtime.Step(1f / 30f);
		Assert.False(hitByWall.active);
		Assert.True(hitByMissile.active);
	}

	[Fact]
	public void WhooshPlaysOnceAfterPreseedingForTheLengthOfItsClip()
	{
		BeginScene();
		new GameObject("sound", typeof(SoundManager));
		AudioClip whoosh = new AudioClip { name = "whoosh", length = 0.5f };
		new GameObject("sounds", typeof(GlobalSounds)).GetComponent<GlobalSounds>().shipWhooshBy = new[] { whoosh };
		GameObject trigger = new GameObject("trigger", typeof(LegoSoundTrigger));
		trigger.AddComponent<BoxCollider>().isTrigger = true;
		new GameObject("ship", typeof(Rigidbody), typeof(BoxCollider));
		Runtime.EndScene();
		PreseedManager.isPreseeding = true;
		Runtime.Step(1f / 30f);
		Runtime.Step(1f / 30f);
		Assert.Empty(Object.FindObjectsOfType(typeof(AudioSource)));
		PreseedManager.isPreseeding = false;
		for (int i = 0; i < 5; i++)
			Runtime.Step(1f / 30f);
		AudioSource played = (AudioSource)Assert.Single(Object.FindObjectsOfType(typeof(AudioSource)));
		Assert.Same(whoosh, played.clip);
		Assert.True(played.isPlaying);
		for (int i = 0; i < 30; i++)
			Runtime.Step(1f / 30f);
		Assert.Empty(Object.FindObjectsOfType(typeof(AudioSource)));
	}
}
