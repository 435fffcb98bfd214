/// <summary>
/// A Manager singleton type that declares no fields or methods of its own.
/// </summary>
public class ProceduralManager : Manager<ProceduralManager>
{
}
