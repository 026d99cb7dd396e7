using UnityEngine;

public class SelfDestructTimer : MonoBehaviour {
	
	private float timer = 0;
	public float due;

	/// <summary>
	/// The duration is also a public field and can be set in the inspector.
	/// </summary>
	public SelfDestructTimer(float duration)
	{
		due = duration;
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Scaled time; removal happens on the first frame past due, or at once through Destruct.
		timer += Time.deltaTime;
		
		if(timer > due){
			Destroy(gameObject);
		}
	}
	
	public void Destruct()
	{
		Destroy(gameObject);
	}
}
