using UnityEngine;

public class FBLoginButton : MonoBehaviour {
    public UISprite buttonSprite; 
    public UILabel logInLabel; 

    public FBLoginButton() {
    }

    private void Update() {
        // Shown only when neither FB nor PBManager has a user; the object cast makes this a plain
        // reference check, skipping any overloaded ==.
        bool currentUserNotLoggedIn = !FB.IsLoggedIn && (object)Playblazer.PBManager.User == null;

        // Runs every frame, so clicks stop as soon as either login appears.
        collider.enabled = currentUserNotLoggedIn; 
        buttonSprite.enabled = currentUserNotLoggedIn; 
        logInLabel.enabled = currentUserNotLoggedIn; 
    }
}
