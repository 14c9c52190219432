/*
 * Keeps the player's inbox, which holds timed messages from a bundled JSON table and help-friend
 * game messages that are created at runtime and persisted. Init splits the JSON entries into
 * allmessages (already due and inside the keep window) and futuremessages (due later), and Update
 * moves future entries across once their time passes. Read and delete state is kept as message id
 * lists and friend game ids. Save writes these to the save dictionary as colon-joined strings plus
 * a hashtable of serialized game messages, and Load reads them back and reapplies them to
 * allmessages. Listeners learn of changes through messagesChanged, and push notifications go out
 * as JSON posts from a coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class InboxManager : LoginObject {
	static public InboxManager instance {
		get {
			return Singleton< InboxManager >.instance;
		}
	}

	public bool useUrbanAirship = true;

	// set this to low value for testing
	public float numberOfHoursToKeepMessages = 24.0f;
	
	public override int GetPriority() {
		return 50;
	}
	
	/// <summary>
	/// Shows the status dialog, flags push as registered, waits one frame for the dialogs, then
	/// marks this login step done.
	/// </summary>
	protected override IEnumerator LoginCoroutine()
	{
		LoginMasterObject.instance.DoStatusDialog(); 
		RegisterPush();
		yield return 0; // wait for the warning dialogs to actually appear
		
		loginInitialized = true;
	}
	
	public event Action messagesChanged;

	private bool initialized = false;
	/// <summary>
	/// Runs only once, so later calls cannot rebuild the lists and drop messages added since.
	/// </summary>
	public override void Init() {
		if(initialized) {
			return;
		}

		initialized = true;

		jsonmessages = ((InboxMessageData)JsonManager.JsonData["assets/template/resources/inbox_messages.json.txt"]).entries;

		allmessages = new List<InboxMessage>();
		futuremessages = new List<InboxMessage>();
		DayCounter.instance.Init();
		DateTime now = DayCounter.instance.GetCurrentTime();
		// With the default 24 hours this is 3600 * 24 = 86400 seconds, so the cutoff is one day
		// before now; the int cast drops any fractional second.
		DateTime earliestDate = now - new System.TimeSpan(0, 0, (int)(3600.0f * numberOfHoursToKeepMessages));

		// set it to a high value, we'll overwrite it if we find messages that are sooner than this
		nextMessageTime = DateTime.MaxValue;

		for(int i = 0; i < jsonmessages.Count; i++) {
			// An entry with an empty timestamp counts as arriving now, so it lands in allmessages.
			// DateTime.Parse throws FormatException on malformed text.
			DateTime parsedtime = now;
			if(jsonmessages[i].timestamp != "") {
				parsedtime = DateTime.Parse(jsonmessages[i].timestamp);
			}
			jsonmessages[i].parsedtime = parsedtime;
			// Example with now at 12:00 and a 24-hour window: an entry at 11:00 the day before is
			// dropped from both lists, and one at 13:00 today goes to futuremessages with
			// nextMessageTime set to 13:00 unless an earlier future entry exists.
			if(parsedtime > earliestDate) {
				if(parsedtime <= now) {
					allmessages.Add(jsonmessages[i]);
				} else {
					if(parsedtime < nextMessageTime) {
						nextMessageTime = parsedtime;
					}
					futuremessages.Add(jsonmessages[i]); // it hasn't quite happened yet...
				}
			}
		}
	}
	
	public void RegisterPush() {
		if(pushRegistered) {
			GeneratedPlugin.DebugLog("registering push twice!");
			return;
		}
		pushRegistered = true;
	}
	
	bool pushRegistered = false;
	
	/// <summary>
	/// Returns the live list, not a copy; the index arguments of ReadMessage and DeleteMessage
	/// refer to positions in this list.
	/// </summary>
	public List< InboxMessage > GetMessages() {
		return allmessages;
	}
	
	/// <summary>
	/// Clears unread and records a nonzero id in readmessages so Load can restore the read state;
	/// id 0 means the message has no persistent id. The change event fires only when something
	/// changed, but the analytics event is sent on every call, including repeat reads.
	/// </summary>
	public void ReadMessage(int index)  {
		bool changed = false;
		InboxMessage inboxMessage = allmessages[index];
		int messageId = inboxMessage.id;
		if(allmessages[index].unread) {
			allmessages[index].unread = false;
			changed = true;
		}
		if(messageId != 0 && !readmessages.Contains(messageId)) {
			readmessages.Add(messageId);
			changed = true;
		}
		if(changed) {
			messagesChanged();
		}
		
		string name = "Mailbox.HelpFriendMessageRead";
		if(inboxMessage.type == MessageType.System) {
			name = "Mailbox.SystemMessageRead";
		}
					
		AnalyticsManager.GlobalEvent(name);
	}
	public bool hasNewMessages {
		get {
	        for(int i = 0; i < allmessages.Count; i++) {
	            if(allmessages[i].unread && !allmessages[i].deleted) {
					return true;
				}
			}
			return false;
		}
	}
	
	public int unreadMessageCount {
		get {
	    	int count = 0;
	        for(int i = 0; i < allmessages.Count; i++) {
	            if(allmessages[i].unread && !allmessages[i].deleted) {
					count++;
				}
			}
			return count;
		}
	}
	
	/// <summary>
	/// Frame countdown that throttles the future-message check in Update.
	/// </summary>
	int count = 50;
	
	public void Update() {
		if(!initialized) return;
		
		// Starting from 50, the count first drops below zero on the 51st call, so the check runs
		// once every 51 Update calls.
		count--; // count to 0 (50 frames at 60fps)
		if(count < 0 ) {	
			// don't count this expensive calculation every tick
			count = 50;
	        DateTime now = DayCounter.instance.GetCurrentTime();
			// While no future messages are pending, nextMessageTime is DateTime.MaxValue, so this
			// test fails and the scan is skipped.
			if(now >= nextMessageTime) { // only recalculate when we know we have a change
				bool didOne = false;
				// Recomputed from scratch as the earliest time among the messages that stay in the
				// future.
				nextMessageTime = DateTime.MaxValue;
				for(int i = 0; i < futuremessages.Count; i++) {
					DateTime parsedtime = futuremessages[i].parsedtime;
					if(parsedtime <= now) {
						allmessages.Add(futuremessages[i]);
						didOne = true;
					} else {
						if(parsedtime < nextMessageTime) {
							nextMessageTime = parsedtime;
						}
					}
	
				}
				// Removal happens after the loop, using the same now, so exactly the promoted
				// entries are removed; removing inside the indexed loop would skip elements.
				futuremessages.RemoveAll(m => (m.parsedtime <= now));
				if(didOne) messagesChanged();
			}
		}
	}
	
	/// <summary>
	/// Non-system messages are friend game messages: their game id is remembered, and they leave
	/// both allmessages and gamemessages so Save does not write them back. System messages are
	/// flagged deleted and their nonzero id is recorded. Any change fires the event and saves at
	/// once.
	/// </summary>
	public void DeleteMessage(int index) {
		bool changed = false;
		InboxMessage inboxMessage = allmessages[index];
		if(inboxMessage.type != MessageType.System) {
			if(!deletedfriendmessages.Contains(inboxMessage.srcGameMessage.gameId)) {
				deletedfriendmessages.Add(inboxMessage.srcGameMessage.gameId);
			}
			allmessages.RemoveAt(index);
			gamemessages.Remove(inboxMessage.srcGameMessage);
			changed = true;
		} else {
			int messageId = allmessages[index].id;
			if(!allmessages[index].deleted) {
				allmessages[index].deleted = true;
				allmessages.RemoveAt(index);
				changed = true;
			}
			if(messageId != 0 && !deletedmessages.Contains(messageId)) {
				deletedmessages.Add(messageId);
				changed = true;
			}
		}

		if(changed) {
			messagesChanged();
			SaveDataInterface.Save();
		}
	}
	
	/// <summary>
	/// Seeds every key that Load casts, with matching types (int, string, Hashtable), so a first
	/// Load finds valid values.
	/// </summary>
	public override void AddDefaults() {
		AddDictionaryValue("numsavegames", 0);
		AddDictionaryValue("readmessages", string.Empty);
		AddDictionaryValue("deletedmessages", string.Empty);
		AddDictionaryValue("deletedfriendmessages", string.Empty);
		AddDictionaryValue("gamemessages", new Hashtable());
	}
	
	/// <summary>
	/// "3:7:12" gives [3, 7, 12], "3::7" gives [3, 7] and an empty string gives an empty list,
	/// because empty entries are removed; int.Parse throws on non-numeric text.
	/// </summary>
	public static List< int > StringToIntList(string text) {
		string[] elements = text.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
		List<int> list = new List<int>();
		foreach(string element in elements) {
			list.Add(int.Parse(element));
		}
		return list;
	}
	
	/// <summary>
	/// Inverse of StringToIntList: [3, 7, 12] gives "3:7:12" and an empty list gives "".
	/// </summary>
	public static string IntListToString(List< int > list) {
		string text = string.Empty; 
		if(list.Count > 0) {
			for(int i = 0; i < list.Count - 1; i++) {
				text += list[i] + ":";
			}
			text += list[list.Count - 1].ToString();
		}
		return text;
	}
	
	/// <summary>
	/// Elements must not contain ':', since each is split apart again on reload.
	/// </summary>
	public static List< string > StringToStringList(string text) {
		string[] elements = text.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
		List<string> list = new List<string>();
		foreach(string element in elements) {
			list.Add(element);
		}
		return list;
	}
	
	public static string StringListToString(List< string > list) {
		string text = string.Empty; 
		if(list.Count > 0) {
			for(int i = 0; i < list.Count - 1; i++) {
				text += list[i] + ":";
			}
			text += list[list.Count - 1].ToString();
		}
		return text;
	}
	
	/// <summary>
	/// The request expires 30 minutes after creation in local time. The GameMessage goes to
	/// gamemessages for Save, and its inbox view, tagged with the given id, goes to allmessages.
	/// </summary>
	public void AddHelpFriendMessage(string fromPlayer, string fromId, string gameId, int msg_id) {
		GameMessage gamemessage = new GameMessage();
		gamemessage.fromPlayer = fromPlayer;
		gamemessage.fromPlayerId = fromId;
		gamemessage.type = MessageType.HelpFriendRequest;
		gamemessage.gameId = gameId;
		gamemessage.created = System.DateTime.Now;
		gamemessage.expires = System.DateTime.Now + new System.TimeSpan(0, 30, 0); // time to respond to request.
		gamemessage.unread = true;
		gamemessage.refreshed = true;
		gamemessages.Add(gamemessage);
		InboxMessage inboxMessage = gamemessage.ToInboxMessage();
		inboxMessage.id = msg_id;
		allmessages.Add(inboxMessage);
		if(this.messagesChanged != null) {
			messagesChanged();
		}
	}
	
	/// <summary>
	/// Same as AddHelpFriendMessage but with the reward type, storing objectId in gameId.
	/// </summary>
	public void AddFriendHelpedMessage(string fromPlayer, string fromId, string objectId, int msg_id) {
		GameMessage gamemessage = new GameMessage();
		gamemessage.fromPlayer = fromPlayer;
		gamemessage.fromPlayerId = fromId;
		gamemessage.type = MessageType.HelpFriendReward;
		gamemessage.gameId = objectId;
		gamemessage.created = System.DateTime.Now;
		gamemessage.expires = System.DateTime.Now + new System.TimeSpan(0, 30, 0);
		gamemessage.unread = true;
		gamemessage.refreshed = true;
		gamemessages.Add(gamemessage);
		InboxMessage inboxMessage = gamemessage.ToInboxMessage();
		inboxMessage.id = msg_id;
		allmessages.Add(inboxMessage);
		if(this.messagesChanged != null) {
			messagesChanged();
		}
	}
	
	public void NotifyChanged() {
		if(this.messagesChanged != null) {
			messagesChanged();
		}
	}
	
	/// <summary>
	/// Game messages are read from keys "0", "1", … and the scan stops at the first missing index,
	/// so Save's consecutive numbering matters. Every parsed message stays in gamemessages, but
	/// only unexpired ones enter allmessages.
	/// </summary>
	public override void Load() {
		numgameshares = (int)GetDictionaryValue("numsavegames");
		
		string readtext = (string)GetDictionaryValue("readmessages");
		readmessages = StringToIntList(readtext);

		string deletedtext = (string)GetDictionaryValue("deletedmessages");
		deletedmessages = StringToIntList(deletedtext);
		
		string deleteFriendText = (string)GetDictionaryValue("deletedfriendmessages");
		deletedfriendmessages = StringToStringList(deleteFriendText);
	
		int ind = 0;
		gamemessages = new List<GameMessage>();
		Hashtable messagehash = (Hashtable)GetDictionaryValue("gamemessages");
		while(messagehash.ContainsKey(ind.ToString())) {
			string entry = (string)messagehash[ind.ToString()];
			GameMessage entryCell = GameMessage.Parse(entry);
			gamemessages.Add(entryCell);
			ind++;
			
	        if(entryCell.expires >= System.DateTime.Now) {
				allmessages.Add(entryCell.ToInboxMessage());
			}
		}

		// remove any message id's we haven't found
		for(int i = 0; i < deletedmessages.Count; i++) {
			// Each saved deleted id flags its matching messages; an id that matches nothing is
			// dropped (i-- revisits the element that shifted into its slot), so ids of vanished
			// messages are not saved again.
			bool found = false;
			for(int j = 0; j < allmessages.Count; j++) {
				if(allmessages[j].id == deletedmessages[i]) {
					allmessages[j].deleted = true;
					found = true;
				}
			}
			if(!found) {
				deletedmessages.RemoveAt(i);
				i--;
			}
		}
		allmessages.RemoveAll(m => (m.deleted));
		
		// remove any saved messages id's we haven't found
		for(int i = 0; i < readmessages.Count; i++) {
			// This runs after deleted messages are removed, so read ids belonging to deleted
			// messages are pruned as well.
			bool found = false;
			for(int j = 0; j < allmessages.Count; j++) {
				if(allmessages[j].id == readmessages[i]) {
					allmessages[j].unread = false;
					found = true;
				}
			}
			if(!found) {
				readmessages.RemoveAt(i);
				i--;
			}
		}
	}
	
	/// <summary>
	/// Writes game messages under keys "0" to "n-1", the sequence that Load scans.
	/// </summary>
	public override void Save() {
		SetDictionaryValue("numsavegames", numgameshares);
		SetDictionaryValue("readmessages", IntListToString(readmessages));
		SetDictionaryValue("deletedmessages", IntListToString(deletedmessages));
		SetDictionaryValue("deletedfriendmessages", StringListToString(deletedfriendmessages));
		Hashtable ht = new Hashtable();
		for(int i = 0; i < gamemessages.Count; i++) {
			ht[i.ToString()] = gamemessages[i].ToString();
		}
		SetDictionaryValue("gamemessages", ht);
	}

	/// <summary>
	/// Builds the JSON by string concatenation. A badge of "+1" or "-1" is quoted as a string,
	/// while "3" stays a bare number. The alert and targets are inserted unescaped, so they must
	/// not contain quotes or backslashes.
	/// </summary>
	private IEnumerator SendPushNotify(string targets, string alert, string badge) {
		string url = "https://go.urbanairship.com/api/push/";
		Hashtable headers = new Hashtable();
		string key = MasterObject.build.urbanAirShipAppKey + ":" + MasterObject.build.urbanAirShipAppSecret;
		// HTTP Basic authorization: the base64 of the ASCII "key:secret" pair from the build
		// settings.
		string auth = System.Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(key));
		headers["Authorization"] = "Basic " + auth;
		headers["Content-Type"] = "application/json";
		
		if(badge.StartsWith("+") || badge.StartsWith("-")) {
			badge =  "\"" + badge + "\"";
		}

		string message = "\"aps\": { \"badge\": " + badge + ", \"alert\": \"" + alert + "\"}";
		string json = "{" + message + ", " + targets + " }";
		byte[] postdata = System.Text.Encoding.UTF8.GetBytes(json);



		WWW load = new WWW(url, postdata, headers);
		// Polls once per frame and stops at the first reported error; the success log is reached
		// only after the request finishes without one.
		while(!load.isDone) {
			if(load.error != null) {
				GeneratedPlugin.DebugLogError("WWW error: " + load.error);
				yield break;
			}
			yield return 0;
		}
		
		GeneratedPlugin.DebugLog("message successfully sent: " + json);
	}

	public void PushNotifyDevice(string token, string alert, string badge) {
		string targets = "\"device_tokens\": [ \"" + token + "\" ]"; 
		StartCoroutine(SendPushNotify(targets, alert, badge));
	}

	public void PushNotifyPlayer(string id, string alert, string badge) {
		string targets = "\"aliases\": [ \"" + id + "\" ]"; 
		StartCoroutine(SendPushNotify(targets, alert, badge));
	}

	/// <summary>
	/// Requires LoginFacebookFriends.facebookEntries to be filled, because a null dictionary throws
	/// here. With no friends the alias list is empty.
	/// </summary>
	public void PushNotifyAllFriends(string alert, string badge) {
		string targets = string.Empty;
		bool first = true;
		foreach(string friendId in LoginFacebookFriends.facebookEntries.Keys) {
			if(!first) {
				targets += ", ";
			}
			first = false;
			targets += "\"" + friendId + "\"";
		}
		targets = "\"aliases\": [ " + targets + " ]";
		StartCoroutine(SendPushNotify(targets, alert, badge));
	}


	void ReceiveNotification(Hashtable data) {
		GeneratedPlugin.DebugLog("Got push notification!");
		if(data != null) {
		}
		AnalyticsManager.GlobalEvent("PushNotifications");
	}
	
	public int numgameshares;
	public List<int>			readmessages;
	public List<int>			deletedmessages;
	public List<string>			deletedfriendmessages;
	public List< GameMessage >	gamemessages;
	public List< InboxMessage > allmessages;
	public IList< InboxMessage > jsonmessages;
	
	/// <summary>
	/// Earliest time among futuremessages, or DateTime.MaxValue when there are none.
	/// </summary>
	internal DateTime nextMessageTime;
	internal List<InboxMessage> futuremessages;
}
