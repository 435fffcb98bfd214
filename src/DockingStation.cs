/*
 * Lets the player dock at a station. It takes interaction priority only within DOCK_RANGE, keeps
 * its prompt matching the combat state while it has focus, and opens the station screen on
 * interact unless the player is in combat.
 */
using UnityEngine;

public class DockingStation : Interactable
{
    public const float DOCK_RANGE = 30f;

    public string stationName;

	void Update ()
    {
        // Re-checked every frame while focused, so the prompt changes as soon as combat starts or
        // ends.
        if(HasFocus)
        {
            UpdatePrompt();
        }
    }

    public override float InteractPriority
    {
        get
        {
            float dist = Vector3.Distance(transform.position, Player.PlayerPosition);
            // Beyond 30 units the priority is 0; inside that range the base priority applies.
            if(dist > DOCK_RANGE)
            {
                return 0f;
            }

            return base.InteractPriority;
        }
    }

    public override void Interact ()
    {
        // As the prompt says, there is no docking while hostiles are near.
        if (Player.InCombat)
        {
            return;
        }
        UIManager.Instance.stationScreen.OpenStation();
    }

    public override void SetAsFocus()
    {
        base.SetAsFocus();
        UpdatePrompt();
    }

    private void UpdatePrompt()
    {
        if (Player.InCombat)
        {
            UIManager.Instance.interactionPrompt.SetText(stationName, "Cannot dock while hostiles near");
        }
        else
        {
            UIManager.Instance.interactionPrompt.SetText(stationName, "Press 'X' to Dock");
        }
    }
}
