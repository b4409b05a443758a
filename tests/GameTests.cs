/*
 * xUnit tests that drive the game through Game.Start, Game.Play and direct Engine.Frame calls,
 * then read components by object name. They run one at a time because the scene, input, time scale
 * and quit flag are static and shared, and each test calls Game.Start to reset them. The helpers
 * build on each other: Launch waits out the match start, Miss uses Launch to let a goal in, and
 * Win adds eight points before that Miss.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh through the start and plays it on the stand-in's frame loop.
/// </summary>
public class GameTests
{
	private static RelativeZeroMovement Ball => Game.Get<RelativeZeroMovement>("Ball");

	private static RelativeZeroMovement Ship(int player) => Game.Get<RelativeZeroMovement>("Ship" + player);

	/// <summary>
	/// Stops on the condition or after 600 frames, ten seconds at 60 a second, without failing; the
	/// assertions after it catch a timeout.
	/// </summary>
	private static void Until(Func<bool> done, float framesPerSecond = 60f)
	{
		for (int frame = 0; !done() && frame < 600; frame++)
			Engine.Frame(1f / framesPerSecond);
	}

	/// <summary>
	/// Plays the match start until the ball sets off, then gives it the speeds that the test needs.
	/// </summary>
	private static void Launch(float linealSpeed, float angularSpeed)
	{
		// One frame lets the new scene's scripts run Awake and Start; the speeds are set after the
		// ball is enabled, replacing those of its launch.
		Game.Play("0.02");
		Until(() => Ball.enabled);
		Ball.LinealSpeed = linealSpeed;
		Ball.AngularSpeed = angularSpeed;
	}

	/// <summary>
	/// Player 1 turns their ship away, so the ball gets past it into the goal where player 2 scores.
	/// </summary>
	private static void Miss()
	{
		Launch(30f, 0f);
		// Holding Player1 at 1 for 30 frames hands ship 1 to its player and turns it off the
		// ball's path; the goal then stops time.
		Game.Play("0.5 Player1=1");
		Until(() => Time.timeScale == 0f);
	}

	private static void Win()
	{
		Game.Play("0.02");
		// Eight points for index 1, player 2; the goal in Miss makes the ninth.
		for (int point = 0; point < 8; point++)
			Game.Get<MatchScore>("Score").AddScore(1);
		Miss();
		Game.Play("0.6");
	}

	[Fact]
	public void TitleKeyGrowsTheCanFadesAndLoadsTheMatchButEscapeQuits()
	{
		Game.Start(0);
		// 0.02 s is one frame, so Space is held for one frame and released on the next line's
		// first frame.
		Game.Play("0.02 Space");
		Game.Play("0.5");
		Assert.True(Game.Get<Animator>("Can").GetBool("_rotate"));
		Assert.Equal(2f, Game.Get<Transform>("Can").localScale.x, 0.05f);
		Assert.Equal(0.5f, Game.Get<Image>("Fade").color.a, 0.05f);
		// By 1.1 s after the key the match is loaded.
		Game.Play("0.6");
		Assert.Equal(1, Engine.SceneIndex);

		Game.Start(0);
		// Play stops its frames once a quit is asked, so the title stays loaded.
		Game.Play("0.5 Escape");
		Assert.True(Application.QuitRequested);
		Assert.False(Game.Get<Animator>("Can").GetBool("_rotate"));
		Assert.Equal(0, Engine.SceneIndex);
	}

	[Fact]
	public void CanEndsHalfLowerAtAnyFrameRate()
	{
		foreach (float framesPerSecond in new[] { 60f, 30f })
		{
			Game.Start(0);
			CanScale can = Game.Get<CanScale>("Can");
			// At 30 a second each frame adds 1/30 s of real time, so the 1.2 s wait takes 36
			// frames instead of 72.
			can.StartCoroutine(can.Resize(2f, 1f));
			float end = Time.realtimeSinceStartup + 1.2f;
			Until(() => Time.realtimeSinceStartup >= end, framesPerSecond);
			Assert.Equal(-0.5f, can.transform.position.y, 0.05f);
		}
	}

	[Fact]
	public void MatchStartFadesInTheBallAndLaunchesIt()
	{
		Game.Start(1);
		Game.Play("0.02");
		// After one frame the ball sits below the ring at -9 and the fade is opaque.
		Assert.Equal(-9f, Ball.transform.position.y, 0.1f);
		Assert.Equal(1f, Game.Get<Image>("Fade").color.a, 0.05f);
		Game.Play("0.75");
		Assert.Equal(-6f, Ball.transform.position.y, 0.1f);
		Assert.Equal(1f, Ball.GetComponent<SpriteRenderer>().color.a, 0.05f);
		Assert.Equal(0f, Game.Get<Image>("Fade").color.a, 0.01f);
		Assert.False(Ball.enabled);
		Game.Play("0.8");
		Assert.True(Ball.enabled);
		// Plus or minus 20, the lineal speed that Match gives the ball.
		Assert.Equal(20f, Mathf.Abs(Ball.LinealSpeed));
		Assert.InRange(Ball.AngularSpeed, -65f, 65f);
	}

	[Fact]
	public void RingKeepsBallAndShipsOnTheCircleFacingItsCentre()
	{
		Game.Start(1);
		Launch(10f, 90f);
		Game.Play("0.5");
		foreach (RelativeZeroMovement body in new[] { Ball, Ship(1), Ship(2) })
		{
			Vector3 position = body.transform.position;
			Assert.Equal(6f, new Vector2(position.x, position.y).magnitude, 0.01f);
			// The stored z is the angle less 270, so -45 gives -315, unwrapped.
			Assert.Equal(body.Angle - 270f, body.transform.rotation.eulerAngles.z);
		}
		// 90 degrees a second for 0.5 s takes the ball from -90 to -45, and 10 units a second
		// moves it 5 along z from 0.
		Assert.Equal(-45f, Ball.Angle, 0.5f);
		Assert.Equal(5f, Ball.transform.position.z, 0.2f);
		// 10 / 70 is about 0.143, with 70 the top speed that the bounce test shows.
		Assert.Equal(10f / 70f, Ball.GetComponent<Animator>().speed, 0.001f);
		Assert.Equal(-1f, Ball.GetComponent<Animator>().GetFloat("ballDirection"));
		Ball.MovementReset();
		Assert.Equal(new Vector3(0f, -6f, 0f), Ball.transform.position);
		Assert.Equal(-90f, Ball.Angle, 0.01f);
		Assert.Equal(20f, Ball.LinealSpeed);
	}

	[Fact]
	public void AiShipTurnsTheShorterWayRoundToTheBall()
	{
		Game.Start(1);
		// Ball at 170 and ship at -170, either side of 180, before the first frame reads them.
		Ball.transform.position = new Vector3(6f * Mathf.Cos(170f * Mathf.Deg2Rad), 6f * Mathf.Sin(170f * Mathf.Deg2Rad), 0f);
		// Negating y mirrors the ball's 170 degrees to -170 for the ship.
		Ship(1).transform.position = new Vector3(Ball.transform.position.x, -Ball.transform.position.y, 20f);
		Game.Play("0.02");
		// Down through 180 is 20 degrees, up through 0 is 340, so the ship turns with negative
		// speed.
		Assert.True(Ship(1).AngularSpeed < -100f);
		Game.Play("0.5");
		// -170 turned 20 degrees down ends at -190, the ball's 170 less one turn.
		Assert.Equal(-190f, Ship(1).Angle, 1f);
		Assert.InRange(Ship(1).AngularSpeed, -10f, 10f);

		// Now the ship is a whole turn below the ball, which goes on round from 170.
		Launch(0f, 10f);
		Game.Play("1");
		Assert.Equal(-180f, Ship(1).Angle, 1f);
	}

	[Fact]
	public void FirstInputHandsTheShipToItsPlayerForGood()
	{
		Game.Start(1);
		// Axis 0.5 gives angular speed 200 and removes ship 1's ShipAI, while ship 2 keeps its AI.
		Game.Play("0.1 Player1=0.5");
		Assert.Null(Game.Get<ShipAI>("Ship1"));
		Assert.Equal(200f, Ship(1).AngularSpeed);
		Assert.Equal(Color.white, Game.Get<Image>("Left1").color);
		Assert.Equal(Color.white, Game.Get<Image>("Right1").color);
		Assert.Equal(Color.white, Game.Get<Text>("Title1").color);
		Assert.NotNull(Game.Get<ShipAI>("Ship2"));
		Game.Play("0.1");
		// With the axis released the speed drops to 0 and no AI takes the ship back.
		Assert.Equal(0f, Ship(1).AngularSpeed);
	}

	[Fact]
	public void ShipBouncesTheBallBackFasterWithinTenToSeventy()
	{
		Game.Start(1);
		Launch(30f, 30f);
		Vector3 camera = Camera.main.transform.localPosition;
		Until(() => Ball.LinealSpeed < 0f);
		// 30 plus the ball's acceleration of 5, reversed.
		Assert.Equal(-35f, Ball.LinealSpeed);
		Assert.True(Ball.AngularSpeed > 0f);
		Assert.True(Game.Get<AudioSource>("Ship1").isPlaying);
		Assert.NotNull(GameObject.Find("Particle(Clone)"));
		Assert.NotEqual(camera, Camera.main.transform.localPosition);
		Game.Play("0.3");
		Assert.Null(GameObject.Find("Particle(Clone)"));
		Assert.Equal(camera, Camera.main.transform.localPosition);

		// 68 + 5 = 73 is held to 70.
		Ball.LinealSpeed = -68f;
		Until(() => Ball.LinealSpeed > 0f);
		Assert.Equal(70f, Ball.LinealSpeed);
		// 70 - 100 = -30 falls below the floor of 10, so the bounce gives -10.
		Game.Get<BallMovement>("Ball").Acceleration = -100f;
		Until(() => Ball.LinealSpeed < 0f);
		Assert.Equal(-10f, Ball.LinealSpeed);
	}

	[Fact]
	public void GoalScoresStopsTimeAndRespawnsTheBall()
	{
		Game.Start(1);
		Miss();
		// Time scale 0 makes deltaTime 0 while real time still runs, so the ball keeps the speed
		// of 30 that it had.
		Assert.Equal(30f, Ball.LinealSpeed);
		Assert.Equal("1", Game.Get<Text>("SecondPlayerCount").text);
		Assert.True(Game.Get<AudioSource>("Goal1").isPlaying);
		Assert.NotNull(GameObject.Find("Particle(Clone)"));
		Assert.Equal(Color.white, Camera.main.backgroundColor);
		Game.Play("0.45");
		// At 0.45 s time is still stopped and the camera back at the origin; by 0.55 s it runs
		// again.
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(new Vector3(0f, 0f, 0f), Camera.main.transform.localPosition);
		Game.Play("0.1");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(Color.black, Camera.main.backgroundColor);
		Assert.False(Ball.enabled);
		Game.Play("1.6");
		// 1.6 s later the ball relaunches at -20, toward z -20.
		Assert.Equal(-20f, Ball.LinealSpeed);
	}

	[Fact]
	public void NinthPointWinsAndKeepsTimeStopped()
	{
		Game.Start(1);
		Win();
		Assert.Equal("PLAYER 2 WINS", Game.Get<Text>("WinnerMessage").text);
		Assert.True(Game.Get<Image>("WinnerBackground").enabled);
		Assert.Equal(Color.black, Game.Get<Image>("Escape").color);
		Assert.Equal(Color.black, Game.Get<Image>("Restart").color);
		// A whole second after the win the time scale is still 0.
		Game.Play("1");
		Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void ReleasingRRestartsTheMatchAndEscapeQuits()
	{
		Game.Start(1);
		Win();
		// R is held for six frames and released on the next line's first frame, which restarts the
		// match.
		Game.Play("0.1 R");
		Game.Play("0.1");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("0", Game.Get<Text>("SecondPlayerCount").text);
		Assert.Equal("", Game.Get<Text>("WinnerMessage").text);
		Game.Play("0.1 Escape");
		// Escape held does nothing; its release on the next line asks to quit.
		Assert.False(Application.QuitRequested);
		Game.Play("0.1");
		Assert.True(Application.QuitRequested);
	}
}
