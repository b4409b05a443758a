/*
 * Drives the ball through the required RelativeZeroMovement, which circles the origin by angle and
 * travels along z at LinealSpeed. A ship hit reverses and clamps that speed and sets a new spin
 * from the ship's offset. Each entry coroutine freezes movement, fades the sprite in while raising
 * it, waits, then resumes in a direction chosen by player. Start also fades the screen overlay.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(RelativeZeroMovement))]
public class BallMovement : MonoBehaviour
{
	public RelativeZeroMovement Movement { get; private set; }

	public float Acceleration;
	public ParticleBehaviour Particle;
	public FadeOut Fade;

	private Animator _animator;

	private void Awake()
	{
		Movement = GetComponent<RelativeZeroMovement>();
		Movement.AngularSpeed = Random.Range(-65f, 65f);
		_animator = GetComponent<Animator>();
	}

	private void Start()
	{
		// Random.value rounds to 0 or 1, so the first serve's direction is a coin toss.
		StartCoroutine(Start(.75f,Mathf.RoundToInt(Random.value)));
	}

	private void Update()
	{
		if(Movement.enabled)
		{
			// Animation rate tracks forward speed, reaching 1 at the 70 cap.
			_animator.speed = Mathf.Abs(Movement.LinealSpeed / 70f);
			_animator.SetFloat("ballDirection",-Mathf.Sign(Movement.LinealSpeed));
		}
		else
		{
			_animator.speed = 0f;
		}
	}

	private void OnCollisionEnter(Collision collision)
	{
		// En caso de que colisione con una nave, debe de calcular 
		// el nuevo rebote
		if (collision.transform.name.Contains("Ship"))
		{
			// Each term scales one axis of the ship's offset by 4.575: at Angle 90 with the ship
			// 4.575 to the right, sin is 1 and cos is 0, giving AngularSpeed 250.
			float sin = Mathf.Sin(Movement.Angle * Mathf.Deg2Rad) * ((-(transform.position.x) + collision.transform.position.x) / 4.575f);
			float cos = Mathf.Cos(Movement.Angle * Mathf.Deg2Rad) * ((-(transform.position.y) + collision.transform.position.y) / 4.575f);

			Movement.AngularSpeed = 250 * sin - 250 * cos;

			// Magnitude grows by Acceleration within 10..70 and the sign flips: 65 with
			// Acceleration 10 gives 75, clamped to 70, so -70.
			float speedLim = Mathf.Min(70, Mathf.Max(10, Mathf.Abs(Movement.LinealSpeed) + Acceleration));
			Movement.LinealSpeed = speedLim * -Mathf.Sign(Movement.LinealSpeed);

			Instantiate(Particle, transform.position, transform.rotation);

			StartCoroutine(Camera.main.GetComponent<CameraShake>().Shake(.2f, .25f));
		}
	}

	public IEnumerator Start(float duration,int player)
	{
		StartCoroutine(Fade.Fade(duration));

		Movement.MovementReset();
		// Disabled so RelativeZeroMovement stops rewriting the position during the rise; once
		// re-enabled, it recomputes x and y itself.
		Movement.enabled = false;
		_animator.speed = 0f;
		SpriteRenderer sprite = transform.GetComponent<SpriteRenderer>();
		sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b,0f);
		transform.position = new Vector3(transform.position.x, -9f, transform.position.z);

		float elapsed = 0f;

		while (elapsed < duration)
		{
			elapsed += Time.deltaTime;
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, elapsed / duration);
			transform.position = new Vector3(transform.position.x, 
				-9f + 3f * elapsed / duration, 
				transform.position.z);
			yield return null;
		}

		elapsed = 0;

		while (elapsed < duration)
		{
			elapsed += Time.deltaTime;
			yield return null;
		}

		Movement.enabled = true;
		// Player 0 keeps the reset speed's sign, and player 1 reverses it.
		Movement.LinealSpeed *= (-2 * player) + 1;
		Movement.AngularSpeed = Random.Range(-65f, 65f);
	}

	public IEnumerator MovementReset(float duration, int player)
	{
		Movement.MovementReset();
		Movement.enabled = false;
		_animator.speed = 0f;
		SpriteRenderer sprite = transform.GetComponent<SpriteRenderer>();
		sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b,0f);
		transform.position = new Vector3(transform.position.x, -9f, transform.position.z);

		float elapsed = 0f;

		while (elapsed < duration)
		{
			elapsed += Time.deltaTime;
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, elapsed / duration);
			transform.position = new Vector3(transform.position.x, 
				-9f + 3f * elapsed / duration, 
				transform.position.z);
			yield return null;
		}

		elapsed = 0;

		while (elapsed < duration)
		{
			elapsed += Time.deltaTime;
			yield return null;
		}

		Movement.enabled = true;
		Movement.LinealSpeed *= (-2 * player) + 1;
		Movement.AngularSpeed = Random.Range(-65f, 65f);
	}

	public void MovementReset()
	{
		Movement.MovementReset();
	}
}
