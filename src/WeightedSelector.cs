/*
 * Picks an element at random in proportion to its integer frequency; ChooseElement rolls below the
 * sum of all frequencies plus the default one, so a roll past every element's share gives
 * default(T).
 */
using System.Collections.Generic;

/// <summary>
/// Chooses an element with chance in proportion to its frequency. The default frequency stands
/// for choosing nothing, which gives default(T).
/// </summary>
public class WeightedSelector<T>
{
    private Dictionary<T, int> frequencies = new Dictionary<T, int>();
    private int defaultFrequency = 0;

    public int this[T element]
    {
        get
        {
            int frequency;
            // An element that was never set reads as frequency 0.
            frequencies.TryGetValue(element, out frequency);
            return frequency;
        }
        set { frequencies[element] = value; }
    }

    public void SetDefaultFrequency(int f)
    {
        defaultFrequency = f;
    }

    public T ChooseElement()
    {
        int total = defaultFrequency;
        foreach (int frequency in frequencies.Values)
        {
            total += frequency;
        }
        if (total <= 0)
        {
            return default(T);
        }

        // With A=2, B=3 and a default of 5, the total is 10; walking A then B, rolls 0–1 give A,
        // 2–4 give B, and 5–9 fall through to default(T).
        int roll = UnityEngine.Random.Range(0, total);
        foreach (KeyValuePair<T, int> pair in frequencies)
        {
            if (roll < pair.Value)
            {
                return pair.Key;
            }
            roll -= pair.Value;
        }
        return default(T);
    }
}
