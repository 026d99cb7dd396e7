/*
 * Responds to a game screen being shown or left by enabling or disabling a list of registered
 * scripts and by showing or hiding the UIWidget components on this object and below it. On
 * activation it enables the scripts, optionally sends them Reset, and makes the widgets visible.
 * On leaving, hide controls whether the widgets are hidden, and continuous set to false disables
 * the scripts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

[ExecuteInEditMode]
public class ScreenElement : MonoBehaviour
{
    // should always be reset when activated/enabled? Useful for stuff with an activation/enable call triggered by other non-enable stuff
    public bool reset = false;

    // should be hidden when leaving
    public bool hide = false;

    // should inactive the attached script(s) when leaving? (false = deactivate / true = leave as is)
    public bool continuous = true;

    public List<MonoBehaviour> attachedScripts = new List<MonoBehaviour>();

    private bool _visible = true;

    /// <summary>
    /// Setting the value passes it to the UIWidget on this object and to every UIWidget found under
    /// it.
    /// </summary>
    public bool Visible { 
        get
        {
            return _visible;
        } 
        set
        {
            _visible = value;

            UIWidget widget = GetComponent<UIWidget>();

            if (widget)
            {
                widget.UpdateVisibility(value, value);
            }

            UIWidget[] widgets = GetComponentsInChildren<UIWidget>();

            foreach (UIWidget w in widgets)
            {
                w.UpdateVisibility(value, value);
            }
        }
    }

    /// <summary>
    /// Scripts are enabled only when the list is non-empty, since the enabling call sits inside the
    /// loop. Reset is sent to each script only when reset is set, and scripts without a Reset
    /// method are ignored.
    /// </summary>
    public void GameScreenActivated()
    {
        foreach (MonoBehaviour script in this.attachedScripts)
        {
            this.UpdateScriptsActiveStatus(true);

            if (this.reset)
            {
                script.SendMessage("Reset", SendMessageOptions.DontRequireReceiver);
            }
        }

        Visible = true;
    }

    /// <summary>
    /// Scripts stay enabled unless continuous is false, and widgets stay visible unless hide is
    /// true.
    /// </summary>
    public void GameScreenDeactivated()
    {
        if (!this.continuous)
        {
            this.UpdateScriptsActiveStatus(false);
        }

        if (this.hide)
        {
            Visible = false;
        }
    }

    /// <summary>
    /// Ignores duplicates, so each script appears once in the list that the enable and disable
    /// passes walk.
    /// </summary>
    public void AddScript(MonoBehaviour script)
    {
        if (!this.attachedScripts.Contains(script))
        {
            this.attachedScripts.Add(script);
        }
    }

    public void RemoveScript(MonoBehaviour script)
    {
        if (this.attachedScripts.Contains(script))
        {
            this.attachedScripts.Remove(script);
        }
    }

    private void UpdateScriptsActiveStatus(bool setToActive)
    {
        foreach (MonoBehaviour script in this.attachedScripts)
        {
            script.enabled = setToActive;
        }
    }
}
