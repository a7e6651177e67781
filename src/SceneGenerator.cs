/*
 * Scatters random prefabs over an integer grid and keeps the spawned instances so a later Generate
 * or Delete can destroy them. Each cell picks one SceneObject at random. The prefab is placed only
 * if the cell is far enough from the origin, passes the chance roll, and has no collider on the
 * check layers within 2 units.
 */
using System.Collections.Generic;
using UnityEngine;

public class SceneGenerator : MonoBehaviour
{
    /// <summary>
    /// perc is the per-cell spawn chance before percMod is applied. minCenterDistanceSqr is
    /// compared against x squared plus z squared of the cell.
    /// </summary>
    [System.Serializable]
    public struct SceneObject
    {
        public GameObject prefab;
        public float perc;
        public float minCenterDistanceSqr;
    }

    private static SceneGenerator _I;
    public static SceneGenerator I
    {
        get
        {
            if (_I == null) { _I = GameObject.FindObjectOfType<SceneGenerator>(); }
            return _I;
        }
    }

    public SceneObject[] objects;
    /// <summary>
    /// x and y hold the minimum grid x and z, and z and w hold the maximum x and z. All bounds are
    /// truncated to int and inclusive.
    /// </summary>
    public Vector4 minMaxCorners;
    public LayerMask check;
    public float percMod = 1;
    List<GameObject> sceneObjects;

    public void Delete()
    {
        if (sceneObjects != null)
        {
            foreach (GameObject go in sceneObjects) { Destroy(go); }
        }
        sceneObjects = new List<GameObject>();
    }

    public void Generate()
    {
        if (sceneObjects != null)
        {
            foreach (GameObject go in sceneObjects) { Destroy(go); }
        }
        sceneObjects = new List<GameObject>();

        for(int x = (int)minMaxCorners.x; x <= (int)minMaxCorners.z; x++)
        {
            for(int z=(int)minMaxCorners.y; z <= (int)minMaxCorners.w; z++)
            {
                // objects must not be empty, since an entry is indexed here for every cell.
                SceneObject sO = objects[Random.Range(0, objects.Length)];
                
                // For example, cell (3,4) gives 25, so an entry with minCenterDistanceSqr 25 may
                // spawn there. With perc 0.3 and percMod 1 it then has a 30% chance.
                if (sO.minCenterDistanceSqr <= x * x + z * z && Random.value <= sO.perc * percMod && Physics.OverlapSphere(new Vector3(x, 0, z), 2f, check).Length==0)
                {
                    // Placed 0.8 below zero height, with a random yaw in whole degrees.
                    GameObject go = Instantiate(sO.prefab, new Vector3(x, -.8f, z), Quaternion.Euler(new Vector3(0, Random.Range(0, 360), 0))) as GameObject;
                    sceneObjects.Add(go);
                }
            }
        }
    }


}
