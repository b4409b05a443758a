/*
 * Title screen: a key press sets the animator's _rotate flag, grows and lowers the can, and fades
 * in the Fade image over one second before loading scene 1.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainControl : MonoBehaviour
{
    public Animator Animator;
    public CanScale Can;

    private void Update()
    {
        // Any key other than Escape starts the transition, once.
        if (Input.anyKey)
        {
            if (Input.GetKey(KeyCode.Escape))
            {
                Application.Quit();
                return;
            }
            // _rotate doubles as the started flag, so held keys don't restart the coroutines.
            if (Animator.GetBool("_rotate"))
                return;
            Animator.SetBool("_rotate",true);
            StartCoroutine(Can.Resize(2f, 1f));
            StartCoroutine(Fade(1f));
        }
    }

    private IEnumerator Fade(float duration)
    {
        float elapsed = 0f;
        Image fade = transform.Find("Fade").GetComponent<Image>();

        while (elapsed < duration)
        {
            // Alpha rises from 0 toward 1, and the scene loads once elapsed reaches duration.
            fade.color = new Color(fade.color.r, fade.color.g, fade.color.b, elapsed / duration);
            elapsed += Time.deltaTime;
            yield return null;
        }
        
        SceneManager.LoadScene(1);
    }
}
