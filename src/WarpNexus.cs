/// <summary>
/// A warp exit that wandering AI ships leave through.
/// </summary>
public class WarpNexus : PersistentObject
{
}
