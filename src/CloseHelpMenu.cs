/*
 * Component whose Start and Update hooks are both empty, so it adds no behaviour.
 */
using UnityEngine;

public class CloseHelpMenu : MonoBehaviour
{	
	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}
}
