using UnityEngine;
using TMPro;

/// <summary>
/// Shows the docked ship, which StationUI sets on opening the station.
/// </summary>
public class ShipyardScreen : StationScreen
{
    public TextMeshProUGUI shipName;

    public Ship Ship;

    public override void Open()
    {
        base.Open();
        shipName.text = Ship.name;
    }
}
