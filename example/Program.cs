// The start: does the engine's part for the game and no more. It builds the two scenes, then reads typed
// lines "SECONDS [KEY ...] [AXIS=VALUE ...]", holds that input for SECONDS at 60 frames a second and
// prints one line of what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Scene 0 is the title; loading it here, outside any frame, builds it at once, so the first screen
// line can already find its objects.
Game.Start(0);
Console.WriteLine(Game.Screen());
string line;
// Ends at end of input or once a script has asked to quit; each typed line runs its frames and
// answers with one screen line.
while (!Application.QuitRequested && (line = Console.ReadLine()) != null)
	Console.WriteLine(Game.Play(line));
Console.WriteLine(Application.QuitRequested ? "The game quit." : "End of input.");

public static class Game
{
	public const float FrameSeconds = 1f / 60f;

	/// <summary>
	/// Starts the game afresh on the given scene, with time running and nothing held.
	/// </summary>
	public static void Start(int scene)
	{
		// Both builders are registered again on each start, so indexes 0 and 1 keep naming Title
		// and Match; LoadScene then calls one by its index.
		Engine.Scenes[0] = Title;
		Engine.Scenes[1] = Match;
		Time.timeScale = 1f;
		Application.QuitRequested = false;
		// HeldBefore is cleared too, so a key held before a restart cannot read as released on the
		// new scene's first frame.
		Input.Held.Clear();
		Input.HeldBefore.Clear();
		Input.Axes.Clear();
		SceneManager.LoadScene(scene);
	}

	public static string Play(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Keys and axes last only for this line's frames: a key named on one line and left off the
		// next counts as released on the next line's first frame, which is when GetKeyUp sees it.
		Input.Held.Clear();
		Input.Axes.Clear();
		foreach (string word in words.Skip(1))
		{
			string[] axis = word.Split('=');
			// A word with one '=' is an axis value such as Player1=0.5; any other word must be a
			// KeyCode name such as Space, R or Escape, or Enum.Parse throws.
			if (axis.Length == 2)
				Input.Axes[axis[0]] = float.Parse(axis[1], CultureInfo.InvariantCulture);
			else
				Input.Held.Add(Enum.Parse<KeyCode>(word));
		}
		// Seconds become whole frames: 0.5 / (1/60) gives 30, 0.02 gives 1.2 and rounds to 1, and
		// anything under 1/120 of a second runs no frame at all.
		int frames = (int)Math.Round(float.Parse(words[0], CultureInfo.InvariantCulture) / FrameSeconds);
		// A quit asked during a frame stops the rest of this line; a scene load asked during a
		// frame takes effect at that frame's end.
		for (int frame = 0; frame < frames && !Application.QuitRequested; frame++)
			Engine.Frame(FrameSeconds);
		return Screen();
	}

	public static T Get<T>(string name)
	{
		// Takes the first object in the scene with that name; a missing object throws, while a
		// missing component gives null, which Screen uses to tell an AI ship from a player's.
		return GameObject.Find(name).GetComponent<T>();
	}

	public static string Screen()
	{
		if (Engine.SceneIndex == 0)
		{
			Transform can = Get<Transform>("Can");
			return $"title: can scale {can.localScale.x:0.00} y {can.position.y:0.00}, fade {Get<Image>("Fade").color.a:0.00}, "
				+ $"rotate {Get<Animator>("Can").GetBool("_rotate")}";
		}
		RelativeZeroMovement ball = Get<RelativeZeroMovement>("Ball");
		string screen = $"match: score {Get<Text>("FirstPlayerCount").text}-{Get<Text>("SecondPlayerCount").text}, "
			+ $"winner \"{Get<Text>("WinnerMessage").text}\" {(Get<Image>("WinnerBackground").enabled ? "shown" : "hidden")}, "
			+ $"fade {Get<Image>("Fade").color.a:0.00}, ball {ball.transform.position} speed {ball.LinealSpeed:0.#}";
		for (int ship = 1; ship <= 2; ship++)
		{
			screen += $", ship{ship} {Get<RelativeZeroMovement>("Ship" + ship).Angle:0.#}° {(Get<ShipAI>("Ship" + ship) != null ? "AI" : "player")}"
				+ $" hints {Shade(Get<Image>("Left" + ship).color)}/{Shade(Get<Image>("Right" + ship).color)}/{Shade(Get<Text>("Title" + ship).color)}";
		}
		return screen + $", Escape/Restart {Shade(Get<Image>("Escape").color)}/{Shade(Get<Image>("Restart").color)}, "
			+ $"camera {Camera.main.transform.localPosition}, background {Shade(Camera.main.backgroundColor)}, time scale {Time.timeScale}";
	}

	private static string Shade(Color color)
	{
		// Alpha 0 is tested first, so the hidden white hints read clear; any other colour reads
		// white or black only on an exact field-by-field match.
		return color.a == 0f ? "clear" : color.Equals(Color.white) ? "white" : color.Equals(Color.black) ? "black" : color.ToString();
	}

