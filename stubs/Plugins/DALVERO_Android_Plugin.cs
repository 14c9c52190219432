// Stand-in for the game's Android plugin hook: the native side calls customeventhandler on lifecycle events such as
// the Home button; nothing native calls it here.
using System;

public class DALVERO_Android_Plugin
{
	public static Action<string> customeventhandler;
}
