using UnityEngine;
using TMPro;

/// <summary>
/// Shows the player's research points.
/// </summary>
public class ResearchScreen : StationScreen
{
    public TextMeshProUGUI researchPoints;

    public override void Open()
    {
        base.Open();
        researchPoints.text = Player.ResearchPoints + " Research Points";
    }
}
