/// <summary>
/// Set while a monster type is frozen by a camera, as botcontroller.seen mirrors it.
/// </summary>
public static class bbool
{
    public static bool corpse, knight, ghost, bear;
}
