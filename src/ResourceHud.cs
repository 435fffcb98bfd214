/*
 * Each frame while a player ship exists, shows the crew and missile counts, and hides the missile
 * icon and count when the ship has no missile modules.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;



public class ResourceHud : MonoBehaviour
{
    public TextMeshProUGUI crewText;
    public Image missileIcon;
    public TextMeshProUGUI missileText;

    private void Update()
    {
        // Without a player ship the texts keep their last values.
        if (Player.PlayerShip != null)
        {
            if (Player.PlayerShip.Missiles.HasModules)
            {
                missileIcon.gameObject.SetActive(true);
                missileText.gameObject.SetActive(true);
            }
            else
            {
                missileIcon.gameObject.SetActive(false);
                missileText.gameObject.SetActive(false);
            }

            crewText.text = Player.PlayerShip.Commodities.Crew.ToString();
            missileText.text = Player.PlayerShip.Commodities.Missiles.ToString();
        }
    }
}
