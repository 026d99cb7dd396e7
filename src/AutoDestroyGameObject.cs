using UnityEngine;
using System.Collections;

public class AutoDestroyGameObject : MonoBehaviour {

	public float TimeToDestroy;

	// Use this for initialization
	void Start () {
		StartCoroutine(DestroyInSeconds());
	}

	IEnumerator DestroyInSeconds() {
		// Waits in scaled game time, so a zero timeScale holds it.
		yield return new WaitForSeconds(TimeToDestroy);
		Destroy(this.gameObject);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
