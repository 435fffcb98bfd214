/// <summary>
/// While one runs, GameManager advances game time at the warp rate.
/// </summary>
public class WarpTransition : GameTransition
{
}
