/// <summary>
/// Serialised wrapper holding the inbox messages in one array.
/// </summary>
[System.Serializable]
public class InboxMessageData
{
	public InboxMessage[] entries;
}
