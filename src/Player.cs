/// <summary>
/// The player's animal.
/// </summary>
public class Player : Animal
{
    public static Player Instance;

    protected override void Awake()
    {
        Instance = this;
        base.Awake();
    }
}
