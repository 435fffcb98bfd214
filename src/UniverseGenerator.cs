/// <summary>
/// Seeded random helpers for generating the universe.
/// </summary>
public class UniverseGenerator
{
    /// <summary>
    /// A value from min to max drawn from random.
    /// </summary>
    public static float Range(float min, float max, System.Random random)
    {
        return min + (float)random.NextDouble() * (max - min);
    }
}
