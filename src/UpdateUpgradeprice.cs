/*
 * Shows an upgrade price on the Text of its own GameObject whenever an enabled handler gets a
 * custom action event. The amount is read from the event's second parameter.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.UI;

public class UpdateUpgradeprice : BaseEventHandler
{
    private Text Label;
    void Awake()
    {
        this.Label = this.GetComponent<Text>();
    }

    protected override void OnCustomActionEvent(WelbeVel.Events.CustomActionEvent evt)
    {
        base.OnCustomActionEvent(evt);

        if (!this.IsEnabled)
            return;

        int amount = (int)evt.Parameters[1].Value;

        UpdateLabel(amount.ToString());
    }

    private void UpdateLabel(string text)
    {
        if (this.Label != null)
        {
            // An amount of 250 is shown as "+250".
            this.Label.text = string.Format("{0}{1}", "+", text);
        }
    }
}
