using System;

/// <summary>
/// A message in the inbox. timestamp is empty for "now" or a DateTime text; parsedtime is set from
/// it when the inbox loads.
/// </summary>
[Serializable]
public class InboxMessage : ManagedEntry
{
	public string timestamp;
	public MessageType type;
	public bool unread;
	public string author;

	[NonSerialized]
	public bool deleted;
	[NonSerialized]
	public DateTime parsedtime;
	[NonSerialized]
	public GameMessage srcGameMessage;
}
