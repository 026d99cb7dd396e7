/*
 * Runs the rate-me prompt flow. A random "having fun" screen is shown first, and the yes or no
 * answer swaps it for a random rating or feedback screen. Each screen shown raises its own
 * counter, kept in rateScreensShown and in PlayerPrefs, and the count is reported to analytics.
 * The closing buttons read which screen is active through CurrentlyOpenWindow before removing
 * rateGameScreen. NoThanks and Sure set the persisted rated flag that blocks later prompts, and
 * MaybeRateLater stores the time that CanAskForFeedbackAgain compares against one hour.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RateController : MonoBehaviour
{
    [SerializeField]
    GameScreen rateGameScreen;

    [SerializeField]
    string packageName;

    public static RateController instance;

    /// <summary>
    /// The three screen arrays are the pools the random picks draw from, and every entry must also
    /// be a key in rateScreensShown, or the count lookup after showing it throws.
    /// </summary>
    public GameObject[] areYouHavingFunScreens;
    public GameObject[] askForFeedbackScreens;
    public GameObject[] askForRatingScreens;
    public GameObject[] feedbackButtons;
    /// <summary>
    /// Maps each prompt screen to how many times it has been shown, loaded from and written back to
    /// PlayerPrefs under "ratescreensshown_" plus the screen's name, so two screens with the same
    /// name share one stored count.
    /// </summary>
    public Dictionary<GameObject,int> rateScreensShown;

    /// <summary>
    /// Returns the first tracked screen that is active in the hierarchy, in the order the
    /// dictionary enumerates its keys. When none is active, First throws and the catch turns that
    /// into null; this includes the already-rated case, where Awake leaves the dictionary empty.
    /// </summary>
    public GameObject CurrentlyOpenWindow
    {
        get
        {
            GameObject currentlyShownScreen = null;
            try
            {
                currentlyShownScreen =
                    rateScreensShown.Keys.Where(screen => screen.activeInHierarchy).ToList().First();
            }
            catch
            {
                return null;
            }


            return currentlyShownScreen;
        }
    }

    /// <summary>
    /// True only after NoThanks or Sure has stored 1 under "rated"; a missing key reads as 0.
    /// </summary>
    public bool AlreadyRated
    {
        get
        {
            return (PlayerPrefs.GetInt("rated") == 1);
        }
    }


    /// <summary>
    /// Once the player has rated, the dictionary stays empty and the early return skips loading
    /// counts, which ShowAreYouHavingFunPrompt's own early return relies on.
    /// </summary>
    void Awake()
    {
        instance = this;
        rateScreensShown = new Dictionary<GameObject, int>();
        if (AlreadyRated)
        {
            return;
        }
        // The same GameObject listed twice, even across arrays, makes Add throw, and that aborts
        // the rest of Awake.
        foreach (GameObject go in areYouHavingFunScreens)
        {
            rateScreensShown.Add(go,PlayerPrefs.GetInt("ratescreensshown_" +go.name));
        }
        foreach (GameObject go in askForFeedbackScreens)
        {
            rateScreensShown.Add(go, PlayerPrefs.GetInt("ratescreensshown_" + go.name));
        }
        foreach (GameObject go in askForRatingScreens)
        {
            rateScreensShown.Add(go,PlayerPrefs.GetInt("ratescreensshown_" + go.name));
        }



    }
    /// <summary>
    /// Each step sits inside try, so a failure is logged instead of thrown, and the overlay
    /// transition in finally runs whether or not a screen was shown.
    /// </summary>
    public void ShowAreYouHavingFunPrompt()
    {
        if (AlreadyRated)
        {
            return;
        }
        try
        {
            // Hiding every prompt first leaves at most the one picked screen active, which is what
            // CurrentlyOpenWindow depends on.
            ClearAllRatePopups();


            // The integer Range excludes its upper bound, so with 3 screens the index is 0, 1 or
            // 2. An empty array makes the element access throw, and the catch logs it.
            int screenIndex = UnityEngine.Random.Range(0, areYouHavingFunScreens.Length);
            Debug.Log("showing having fun/rate me screen number " + screenIndex);
            GameObject screenToShow = areYouHavingFunScreens[screenIndex];
            screenToShow.SetActive(true);

            // The stored count goes up by one for each showing, so a screen already shown twice
            // becomes 3, both in memory and in PlayerPrefs.
            int screenCountTimesShown = rateScreensShown[screenToShow];
            screenCountTimesShown++;
            rateScreensShown[screenToShow] = screenCountTimesShown;
            PlayerPrefs.SetInt("ratescreensshown_" + screenToShow.name, screenCountTimesShown);

            string analyticsMessage = "Shown " + screenToShow.name + " " + screenCountTimesShown + " Times";
            Debug.Log(analyticsMessage);
            Analytics.gua.sendEventHit(Analytics.gua.clientID, "RateMeScreen",
                analyticsMessage, -1);

        }
        catch(Exception e)
        {
            Debug.LogError(e.ToString());

        }
        finally
        {
            ScreenController.ScreenTransition(ScreenController.TransitionType.Overlay, rateGameScreen,
                        ScreenController.OverlayMode.Deactivate);
        }


    }

    /// <summary>
    /// Same pattern as the first prompt, but drawn from askForRatingScreens and with no
    /// AlreadyRated check. In the rated case the dictionary is empty, so the count lookup throws
    /// and is logged, after the screen has already been activated.
    /// </summary>
    public void OnUserClickedYesHavingFun()
    {
        Debug.Log("Clicked HAD FUN");
        try
        {
            ClearAllRatePopups();

            int screenIndex = UnityEngine.Random.Range(0, askForRatingScreens.Length);
            GameObject screenToShow = askForRatingScreens[screenIndex];
            screenToShow.SetActive(true);
            int screenCountTimesShown = rateScreensShown[screenToShow];
            screenCountTimesShown++;
            rateScreensShown[screenToShow] = screenCountTimesShown;
            PlayerPrefs.SetInt("ratescreensshown_" + screenToShow.name, screenCountTimesShown);

            string analyticsMessage = "Shown " + screenToShow.name + " " + screenCountTimesShown + " Times";

            Debug.Log(analyticsMessage);
            Analytics.gua.sendEventHit(Analytics.gua.clientID, "Having Fun Rated",
               "Yes", -1);

        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());

        }
        finally
        {
            ScreenController.ScreenTransition(ScreenController.TransitionType.Overlay, rateGameScreen,
                        ScreenController.OverlayMode.Deactivate);
        }

    }

    public void OnUserClickedNoHavingFun()
    {
        Debug.Log("Clicked USER HAD NO FUN");
        try
        {
            ClearAllRatePopups();

            int screenIndex = UnityEngine.Random.Range(0, askForFeedbackScreens.Length );
            GameObject screenToShow = askForFeedbackScreens[screenIndex];
            screenToShow.SetActive(true);
            // Only this branch re-enables the feedback buttons that ClearAllRatePopups hid.
            foreach (GameObject button in feedbackButtons)
            {
                button.SetActive(true);
            }

            int screenCountTimesShown = rateScreensShown[screenToShow];
            screenCountTimesShown++;
            rateScreensShown[screenToShow] = screenCountTimesShown;
            PlayerPrefs.SetInt("ratescreensshown_" + screenToShow.name, screenCountTimesShown);

            string analyticsMessage = "Shown " + screenToShow.name + " " + screenCountTimesShown + " Times";
            Debug.Log(analyticsMessage);

            Analytics.gua.sendEventHit(Analytics.gua.clientID, "Having Fun Rated",
               "No", -1);
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
        }
        finally
        {
            ScreenController.ScreenTransition(ScreenController.TransitionType.Overlay, rateGameScreen,
                        ScreenController.OverlayMode.Deactivate);
        }
    }

    /// <summary>
    /// Declining also sets the rated flag, so the player is not prompted again.
    /// </summary>
    public void NoThanks()
    {
        Debug.Log("Clicked NO THANKS");
        string screen = "no screen";
        try
        {
            // With no active screen, CurrentlyOpenWindow is null and reading its name throws; the
            // catch keeps the "no screen" label so analytics still gets an event.
            screen = CurrentlyOpenWindow.name;
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
        }
        finally
        {
            PlayerPrefs.SetInt("rated", 1);
            ScreenController.ScreenTransition(ScreenController.TransitionType.Remove, rateGameScreen,
                   ScreenController.OverlayMode.Activate);

            Analytics.gua.sendEventHit(Analytics.gua.clientID, "RateMeScreen",
               screen + "_ClickedNoThanks", -1);
        }
    }

    /// <summary>
    /// Leaves "rated" unset and only records when the player postponed, so CanAskForFeedbackAgain
    /// can allow a new prompt an hour later.
    /// </summary>
    public void MaybeRateLater()
    {
        Debug.Log("Clicked MAYBE LATER");
        string screen = "no screen";
        try
        {
            screen = CurrentlyOpenWindow.name;

        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
        }
        finally
        {
            lastTimeAskedForFeedback = DateTime.Now;
            // The setter stores 1 whatever value is assigned, so this flag can be set through the
            // property but never cleared.
            HasEverPostponedRate = true;

            ScreenController.ScreenTransition(ScreenController.TransitionType.Remove, rateGameScreen,
               ScreenController.OverlayMode.Activate);

            Analytics.gua.sendEventHit(Analytics.gua.clientID, "RateMeScreen",
              screen + "_ClickedRateLater", -1);
        }
    }

    public void Sure()
    {
        Debug.Log("Clicked RATE");
        string screen = "Settings Screen";
        // Reached from a screen outside the prompt flow, no tracked screen is active, so the event
        // is labelled with the settings fallback.
        if (CurrentlyOpenWindow != null)
        {
            screen = CurrentlyOpenWindow.name;
        }

        ScreenController.ScreenTransition(ScreenController.TransitionType.Remove, rateGameScreen,
              ScreenController.OverlayMode.Activate);

        Analytics.gua.sendEventHit(Analytics.gua.clientID, "RateMeScreen",
            screen + "_ClickedRate", -1);

        PlayerPrefs.SetInt("rated", 1);
        // The market scheme opens the store page for packageName, after the rated flag has been
        // written.
        Application.OpenURL("market://details?id=" + packageName);
    }

    /// <summary>
    /// Hides every prompt screen and every feedback button.
    /// </summary>
    void ClearAllRatePopups()
    {
        foreach (GameObject go in feedbackButtons)
        {
            go.SetActive(false);
        }
        foreach (GameObject go in areYouHavingFunScreens)
        {
            go.SetActive(false);
        }
        foreach (GameObject go in askForFeedbackScreens)
        {
            go.SetActive(false);
        }
        foreach (GameObject go in askForRatingScreens)
        {
            go.SetActive(false);
        }
    }

    public void YesSendFeedback()
    {
        Debug.Log("Clicked SEND FEEDBACK");
        // No null guard here: with no tracked screen active, this line throws before the
        // transition, the analytics event and the mail link.
        string screen = CurrentlyOpenWindow.name;
        ScreenController.ScreenTransition(ScreenController.TransitionType.Remove, rateGameScreen,
              ScreenController.OverlayMode.Activate);

        Analytics.gua.sendEventHit(Analytics.gua.clientID, "RateMeScreen",
            screen + "_ClickedSendFeedback", -1);
        Application.OpenURL("mailto:feedback@galtavia.example?subject=Color Slam feedback");
    }


    /// <summary>
    /// True when not yet rated and the last postponement is more than an hour old; postponed 30
    /// minutes ago gives false, 61 minutes ago gives true. With no stored time the getter below
    /// returns the current time, so this stays false.
    /// </summary>
    public bool CanAskForFeedbackAgain
    {
        get
        {
            return (!AlreadyRated && lastTimeAskedForFeedback.AddHours(1)  < DateTime.Now);
        }
    }

    public bool HasEverPostponedRate
    {
        get
        {
            return (PlayerPrefs.GetInt("postponedFeedback") > 0);
        }
        set
        {
            PlayerPrefs.SetInt("postponedFeedback", 1);
        }
    }

    DateTime lastTimeAskedForFeedback
    {
        get
        {
            string datetimeStr = PlayerPrefs.GetString("lastTimeAskedForFeedback");
            DateTime retVal = DateTime.Now;
            // The stored text comes from DateTime.ToString and is parsed with TryParse, both in
            // the current culture. An empty or unparsable value falls back to the current time.
            if(DateTime.TryParse(datetimeStr, out retVal))
            {
                return retVal;
            }
            return DateTime.Now;
        }

        set
        {
            string datetimeStr = value.ToString();
            PlayerPrefs.SetString("lastTimeAskedForFeedback",datetimeStr);
        }
    }

}
