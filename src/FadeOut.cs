/*
 * Fades the attached Image's alpha from 1 to 0 over duration; the final assignment sets exactly 0,
 * which the loop exits before reaching.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FadeOut : MonoBehaviour
{
	public IEnumerator Fade(float duration)
	{
		float elapsed = 0f;
		Image fade = transform.GetComponent<Image>();

		while (elapsed < duration)
		{
			fade.color = new Color(fade.color.r, fade.color.g, fade.color.b, 1 - elapsed / duration);
			elapsed += Time.deltaTime;
			yield return null;
		}

		fade.color = new Color(fade.color.r, fade.color.g, fade.color.b, 0f);
	}
}
