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
    /// Fades the texture alpha over fadeTime and then destroys the object. temp.a is fed back into
    /// Lerp, so the fade speeds up instead of being linear.
    /// </summary>
    IEnumerator FadeThenKill()
    {
        Color temp = gameObject.GetComponent<UITexture>().color;
        float tempTime = 0f;
        while (tempTime < fadeTime)
        {
            temp.a = Mathf.Lerp(temp.a, 0f, tempTime / fadeTime);
            gameObject.GetComponent<UITexture>().color = temp;
            tempTime += Time.deltaTime;
            yield return null;
        }

        if (tempTime >= fadeTime)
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
