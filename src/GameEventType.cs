/// <summary>
/// Game event kinds; doorEvent is the only member and therefore the default.
/// </summary>
public enum GameEventType
{
    doorEvent
}
