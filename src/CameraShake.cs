/*
 * Shakes the camera and runs the pause after each goal. Stop freezes time and whitens the
 * background. Wait then either announces a winner and stays frozen, or restores both and replays
 * the ball's entry for the scoring player. Update lets R reload scene 1 and Escape quit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CameraShake : MonoBehaviour
{
	public MatchScore Score;

	private bool _waiting;
	private Color _originalColor;

	public Image Escape;
	public Image Restart;

	private void Awake()
	{
		_originalColor = Camera.main.backgroundColor;
	}

	public IEnumerator Shake(float duration, float magnitude)
	{
		Vector3 originalPos = transform.localPosition;
		float elapsed = 0f;

		while (elapsed < duration)
		{
			float x = Random.Range(-1f, 1f) * magnitude;
			float y = Random.Range(-1f, 1f) * magnitude;

			transform.localPosition = new Vector3(x, y, originalPos.z);

			// Unscaled, because Stop sets timeScale to 0 just after a goal starts a shake.
			elapsed += Time.unscaledDeltaTime;
			yield return null;
		}

		transform.localPosition = originalPos;
	}

	public void Stop(float seconds, BallMovement ball, int player)
	{
		// Ignores calls while a pause runs, and after a win _waiting stays true.
		if (_waiting)
			return;

		Time.timeScale = 0f;
		Camera.main.backgroundColor = Color.white;

		StartCoroutine(Wait(seconds,ball,player));
	}

	private IEnumerator Wait(float seconds, BallMovement ball, int player)
	{
		_waiting = true;

		yield return new WaitForSecondsRealtime(seconds);

		// GoalCount adds the point before calling Stop, so this check sees the ninth goal.
		if (Score.Score[player] == 9)
		{
			Transform score = Score.transform.Find("Canvas");
			score.Find("WinnerMessage").GetComponent<Text>().text = $"PLAYER {player + 1} WINS";
			score.Find("WinnerBackground").GetComponent<Image>().enabled = true;
			Escape.color = Color.black;
			Restart.color = Color.black;
		}
		else
		{
			Camera.main.backgroundColor = _originalColor;
			Time.timeScale = 1f;
			_waiting = false;

			StartCoroutine(ball.MovementReset(.75f, player));
		}
	}

	private void Update()
	{
		if (Input.GetKeyUp(KeyCode.R))
		{
			Time.timeScale = 1f;
			SceneManager.LoadScene(1);
		}
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			Application.Quit();
		}
	}
}
