/// <summary>
/// Build switches.
/// </summary>
public static class CoolTool
{
    // Cheats are built in only when this is set.
    public static bool cheats;
}
