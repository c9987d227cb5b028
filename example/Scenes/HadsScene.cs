using UnityEngine;

public static class HadsScene
{
    public static void Build()
    {
    }
}
