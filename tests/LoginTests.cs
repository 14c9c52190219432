using System;
using System.IO;
using Newtonsoft.Json.Linq;
using Xunit;

public class LoginTests
{
	static string NewFolder()
	{
		return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
	}

	// Start-up waits at the Facebook login dialog; its Guest button and the guest dialog's cancel end the login chain as a
	// guest, the game reaches the main menu, and the save keeps the guest as its user name.
	[Fact]
	public void GuestChoiceEndsLoginChainAndGameReachesMenu()
	{
		string folder = NewFolder();
		Host host = new Host(folder);
		host.Wait(3f);
		Assert.False(MasterObject.initialized);
		Assert.True(host.Tap("cancel_button"));
		Assert.True(host.Tap("cancel_button"));
		host.Wait(8f);
		Assert.True(LoginMasterObject.instance.loginInitialized);
		Assert.True(LoginMasterObject.instance.guest);
		Assert.Equal(GameState.Menu, GameManager.state);
		host.Quit();
		Assert.Equal("guest", (string)JObject.Parse(File.ReadAllText(Path.Combine(folder, "SaveData.json")))["username"]);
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
