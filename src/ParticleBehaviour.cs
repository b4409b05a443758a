using UnityEngine;

public class ParticleBehaviour : MonoBehaviour
{
	// Start is called before the first frame update
	void Start()
	{
		transform.localScale = new Vector3(2, 2, 1);
	}

	// Update is called once per frame
	void Update()
	{
		if (transform.localScale.x > 0.1f)
		{
			// Starting from a scale of 2 and shrinking 10 per second, the particle lasts about
			// 0.19 seconds.
			transform.localScale -= Vector3.one * 10 * Time.deltaTime;
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
