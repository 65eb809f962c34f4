/*
 * Drives the game's scenes as a player would, one xUnit fact per behaviour: load a scene, advance
 * simulated time, hold keys or click named buttons, then check named objects' activity,
 * transforms, text and the console log. Load calls Scenes.Add, clears Host.Quitted and routes
 * Console output into m_log before loading, so each load starts from the same host state. Helpers
 * such as Hold, Talk and WalkToPassengers string these steps into longer player actions. Since the
 * host and the game keep static state, parallel runs are turned off for the whole assembly.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The host and the game keep static state, as Unity does: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each thing the game does, each through the example's scenes as a player drives them,
/// and the rules that these rest on.
/// </summary>
public class GameTests {
	/// <summary>
	/// xUnit builds a new GameTests for each fact, so each fact's log starts empty; a fact that
	/// loads several times keeps appending here, so its Contains checks also see earlier loads'
	/// output.
	/// </summary>
	private StringWriter m_log = new StringWriter();

	/// <summary>
	/// Console.SetOut must come before Host.Load so whatever the scene writes while loading lands
	/// in m_log; Quitted is cleared first so a Quit check sees only the later click.
	/// </summary>
	private void Load(string scene){
		Scenes.Add();
		Host.Quitted = false;
		Console.SetOut(m_log);
		Host.Load(scene);
	}

	/// <summary>
	/// The key stays down through the whole run and is released after it, so the next host call
	/// starts with no key held.
	/// </summary>
	private void Hold(KeyCode key, float seconds){
		Host.Hold(key);
		Host.Run(seconds);
		Host.Release(key);
	}

	/// <summary>
	/// Waits out the intro and walks to z 10, where the talk buttons are in the camera's view.
	/// </summary>
	private void WalkToPassengers(){
		Load("Scene");
		// 14 seconds passes the intro, which the intro fact shows ends between 13.9 and 14.1
		// seconds; the 3 seconds after walking let the camera settle before buttons are checked.
		Host.Run(14);
		Hold(KeyCode.W, 2);
		Host.Run(3);
	}

	/// <summary>
	/// The 1.1-second wait is past the line's delay, which the talk fact shows ends between 0.9 and
	/// 1.1 seconds, so the dialog is closed before the next Talk.
	/// </summary>
	private void Talk(int person, int choice){
		Assert.True(Host.Click("Talk" + person));
		Assert.True(Host.Click("Choice" + choice));
		Host.Run(1.1f);
	}

	private static bool Active(string name){
		return Host.Get(name).activeInHierarchy;
	}

	private static string Shown(string name){
		return Host.Get(name).GetComponent<Text>().text;
	}

	private static Transform At(string name){
		return Host.Get(name).transform;
	}

	[Fact]
	public void MenuPlayLoadsSceneAndQuitEnds(){
		Load("StartScene");
		Assert.True(Host.Click("Play"));
		Assert.NotNull(Host.Get("Player"));
		// Play left the start scene, so it is loaded again before testing Quit.
		Load("StartScene");
		Assert.True(Host.Click("Quit"));
		Assert.True(Host.Quitted);
	}

	[Fact]
	public void IntroHoldsTheCameraFor14Seconds(){
		Load("Scene");
		// 13.9 seconds is just short of the intro's end, so the camera is still at its starting
		// point; 0.2 more crosses it.
		Host.Run(13.9f);
		Assert.Equal("(0.00, 5.00, -10.00)", At("Main Camera").position.ToString());
		Assert.True(Active("Intro"));
		Host.Run(0.2f);
		Assert.False(Active("Intro"));
		Host.Run(1);
		Assert.True(At("Main Camera").position.z > -9);
	}

	[Fact]
	public void CountdownBorrowsMinutesAndExplodesOnceBelowZero(){
		Load("Scene");
		Host.Frame();
		Assert.Equal("01:29.98", Shown("Timer"));
		// Time traced: one frame, then 30.5 seconds shows 00:59; at about 89.5 seconds no
		// explosion exists yet, and one second later there is exactly one.
		Host.Run(30.5f);
		Assert.StartsWith("00:59.", Shown("Timer"));
		Host.Run(59);
		Assert.Null(Host.Get("Explosion(Clone)"));
		Host.Run(1);
		Assert.Single(UnityEngine.Object.FindObjectsOfType<ExplosionController>());
	}

	[Fact]
	public void EscapeLoadsStartScene(){
		Load("Scene");
		// A short press is enough; afterwards the start scene's Play button must exist.
		Hold(KeyCode.Escape, 0.02f);
		Assert.NotNull(Host.Get("Play"));
	}

	[Fact]
	public void WalkingStaysWithin0And60(){
		Load("Scene");
		Animator animator = Host.Get("Player").GetComponent<Animator>();
		Host.Hold(KeyCode.W);
		Host.Run(3);
		Assert.True(animator.GetBool("Moving"));
		Host.Release(KeyCode.W);
		Host.Frame();
		Assert.False(animator.GetBool("Moving"));
		// 3 seconds of W reached z 15, about 5 units a second, so 20 more seconds would pass 60;
		// the exact 60 checks the clamp.
		Assert.Equal(15, At("Player").position.z, 1);
		Hold(KeyCode.W, 20);
		Assert.Equal(60, At("Player").position.z);
		Hold(KeyCode.S, 1);
		// Going back turns the player to face 180 degrees, and one second from 60 ends at 55.1.
		Assert.Equal(180, At("Player").eulerAngles.y, 1);
		Assert.Equal(55.1, At("Player").position.z, 1);
		Hold(KeyCode.S, 20);
		Assert.Equal(0, At("Player").position.z);
	}

	[Fact]
	public void QShowsTheGunAndEShowsTheBomb(){
		Load("Scene");
		Hold(KeyCode.Q, 0.04f);
		Assert.True(Active("Gun"));
		Assert.False(Active("Bomb"));
		Hold(KeyCode.E, 0.04f);
		Assert.True(Active("Bomb"));
	}

	[Fact]
	public void EnteringCarriagesLogsTheSuspectsVan(){
		Load("Scene");
		// 5 seconds of walking reaches only the first van's log line; 4 more reach the second.
		Hold(KeyCode.W, 5);
		Assert.Contains("In first van :DD", m_log.ToString());
		Assert.DoesNotContain("In second van", m_log.ToString());
		Hold(KeyCode.W, 4);
		Assert.Contains("In second van :DD", m_log.ToString());
	}

	[Fact]
	public void CameraFollowsThePlayerAndShowsNearGameUI(){
		WalkToPassengers();
		Assert.True(Vector3.Distance(At("Main Camera").position, new Vector3(3, 2, 10)) < 0.3f);
		Assert.True(Active("Talk0") && Active("Talk4"));
		Hold(KeyCode.W, 1);
		Host.Run(5);
		// After walking on to about z 15, the camera follows, and the talk buttons near z 10 are
		// hidden.
		Assert.True(Vector3.Distance(At("Main Camera").position, new Vector3(3, 2, 15)) < 0.3f);
		Assert.False(Active("Talk0") || Active("Talk4"));
		// At 60 the player is in no area, and the camera keeps the last one's blend.
		Hold(KeyCode.W, 10);
		Host.Run(5);
		Assert.True(Vector3.Distance(At("Main Camera").position, new Vector3(3, 4, 60)) < 0.3f);
	}

	[Fact]
	public void DoorOpensWithin3UnitsOnEitherSideAndClosesBehind(){
		Load("Scene");
		Hold(KeyCode.W, 0.3f);
		Host.Run(3);
		// Forward along +z is the closed door, along -x the open one; a short walk is out of
		// reach, a little more brings it within 3 units, walking past closes it behind, and
		// stepping back opens it again.
		Assert.True(At("Door").forward.z > 0.99f);
		Hold(KeyCode.W, 0.2f);
		Host.Run(3);
		Assert.True(At("Door").forward.x < -0.99f);
		Hold(KeyCode.W, 1.2f);
		Host.Run(3);
		Assert.True(At("Door").forward.z > 0.99f);
		Hold(KeyCode.S, 0.3f);
		Host.Run(3);
		Assert.True(At("Door").forward.x < -0.99f);
	}

	[Fact]
	public void TalkButtonStartsDialogAndLinesGoOnAfterTheirWait(){
		WalkToPassengers();
		Assert.True(Host.Click("Talk1"));
		Assert.Equal("Grandma", Shown("DialogName"));
		Assert.Equal("Hm?", Shown("Dialog"));
		Assert.True(Host.Click("Choice0"));
		Assert.Equal("Nothing at all.", Shown("Dialog"));
		Assert.False(Active("Choice0"));
		Host.Run(0.9f);
		Assert.True(Active("Dialog"));
		Host.Run(0.2f);
		Assert.False(Active("Dialog"));
		// The finished talk raises the progression from 0 to 1.
		Assert.Equal(1, GameController.DialogProgression);
	}

	[Fact]
	public void DialogRulesMissionsRepeatsBusyAndTheBomb(){
		WalkToPassengers();
		Assert.True(Host.Click("Talk0"));
		// A third choice is offered only once missions allow it; Talk0 is then replaced by Talk1
		// while the first dialog is still open.
		Assert.False(Active("Choice2"));
		Assert.True(Host.Click("Talk1"));
		Assert.Equal("Conductor", Shown("DialogName"));
		Assert.True(Host.Click("Choice0"));
		Host.Run(1.1f);
		Talk(0, 0);
		Assert.Equal(1, GameController.DialogProgression);
		Talk(1, 0);
		Assert.True(Host.Click("Talk0"));
		Assert.Equal("Where is the bomb?", Shown("Choice2"));
		Assert.True(Host.Click("Choice1"));
		Host.Run(1.1f);
		Assert.NotNull(Host.Get("Explosion(Clone)"));
	}

	[Fact]
	public void ProgressionShowsTheBombAtFiveAndWinsAtSix(){
		WalkToPassengers();
		// The first four talks leave the bomb hidden; the fifth raises progression to 5 and opens
		// the lid to 110 degrees.
		for(int i = 0; i < 4; i++){
			Talk(i, 0);
		}
		Assert.False(Active("TalkBomb"));
		Talk(4, 0);
		Assert.True(Active("TalkBomb"));
		Assert.Equal(110, At("BombLid").eulerAngles.z, 1);
		Assert.Equal(5, GameController.DialogProgression);
		Assert.True(Host.Click("TalkBomb"));
		Assert.Equal("Boss", Shown("DialogName"));
		Assert.True(Host.Click("Choice0"));
		Host.Run(1.1f);
		Assert.NotNull(Host.Get("EndMenu"));
	}

	[Fact]
	public void ExplosionGrowsWithItsLightsThenReplaysAndShrinksAway(){
		Load("Scene");
		// 91.1 seconds is just past the countdown, so the blast is mid-growth, scale between 0.5
		// and 1.
		Host.Run(91.1f);
		Transform blast = At("Explosion(Clone)");
		Assert.True(blast.localScale.x > 0.5f && blast.localScale.x < 1);
		// The light's range stays at 50 times the blast's scale.
		Assert.Equal(50 * blast.localScale.x, At("BlastLight").GetComponent<Light>().range, 3);
		Assert.DoesNotContain("Replay start", m_log.ToString());
		Host.Run(2);
		Assert.Contains("Replay start", m_log.ToString());
		Assert.True(blast.localScale.x < 1);
		Host.Run(5);
		Assert.Null(Host.Get("Explosion(Clone)"));
	}

	[Fact]
	public void RewindPlaysThePathBackFasterAndReloads(){
		Load("Scene");
		Hold(KeyCode.W, 4);
		Host.Run(89);
		Transform player = At("Player");
		Assert.False(Active("Timer"));
		Assert.True(Host.Get("RewindSound").GetComponent<AudioSource>().isPlaying);
		Assert.False(Host.Get("GameController").GetComponent<AudioSource>().isPlaying);
		// During the rewind the timer and music stop, the rewind sound plays and the blur strength
		// is 5.
		Assert.Equal(5, Host.Get("Main Camera").GetComponent<ImageEffects>().m_blurStrength);
		float lowest = player.position.z;
		int frames = 0;
		// Stepping frame by frame until the timer returns, with 5000 frames as the upper bound,
		// records the lowest z reached.
		for(; !Active("Timer") && frames < 5000; frames++){
			Host.Frame();
			lowest = Math.Min(lowest, player.position.z);
		}
		Assert.True(lowest < 5);
		// Replaying the roughly 93 seconds of play must take under 20 seconds of frame time, so
		// the rewind runs faster.
		Assert.True(frames * Time.deltaTime < 20);
		Assert.True(Active("Intro"));
	}

	[Fact]
	public void StagedDialogAnswersAndOnlyGoodbyeCloses(){
		Load("DialogScene");
		// Half a second in, the response is still being written out; after 2 more seconds it is
		// complete and the options appear.
		Host.Run(0.5f);
		Assert.Equal("Mikko", Shown("NpcName"));
		Assert.StartsWith("Evening.", Shown("NpcResponse"));
		Assert.False(Active("Option0"));
		Host.Run(2);
		Assert.Equal("Evening. This train runs late tonight.", Shown("NpcResponse"));
		Assert.True(Host.Click("Option0"));
		Host.Run(2);
		Assert.Equal("I am Mikko. I drive this train.", Shown("NpcResponse"));
		Assert.Equal("Where are we going?", Shown("Option0Text"));
		Assert.True(Host.Click("Option0"));
		Host.Run(2);
		Assert.Equal("To the end of the line.", Shown("NpcResponse"));
		// The last answer hides Option0, leaving only Option1, which closes the window.
		Assert.False(Active("Option0"));
		Assert.True(Host.Click("Option1"));
		Assert.False(Active("DialogWindow"));
	}

	[Fact]
	public void EndScreenShowsWhenItsTimerRunsOut(){
		Load("EbinVictory");
		// The end text needs between 1.9 and 2.1 seconds.
		Host.Run(1.9f);
		Assert.False(Active("Canvas"));
		Host.Run(0.2f);
		Assert.True(Active("EndText"));
	}

	[Fact]
	public void TextureScrollsOneUnitASecond(){
		Load("Scene");
		Host.Run(1);
		// After one second the track's texture offset is 1.
		Assert.Equal(1, Host.Get("Track").GetComponent<Renderer>().material.mainTextureOffset.x, 3);
	}

	[Fact]
	public void BillboardsFaceTheOnlyCameraAndSayWhenThereIsNoneOrSeveral(){
		Load("Scene");
		Host.Frame();
		Vector3 toCamera = new Vector3(0, 5, -10) - At("Poster").position;
		// The poster's forward must point at the camera's start (0, 5, -10), to within 0.01 after
		// normalising.
		Assert.True(Vector3.Distance(At("Poster").forward, toCamera / Vector3.Distance(toCamera, Vector3.zero)) < 0.01f);
		Load("Scene");
		Host.Get("Main Camera").SetActive(false);
		Host.Frame();
		Assert.Contains("There is no cameras in scene", m_log.ToString());
		Load("Scene");
		// A second camera must make the billboard log the several-cameras message.
		new GameObject("Second Camera").AddComponent<Camera>();
		Host.Frame();
		Assert.Contains("More than one camera in scene", m_log.ToString());
	}
}
