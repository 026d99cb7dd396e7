/*
 * Shows the object's name and the seconds since Awake or the last Reset in its UILabel, rounded to
 * two decimals (3.14159 shows as 3.14); time follows Time.deltaTime, so it scales with timeScale.
 */
using UnityEngine;

public class Timer : MonoBehaviour {

	private float _time;
	private UILabel _label;
	
	// Use this for initialization
	void Awake () {
		_label = GetComponent<UILabel>();
		ScreenController.RegisterScriptToScreenElement(this);
	}
	
	// Update is called once per frame
	void Update () {
		_time += Time.deltaTime;
		
		_label.text = gameObject.name + ": " + OutputTimerValue() + " seconds.";
	}
	
	public void Reset (){
		_time = 0;
		_label.text = gameObject.name + ": 0";
		
	}
	
	string OutputTimerValue(){
		return (Mathf.Round(_time * 100) / 100).ToString();
	}
}
