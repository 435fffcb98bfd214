using TMPro;
using UnityEngine;

/// <summary>
/// Debug overlay for one ShipAI, which fills in the vectors, the command and commandValues.
/// </summary>
public class AIVisualizer : MonoBehaviour
{
    public VectorVisualizer intercept;
    public VectorVisualizer avoidance;
    public VectorVisualizer steering;
    public TextMeshProUGUI commandValues;
    public TextMeshProUGUI commandText;

    [System.NonSerialized]
    public ICommand Command;

    void Update()
    {
        commandText.text = "Command: " + Command + "\nSteering: " + steering.vector;
    }
}
