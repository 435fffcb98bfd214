using UnityEngine;

/// <summary>
/// Base of the transitions GameManager runs one at a time.
/// </summary>
public class GameTransition : MonoBehaviour
{
}
