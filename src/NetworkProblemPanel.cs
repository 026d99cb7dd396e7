using UnityEngine;

/// <summary>
/// Start and Update are empty, so this component runs no logic.
/// </summary>
public class NetworkProblemPanel : MonoBehaviour
{
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
