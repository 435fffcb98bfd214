/// <summary>
/// PoolingManager calls Recommission each time it hands the object out.
/// </summary>
public interface IPoolableComponent
{
    void Recommission();
}
