/// <summary>
/// Set while a monster type may advance to the next zone; a light clears its type.
/// </summary>
public static class Activebot
{
    public static bool corpse, knight, ghost, bear;
}
