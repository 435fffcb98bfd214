/// <summary>
/// The crew who can speak a CrewMessage; SCIENCE_OFFICER is the default.
/// </summary>
public enum Crew
{
    SCIENCE_OFFICER,
}
