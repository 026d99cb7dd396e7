/*
 * Shows or hides the output label of a FramesPerSecond component. When no controller is assigned
 * in the inspector, the first one found in the scene at Start is used.
 */
using UnityEngine;

public class FPSToggle : MonoBehaviour
{
	public FramesPerSecond fpsController;
	
	// Use this for initialization
	void Start(){
		FindFramesPerSecondController();
	}
	
	void FindFramesPerSecondController()
	{
		if (fpsController == null)
		{
			// The scene is only searched when the inspector field is empty. If nothing is found,
			// an error is logged.
			fpsController = FindObjectOfType(typeof(FramesPerSecond)) as FramesPerSecond;
			if (fpsController == null)
			{
				Debug.LogError("No fps controller found in the scene.");
			}
		}
	}
	
	public void ToggleFPS(){
		// Flips the visibility flag. Both branches play the same tap sound.
		if(fpsController.outputLabelVisible){
			fpsController.outputLabelVisible = false;
			AudioPlayback.PlaySoundEffect(LookAndFeelController.UITapSound);
		}
		else{
			fpsController.outputLabelVisible = true;
			AudioPlayback.PlaySoundEffect(LookAndFeelController.UITapSound);
		}
	}
}
