/*
 * Tracks survey modules; surveying is possible whenever the list is non-empty.
 */
using UnityEngine;

public class SurveySystem : ShipSystem<SurveyModule>
{
    public bool CanSurvey
    {
        get
        {
            return modules.Count > 0;
        }
    }
}
