using System;
using System.Collections;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartupTests
{
	// A start of the host's scene in that save folder, as a guest (Guest in the login dialog, then cancel in the guest
	// dialog), run until the main menu shows; what it printed goes to log.
	static Host Start(string folder, StringWriter log)
	{
		TextWriter console = Console.Out;
		Console.SetOut(log);
		try
		{
			Host host = new Host(folder);
			host.Wait(3f);
			host.Tap("cancel_button");
			host.Tap("cancel_button");
			host.Wait(10f);
			return host;
		}
		finally
		{
			Console.SetOut(console);
		}
	}

	[Theory]
	[InlineData("BtnObjectives", 37)]
	[InlineData("BtnStats", 26)]
	[InlineData("BtnStore", 21)]
	public void AScreenOpenedFromTheMenuShowsItsRowsAndBackReturns(string button, int rows)
	{
		Host host = Start(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()), new StringWriter());
		host.Do("tap " + button);
		MUIList list = Assert.Single(Object.FindObjectsOfType(typeof(MUIList))) as MUIList;
		Assert.Equal(rows, list.GetDynamicLength());
		Assert.False(GUIMainScreen.instance.enabled);
		host.Do("tap BtnBack");
		Assert.Empty(Object.FindObjectsOfType(typeof(MUIList)));
		Assert.True(GUIMainScreen.instance.enabled);
	}

	[Fact]
	public void ASecondStartReadsBackTheSaveAndPlayerPrefsOfTheFirst()
	{
		string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Host first = Start(folder, new StringWriter());
		Assert.True((bool)SaveDataInterface.Get("IsTutorialActive"));
		SaveDataInterface.Set("HighScore", 1234);
		first.Do("tap BtnOptions");
		first.Do("tap tutorialToggle");
		first.Quit();
		Start(folder, new StringWriter());
		Assert.Equal(GameState.Menu, GameManager.state);
		// The save keeps the tutorial off, and PlayerPrefs tell start-up not to force it on again.
		Assert.False((bool)SaveDataInterface.Get("IsTutorialActive"));
		// Values read back take their defaults' types.
		Assert.Equal(1234, (int)SaveDataInterface.Get("HighScore"));
		Assert.IsType<Hashtable>(SaveDataInterface.Get("AnalyticsManager_UniqueIdentifiers"));
	}
}
