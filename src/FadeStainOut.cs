using UnityEngine;
using System.Collections;

public class FadeStainOut : MonoBehaviour
{
    [SerializeField]
    private float fadeTime = 0f;

	void Start ()
    {
	}

    /// <summary>
    /// Fades the texture alpha over fadeTime and then destroys the object. color.a is fed back into
    /// Lerp, so the fade speeds up instead of being linear.
    /// </summary>
    IEnumerator FadeThenKill()
    {
        Color color = gameObject.GetComponent<UITexture>().color;
        float elapsed = 0f;
        while (elapsed < fadeTime)
        {
            color.a = Mathf.Lerp(color.a, 0f, elapsed / fadeTime);
            gameObject.GetComponent<UITexture>().color = color;
            elapsed += Time.deltaTime;
            yield return null;
        }

        if (elapsed >= fadeTime)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Returns the stain to its pool instead of destroying it.
    /// </summary>
    public void PushBack()
    {
        gameObject.SetActive(false);
        GameController.Instance.stainStack.Push(gameObject);
    }
}
