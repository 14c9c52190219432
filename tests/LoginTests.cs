using System;
using System.Collections;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

public class LoginTests
{
	static string NewFolder()
	{
		return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
	}

	// Start-up waits at the Facebook login dialog. Its OK tries a Facebook login, which the sign-in stand-in refuses; after
	// the third refusal the Network Error dialog offers Retry and Guest. Guest, then cancel in the guest dialog, end the
	// login chain as a guest: the game reaches the main menu with its data loaded, and the save keeps the guest as its
	// user name.
	[Fact]
	public void ARefusedFacebookLoginEndsInTheNetworkErrorDialogWhoseGuestReachesTheMenu()
	{
		string folder = NewFolder();
		StringWriter log = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(log);
		try
		{
			Host host = new Host(folder);
			host.Wait(3f);
			Assert.False(MasterObject.initialized);
			Assert.True(host.Tap("ok_button"));
			host.Wait(1f);
			host.Do("show");
			Assert.Contains("/title: Network Error", log.ToString());
			Assert.Equal(3, log.ToString().Split("Error: login refused").Length - 1);
			Assert.True(host.Tap("cancel_button"));
			Assert.True(host.Tap("cancel_button"));
			host.Wait(8f);
			Assert.True(LoginMasterObject.instance.loginInitialized);
			Assert.True(LoginMasterObject.instance.guest);
			Assert.Equal(GameState.Menu, GameManager.state);
			Assert.True(GUIMainScreen.instance.enabled);
			Assert.NotNull(MasterObject.synchedBuild);
			host.Quit();
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.Contains("GameState: StartupDelay => IntroCutscene", log.ToString());
		Assert.All(log.ToString().Split('\n').Where(line => line.StartsWith("Error:")), line => Assert.StartsWith("Error: login refused", line));
		Assert.DoesNotContain("Exception:", log.ToString());
		Assert.Equal("guest", (string)JObject.Parse(File.ReadAllText(Path.Combine(folder, "SaveData.json")))["username"]);
	}

	// Without a Facebook profile or friends list, as on a guest's start, the Parse login fails and the friends' save data
	// query goes out with no friends; neither throws.
	[Fact]
	public void ParseLoginsWithoutFacebookDataFailOrQueryWithNoFriends()
	{
		StringWriter log = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(log);
		try
		{
			Host host = new Host(NewFolder());
			host.Wait(1f);
			LoginFacebookToParse.instance.LoginInit();
			LoginFriendParseSaveData.instance.LoginInit();
			host.Wait(1f);
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.True(LoginFacebookToParse.instance.failed);
		Assert.Contains("Error: query failed", log.ToString());
		Assert.DoesNotContain("Exception:", log.ToString());
	}

	// A lower and an upper bound on one field both go into the query.
	[Fact]
	public void AParseQueryKeepsBothBoundsOfARange()
	{
		ParseQuery query = new ParseQuery();
		query.AddConstraint("score", ParseQueryComparison.GreaterThan, 10);
		query.AddConstraint("score", ParseQueryComparison.LessThan, 20);
		Hashtable score = (Hashtable)((Hashtable)query.GenerateHash()["where"])["score"];
		Assert.Equal(10, score["$gt"]);
		Assert.Equal(20, score["$lt"]);
	}

	// A message read and another deleted stay read and deleted in the next start.
	[Fact]
	public void InboxKeepsReadAndDeletedMessagesAcrossRestart()
	{
		string folder = NewFolder();
		Host host = new Host(folder);
		host.Wait(1f);
		InboxManager inbox = InboxManager.instance;
		Assert.Equal(2, inbox.GetMessages().Count);
		int read = inbox.GetMessages()[0].id;
		inbox.messagesChanged += delegate { };
		inbox.ReadMessage(0);
		inbox.DeleteMessage(1);
		host.Quit();
		new Host(folder).Wait(1f);
		Assert.Single(InboxManager.instance.GetMessages());
		Assert.Equal(read, InboxManager.instance.GetMessages()[0].id);
		Assert.False(InboxManager.instance.GetMessages()[0].unread);
	}

	// A start on the day after the saved visit counts one more consecutive day.
	[Fact]
	public void StartOnNextDayCountsConsecutiveDay()
	{
		string folder = NewFolder();
		Host host = new Host(folder);
		host.Wait(1f);
		host.Quit();
		string path = Path.Combine(folder, "SaveData.json");
		JObject save = JObject.Parse(File.ReadAllText(path));
		Assert.Equal(0, (int)save["DayCounter_consecutiveDays"]);
		save["DayCounter_lastVisit"] = DateTime.Now.AddDays(-1).ToString();
		File.WriteAllText(path, save.ToString());
		new Host(folder).Wait(1f);
		Assert.Equal(1, DayCounter.instance.consecutiveDays);
	}
}
