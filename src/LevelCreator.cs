/*
 * Builds, saves and reloads a level of prefab instances held in the objects list. CreateLevel and
 * LoadLevel both destroy what the list holds before refilling it. CreateLevel scatters 100 random
 * prefabs, while LoadLevel reads comma-separated rows from Serialization, skipping the first line.
 * Each created object gets an ObjectInfo recording its prefab index.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class LevelCreator : MonoBehaviour
{
    public GameObject[] prefabs;

    public List<GameObject> objects;

    public void CreateLevel()
    {
        if (objects != null && objects.Count > 0)
        {
            foreach(GameObject g in objects)
            {
                Destroy(g);
            }
        }

        objects = new List<GameObject>();
        
        // Positions fall in a 400-unit cube centred on the origin, and each scale axis is
        // Random.value times 5, so between 0 and 5.
        for(int i = 0; i < 100; i++)
        {
            Vector3 pos = new Vector3(Random.Range(-200f, 200f), Random.Range(-200f, 200f), Random.Range(-200f, 200f));
            Quaternion rot = Random.rotation;

            // The int overload of Random.Range excludes the maximum, so index stays inside
            // prefabs.
            int index = Random.Range(0, prefabs.Length);

            GameObject g = Instantiate(prefabs[index], pos, rot) as GameObject;
            g.transform.localScale = new Vector3(Random.value, Random.value, Random.value) * 5;
            g.AddComponent<ObjectInfo>().prefabIndex = index;
            objects.Add(g);
        }
    }

    public void SaveLevel()
    {
        Serialization.I.SaveLevel("Test", objects);
    }

    public void LoadLevel()
    {
        if (objects != null && objects.Count > 0)
        {
            foreach (GameObject g in objects)
            {
                Destroy(g);
            }
        }

        objects = new List<GameObject>();

        Serialization.I.ProcessFiles();
        List<string> strings = Serialization.I.LoadLevel(0);

        for (int i = 0; i < strings.Count; i ++)
        {
            string s = strings[i];

            if (i == 0) continue;

            string[] data = s.Split(',');

            // A row must hold exactly ten fields: prefab index, position, Euler rotation and
            // scale. The first bad row stops loading and leaves the objects already built in
            // place.
            if (data.Length != 10)
            {
                print("Invalid File");
                return;
            }

            int index = int.Parse(data[0]);

            // Parsing with the invariant culture keeps '.' as the decimal separator whatever the
            // device locale.
            Vector3 pos = new Vector3(float.Parse(data[1], CultureInfo.InvariantCulture), float.Parse(data[2], CultureInfo.InvariantCulture), float.Parse(data[3], CultureInfo.InvariantCulture));
            Vector3 rot = new Vector3(float.Parse(data[4], CultureInfo.InvariantCulture), float.Parse(data[5], CultureInfo.InvariantCulture), float.Parse(data[6], CultureInfo.InvariantCulture));
            Vector3 scale = new Vector3(float.Parse(data[7], CultureInfo.InvariantCulture), float.Parse(data[8], CultureInfo.InvariantCulture), float.Parse(data[9], CultureInfo.InvariantCulture));

            GameObject g = Instantiate(prefabs[index], pos, Quaternion.Euler(rot)) as GameObject;
            g.transform.localScale = scale;
            g.AddComponent<ObjectInfo>().prefabIndex = index;
            objects.Add(g);
        }
    }
}
