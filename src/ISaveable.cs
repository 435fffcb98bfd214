/// <summary>
/// Round-trips an object's state through a save-data value of type T.
/// </summary>
public interface ISaveable<T>
{
    T GetSaveData();
    void LoadFromData(T data);
}
