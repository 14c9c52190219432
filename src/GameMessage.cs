/*
 * Message between players that round-trips through a pipe-separated string: ToString writes seven
 * fields in a fixed order and Parse reads them back in the same order, leaving refreshed out.
 * ToInboxMessage turns it into an inbox entry.
 */
using UnityEngine;
using System;
public class GameMessage
{
	public string fromPlayer;
	public string fromPlayerId;
	public MessageType type;
	public string gameId;
	public DateTime created;
	public DateTime expires;
	internal bool refreshed;
	public bool unread;

	public override string ToString ()
	{
		// No field may contain '|', or Parse splits it into the wrong pieces; dates use the
		// current culture's default format in both directions.
		return fromPlayer + "|" + fromPlayerId + "|" +
			type.ToString () + "|" + gameId + "|" +
				created.ToString () + "|" + expires.ToString () + "|" + unread;
	}

	public InboxMessage ToInboxMessage()
	{
		InboxMessage message = new InboxMessage ();
		message.author = fromPlayer;
		message.deleted = false;
		message.parsedtime = created;
		message.type = type;
		// Every type except HelpFriendReward gets the help request wording.
		string replacement = "needs your help!";
		switch (type) {
		case MessageType.HelpFriendReward:
			replacement = "helped you! Click for xp!";
			break;
		}
		message.unread = unread;
		message.srcGameMessage = this;
		// Only the first space-separated word of the sender is kept, so "Player One" becomes
		// "Player needs your help!".
		message.displayName = fromPlayer.Split (new char[] { ' ' }) [0] + " " + replacement;
		return message;
		
	}

	public static GameMessage Parse(String s)
	{
		String[] pieces = s.Split (new char[]{'|'});
		GameMessage result = new GameMessage ();
		result.fromPlayer = pieces [0];
		result.fromPlayerId = pieces [1];
		// Throws if there are fewer than seven pieces, the type name is unknown, or a date or bool
		// cannot be read.
		result.type = (MessageType)Enum.Parse (typeof(MessageType), pieces [2]);
		result.gameId = pieces [3];
		result.created = DateTime.Parse (pieces [4]);
		result.expires = DateTime.Parse (pieces [5]);
		result.unread = bool.Parse(pieces[6]);
		return result;
	}
}
