/*
 * Fills in one row of a commodity change, showing the commodity's sprite and signed text such as
 * "+5" followed by the name, in the positive or negative color.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class CommodityDelta : MonoBehaviour
{
    public Image icon;
    public TextMeshProUGUI text;
    public Color positive;
    public Color negative;

    public CommodityQuantity Quantity
    {
        set
        {
            icon.sprite = UIManager.GetCommoditySprite(value.commodity);

            var s = "";
            if (value.quantity > 0)
            {
                s += "+" + value.quantity + " " + value.CommodityName;
                text.color = positive;
            }
            // Negative numbers already carry their own minus sign; a zero quantity leaves the text
            // empty and the color unchanged.
            if (value.quantity < 0)
            {
                s += value.quantity + " " + value.CommodityName;
                text.color = negative;
            }
            text.text = s;
        }
    }
}
