/*
 * Enforces a cooldown between rewarded ads. WatchAd stores a UTC expiry in PlayerPrefs, and Start
 * restores it across sessions. Until that expiry passes, Update disables the play button, greys
 * the menu button and shows a countdown, then deletes the key.
 */
using System;
using UnityEngine;

public class FreeStarsController : MonoBehaviour
{
    public int minutesToWait;
    public UIButton playButton;
    public UIButton starsMenuButton;
    public UILabel countdownText;

    private bool onCooldown = false;

    private DateTime checkTime;
    private DateTime timeLerp = new DateTime();

    private void Start()
    {
        if (PlayerPrefs.HasKey("watchedad"))
        {
            checkTime = DateTime.Parse(PlayerPrefs.GetString("watchedad"));
            onCooldown = true;
        }
    }

    public void WatchAd()
    {
        GameController.Instance.ShowStarAd();
        // The stored expiry is minutesToWait after the current UTC time; for example, 30 gives now
        // plus 30 minutes.
        checkTime = DateTime.Now.ToUniversalTime().AddMinutes(minutesToWait);
        PlayerPrefs.SetString("watchedad", checkTime.ToString());
        onCooldown = true;
    }
    
    private void Update()
    {
        if (onCooldown)
        {
            playButton.isEnabled = false;
            starsMenuButton.defaultColor = Color.gray;
            TimeSpan ts = checkTime - DateTime.Now.ToUniversalTime();
            countdownText.text = "Watch again in " + string.Format("{0:D2}:{1:D2}", ts.Minutes, ts.Seconds) + "!";

            if (ts.TotalSeconds < 0)
            {
                PlayerPrefs.DeleteKey("watchedad");
                onCooldown = false;
            }
        }
        else
        {
            playButton.isEnabled = true;
            starsMenuButton.defaultColor = Color.white;
            countdownText.text = "Watch for a free star!";
        }
    }
}
