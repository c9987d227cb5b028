using UnityEngine;

public static class LevelManagerScene
{
    public static void Build()
    {
    }
}
