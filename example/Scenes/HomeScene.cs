using UnityEngine;

public static class HomeScene
{
    public static void Build()
    {
    }
}
