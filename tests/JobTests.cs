using System.IO;
using UnityEngine;
using Xunit;

// The host and the game keep static state, as Unity does: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of shared/jobs.md, each through the example's scenes as a player drives them.
/// </summary>
public class JobTests {
	private StringWriter m_log = new StringWriter();

	private void Load(string scene){
		Scenes.Add();
		Host.Quitted = false;
		System.Console.SetOut(m_log);
		Host.Load(scene);
	}

	private void Hold(KeyCode key, float seconds){
		Host.Hold(key);
		Host.Run(seconds);
		Host.Release(key);
	}

	[Fact]
	public void WalkingAlongZStopsAt60(){
		Load("Scene");
		Hold(KeyCode.W, 3);
		Assert.Equal(15, Host.Get("Player").transform.position.z, 1);
		Hold(KeyCode.W, 20);
		Assert.Equal(60, Host.Get("Player").transform.position.z);
	}
}
