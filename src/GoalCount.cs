/*
 * When the ball hits this goal, plays the sound, shakes the camera, spawns a particle at the ball
 * and credits Player. It then pauses through CameraShake.Stop, which re-enters the ball with
 * Player's direction.
 */
using UnityEngine;

public class GoalCount : MonoBehaviour
{
	public MatchScore Score;
	[Range(0, 1)] 
	public int Player;

	public ParticleBehaviour Particle;

	private void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.TryGetComponent<BallMovement>(out BallMovement ball))
		{
			GetComponent<AudioSource>().Play();
			StartCoroutine(Camera.main.GetComponent<CameraShake>().Shake(.1f, .5f));
			Instantiate(Particle, ball.transform.position, ball.transform.rotation);
			Score.AddScore(Player);

			Camera.main.GetComponent<CameraShake>().Stop(.5f,ball,Player);
		}
	}
}
