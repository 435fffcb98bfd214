/// <summary>
/// An AI command; ShipAI follows the one with the highest Value.
/// </summary>
public interface ICommand
{
    float Value { get; }
}