	/// <summary>
	/// The new object joins the scene in its constructor, and AddComponent first adds any
	/// components the type requires; with no parent, localPosition equals position.
	/// </summary>
	private static T Add<T>(string name, Transform parent = null) where T : Component
	{
		GameObject gameObject = new GameObject(name);
		gameObject.transform.parent = parent;
		return gameObject.AddComponent<T>();
	}

	private static void Title()
	{
		Add<Camera>("Main Camera");
		MainControl control = Add<MainControl>("Title");
		control.Can = Add<CanScale>("Can");
		// The Animator goes on the can's own object, where Screen reads its _rotate flag.
		control.Animator = control.Can.gameObject.AddComponent<Animator>();
		Add<Image>("Fade", control.transform).color = new Color(0f, 0f, 0f, 0f);
	}

	/// <summary>
	/// The tube runs along z with the ring of radius 6 round it; player 1's ship guards +z, where the
	/// ball first heads when player index 0 is picked, and player 2's guards -z.
	/// </summary>
	private static void Match()
	{
		// White with alpha 0, which Shade prints as clear until a script changes the colour.
		Color hidden = new Color(1f, 1f, 1f, 0f);
		Camera camera = Add<Camera>("Main Camera");
		camera.backgroundColor = Color.black;
		// The shake script holds the Escape and Restart images and the score through its fields.
		CameraShake shake = camera.gameObject.AddComponent<CameraShake>();
		shake.Escape = Add<Image>("Escape");
		shake.Restart = Add<Image>("Restart");
		shake.Escape.color = shake.Restart.color = hidden;
		MatchScore score = shake.Score = Add<MatchScore>("Score");
		score.FirstPlayerCount = Add<Text>("FirstPlayerCount", score.transform);
		score.SecondPlayerCount = Add<Text>("SecondPlayerCount", score.transform);
		// WinnerMessage and WinnerBackground sit under Score through this Canvas object; the
		// background starts disabled, so the screen says hidden.
		Transform canvas = new GameObject("Canvas").transform;
		canvas.parent = score.transform;
		Add<Text>("WinnerMessage", canvas);
		Add<Image>("WinnerBackground", canvas).enabled = false;

		FadeOut fade = Add<FadeOut>("Fade");
		fade.gameObject.AddComponent<Image>().color = Color.black;
		// The particle is a prefab: it is only copied, never in play itself.
		ParticleBehaviour particle = Add<ParticleBehaviour>("Particle");
		// Out of the scene it gets no Awake or Update and GameObject.Find cannot see it; each copy
		// joins the scene as Particle(Clone).
		Engine.Scene.Remove(particle.gameObject);

		BallMovement ball = Add<BallMovement>("Ball");
		// The bottom of the ring, radius 6 at angle -90, halfway along the tube between the ships
		// at z 20 and -20.
		ball.transform.position = new Vector3(0f, -6f, 0f);
		ball.GetComponent<RelativeZeroMovement>().LinealSpeed = 20f;
		ball.Acceleration = 5f;
		ball.Particle = particle;
		ball.Fade = fade;
		ball.gameObject.AddComponent<SpriteRenderer>();
		ball.gameObject.AddComponent<Animator>();
		ball.gameObject.AddComponent<BoxCollider>();

		for (int player = 0; player < 2; player++)
		{
			float end = player == 0 ? 20f : -20f;
			ShipMovement ship = Add<ShipMovement>("Ship" + (player + 1));
			ship.transform.position = new Vector3(0f, -6f, end);
			// The axis that an AXIS=VALUE word sets for this ship, Player1 or Player2.
			ship.MovementInput = "Player" + (player + 1);
			// Both ships start under AI; Screen prints AI for as long as this component stays on
			// the ship.
			ShipAI ai = ship.gameObject.AddComponent<ShipAI>();
			ai.Ball = ball;
			ai.LeftButton = Add<Image>("Left" + (player + 1));
			ai.RightButton = Add<Image>("Right" + (player + 1));
			ai.Title = Add<Text>("Title" + (player + 1));
			ai.LeftButton.color = ai.RightButton.color = ai.Title.color = hidden;
			ship.gameObject.AddComponent<AudioSource>();
			// Boxes touch when every axis gap is under half their summed sizes: against the ball's
			// default one-unit box that is 1.5 along z.
			ship.gameObject.AddComponent<BoxCollider>().size = new Vector3(3f, 3f, 2f);

			GoalCount goal = Add<GoalCount>("Goal" + (player + 1));
			// The goal lies beyond its ship, at z 24 or -24.
			goal.transform.position = new Vector3(0f, 0f, end * 1.2f);
			// The goal behind a player's ship credits the other player, so a ball past ship 1
			// scores for index 1, player 2.
			goal.Player = 1 - player;
			goal.Score = score;
			goal.Particle = particle;
			goal.gameObject.AddComponent<AudioSource>();
			// A 20 by 20 face spans the whole ring of radius 6, so a ball at any angle touches it
			// once within 1.5 of the goal along z.
			goal.gameObject.AddComponent<BoxCollider>().size = new Vector3(20f, 20f, 2f);
		}
	}
}
