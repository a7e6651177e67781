/*
 * Tags a spawned object with the prefab index it came from and an icon.
 */
using UnityEngine;

public class ObjectInfo : MonoBehaviour
{
    public int prefabIndex;
    public Sprite icon;
}
