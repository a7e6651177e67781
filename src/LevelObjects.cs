/*
 * Holds a prefab array reachable through the static I, which finds the scene instance on first
 * use.
 */
using UnityEngine;

public class LevelObjects : MonoBehaviour
{
    private static LevelObjects _I;

    public static LevelObjects I
    {
        get
        {
            if (_I == null)
                _I = FindObjectOfType<LevelObjects>();
            return _I;
        }
    }

    public GameObject[] prefabs;
}
