/// <summary>
/// Contract for objects that react when a switch is pressed, via SwitchPressed.
/// </summary>
public interface ISwitchable
{
    void SwitchPressed();
}
