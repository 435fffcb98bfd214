/*
 * Makes an alien ship something the player can hail. Its interaction priority rises as the player
 * gets closer, and focusing it shows a prompt with the ship's name and its team's standing toward
 * the player. Interacting opens a conversation unless that team's disposition toward the player is
 * too low. The team is read through the Ship component on the same object, which is looked up once
 * and cached.
 */
using UnityEngine;
using TMPro;

public class AlienInteractable : Interactable
{
    public const float MAX_HAIL_RANGE = 60;

    public string shipName;
    public ActorId actor;

    private Ship _ship;
    private Team Team
    {
        get
        {
            return Ship.Owner.Team;
        }
    }
    private Ship Ship
    {
        get
        {
            // The component is fetched on first use, so Team, Start and the prompt can all reach
            // it without a separate setup step.
            if (_ship == null)
            {
                _ship = GetComponent<Ship>();
            }
            return _ship;
        }
    }

    public bool PlayerMet
    {
        get
        {
            return LoreManager.PlayerKnows(Team.teamId + "_MET");
        }
    }

    public override float InteractPriority
    {
        get
        {
            // Priority falls linearly from 3 beside the player to 0 at MAX_HAIL_RANGE: at 30 units
            // it is 3 * (1 - 30 / 60) = 1.5, and past 60 it is 0.
            float distance = Vector3.Distance(transform.position, Player.PlayerPosition);
            if (distance > MAX_HAIL_RANGE)
            {
                return 0f;
            }
            return 3f * (1 - distance / MAX_HAIL_RANGE);
        }
    }

    private string DisplayName
    {
        get
        {
            var s = "";

            // The team's own name appears only once the player has met it, so an unmet neutral
            // ship with no name set reads "Alien Vessel (Neutral)".
            if (PlayerMet)
            {
                s = Team.DisplayName + " " + shipName;
            }
            else
            {
                s = "Alien " + shipName;
            }

            // Hostile is checked before friendly, so a team that counts as both is shown as
            // hostile.
            if (Team.IsEnemy(TeamId.PLAYER))
            {
                s += " (Hostile)";
            }
            else if (Team.IsFriend(TeamId.PLAYER))
            {
                s += " (Friendly)";
            }
            else
            {
                s += " (Neutral)";
            }

            return s;
        }
    }

    protected override void Start()
    {
        base.Start();

        if (string.IsNullOrEmpty(shipName))
        {
            shipName = "Vessel";
        }
        // The interaction radius grows with the ship: a ship of radius 5 gets (5 + 15) * 3 = 60.
        radius = (Ship.Radius + 15) * 3;
    }

    public override void Interact()
    {
        float disposition = Team.GetDisposition(TeamId.PLAYER);

        // Below the team's threshold the prompt reports that the hail was ignored and no
        // conversation opens.
        if (disposition < Team.minHailDisposition)
        {
            UIManager.Instance.interactionPrompt.SetText(DisplayName, "Our hail was ignored");
            return;
        }

        // A specific actor takes precedence; otherwise the team's default actor is used.
        if (actor != ActorId.NONE)
        {
            ConversationManager.OpenConversation(actor);
        }
        else
        {
            ConversationManager.OpenConversation(Team.teamId);
        }
    }

    public override void SetAsFocus()
    {
        base.SetAsFocus();
        UpdatePrompt();
    }

    private void UpdatePrompt()
    {
        UIManager.Instance.interactionPrompt.SetText(DisplayName, "Press 'X' to Hail");
    }
}
