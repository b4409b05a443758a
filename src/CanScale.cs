using System.Collections;
using UnityEngine;

public class CanScale : MonoBehaviour
{
    public IEnumerator Resize(float size, float duration)
    {
        float elapsed = 0f;
        // The drop is measured from the starting height, so the object ends 0.5 lower at any frame
        // rate.
        float rawY = transform.position.y;

        while (elapsed <= duration)
        {
            // With size 2 the scale grows from 1 toward 3 over the duration.
            transform.localScale = new Vector3(1f + elapsed / duration * size, 1f + elapsed / duration * size, 1f);
            transform.position = new Vector3(transform.position.x, rawY - (.5f * (elapsed / duration)), transform.position.z);

            elapsed += Time.deltaTime;
            yield return null;
        }
    }
}
