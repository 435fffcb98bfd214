/*
 * Reports integer modifiers for each Stat, optionally at a position, and lists the Stats it
 * modifies.
 */
using System.Collections.Generic;
using UnityEngine;

public interface IStatModifier
{
    int GetModifier(Stat stat);
    int GetModifier(Stat stat, Vector3 coordinates);
    List<Stat> GetModifies();
}
