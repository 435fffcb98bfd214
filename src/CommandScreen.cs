/*
 * A station screen whose only addition is the commanderButton field.
 */
using UnityEngine;

public class CommandScreen : StationScreen
{
    public UIButton commanderButton;
}
