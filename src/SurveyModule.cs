/// <summary>
/// A ship module type that adds nothing to ShipModule's fields or behaviour.
/// </summary>
public class SurveyModule : ShipModule
{
}
