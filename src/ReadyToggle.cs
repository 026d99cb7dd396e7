/*
 * Shows one side's ready mark: the copy with master set follows blueReady, the other follows
 * redReady. Only that side can click it, and it pulses while readyAmt is 1 and this side isn't
 * ready.
 */
using UnityEngine;

public class ReadyToggle : MonoBehaviour 
{
	public bool master = false;

	TweenScale tween;
	public UISprite checkmark;

	// Use this for initialization
	void Start () 
	{
		tween = GetComponent<TweenScale>();
		tween.PlayForward();
	}
	
	// Update is called once per frame
	void Update () 
	{
		collider.enabled = (PhotonNetwork.isMasterClient == master);

		var play = PvpController.Instance.readyAmt == 1 && PhotonNetwork.isMasterClient == master && !checkmark.enabled;

		if(play)
			tween.enabled = true;
		else
		{
			tween.enabled = false;
			gameObject.transform.localScale = Vector3.one;
		}

		checkmark.enabled = master ? PvpController.Instance.blueReady : PvpController.Instance.redReady;
	}
}
