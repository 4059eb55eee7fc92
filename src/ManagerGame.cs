/// <summary>
/// The scene that the loading screen loads next.
/// </summary>
public static class ManagerGame
{
    public static string SCENE_NAME;
}
