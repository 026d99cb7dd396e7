/*
 * Destroys its own GameObject in Start unless running a development build or in the Editor, so
 * attached objects exist only while debugging.
 */
using UnityEngine;

public class DebugOnly : MonoBehaviour
{
	
	void Start()
	{
		
		if (!Debug.isDebugBuild)
		{
			Destroy (gameObject);
		}
		
	}
	
}
