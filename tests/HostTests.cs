using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class HostTests
{
	[Fact]
	public void RunsFramesUntilQuit()
	{
		Host host = new Host(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
		host.Run(new StringReader("wait 1\nquit\nwait 5\n"));
		Assert.Equal(30, Time.frameCount);
		Assert.True(Runtime.quitRequested);
	}
}
