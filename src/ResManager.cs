using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The sprites in Resources/Materials, Masks and Workers, by name.
/// </summary>
public static class ResManager
{
    public static Dictionary<string, Sprite> materialsRes = Load("Materials");
    public static Dictionary<string, Sprite> masksRes = Load("Masks");
    public static Dictionary<string, Sprite> workerRes = Load("Workers");

    private static Dictionary<string, Sprite> Load(string folder)
    {
        return Resources.LoadAll<Sprite>(folder).ToDictionary(s => s.name);
    }
}
