/// <summary>
/// An animal not played by the player.
/// </summary>
public class Bot : Animal
{
}
