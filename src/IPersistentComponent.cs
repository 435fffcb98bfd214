/// <summary>
/// Marks a component of a PersistentObject whose ISaveable&lt;object&gt; data is saved with it.
/// </summary>
public interface IPersistentComponent
{
}
