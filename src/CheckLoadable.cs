/*
 * Turns off this object's UIButton when the saved "UNITS" preference is missing or equals 0. It
 * checks once in Awake and again each time TurnOff is called, and neither path ever sets isEnabled
 * back to true.
 */
using UnityEngine;

public class CheckLoadable : MonoBehaviour
{
    void Awake()
    {
        if (PlayerPrefs.HasKey ("UNITS")){
            if (PlayerPrefs.GetInt("UNITS") == 0){
                GetComponent<UIButton>().isEnabled = false;
            }
        } else {
            GetComponent<UIButton>().isEnabled = false;
        }
    }

    public void TurnOff(){

        if (PlayerPrefs.HasKey ("UNITS")){
            if (PlayerPrefs.GetInt("UNITS") == 0){
                GetComponent<UIButton>().isEnabled = false;
            }
        } else {
            GetComponent<UIButton>().isEnabled = false;
        }

    }
}
