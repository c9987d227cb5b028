using UnityEngine;

public static class LevelCreationScene
{
    public static void Build()
    {
    }
}
