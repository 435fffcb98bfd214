/*
 * A planet variant of the edge icon. After the base update, it picks the icon sprite from the
 * linked planet's interaction state each frame, and SURVEY_COMPLETE shows the explored sprite.
 */
using UnityEngine;

public class EdgedarIconPlanet : EdgedarIcon
{
    public Sprite exploredSprite;
    public Sprite unscannedSprite;
    public Sprite unexploredSprite;


    private Planet planet;

    protected override void Start()
    {
        base.Start();
        // The cast yields null when the target's persistent object is not a Planet, and Update
        // then leaves the sprite unchanged.
        planet = target.Persistent as Planet;
    }

    protected override void Update()
    {
        base.Update();

        if (planet == null)
        {
            return;
        }

        // UNSCANNED gets the unscanned sprite, and every other non-complete state gets the
        // unexplored sprite.
        if (planet.Interactable.State==PlanetInteractable.PlanetInteractionState.UNSCANNED)
        {
            icon.sprite = unscannedSprite;
        }
        else if (planet.Interactable.State == PlanetInteractable.PlanetInteractionState.SURVEY_COMPLETE)
        {
            icon.sprite = exploredSprite;
        }
        else
        {
            icon.sprite = unexploredSprite;
        }
    }
}
