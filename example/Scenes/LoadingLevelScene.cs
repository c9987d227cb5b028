using UnityEngine;

public static class LoadingLevelScene
{
    public static void Build()
    {
    }
}
