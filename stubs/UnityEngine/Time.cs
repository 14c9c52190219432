// Stand-in for the Unity engine (headless): Time, advanced by the host's fixed step.
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale { get; set; }
		public static float fixedDeltaTime { get; set; }

		internal static void Reset()
		{
			deltaTime = time = realtimeSinceStartup = 0f;
			frameCount = 0;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
		}

		internal static void Advance(float dt)
		{
			frameCount++;
			// Sums the host's steps, unlike Unity, which reads the wall clock.
			realtimeSinceStartup += dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
		}
	}
}
