/*
 * Stores user-built levels as text files in a Levels folder under the persistent data path. The
 * first line holds the level name, and each further line holds one object as ten comma-separated
 * fields. ProcessFiles lists the files and checks their shape. LoadLevel reads a checked file into
 * lines and records its name. SaveLevel writes to currentLevelFile if one was loaded, and
 * otherwise to a file named after the level.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public class Serialization : MonoBehaviour
{
    /// <summary>
    /// One entry per file found. levelName and objects stay unset until LoadLevel reads that file,
    /// and valid comes from the shape check.
    /// </summary>
    [System.Serializable]
    public struct SaveFile
    {
        public string levelName;
        public string levelFile;
        public List<string> objects;
        public bool valid;
    }

    private static Serialization _I;
    public static Serialization I
    {
        get
        {
            if (_I == null) { _I = GameObject.FindObjectOfType<Serialization>(); }
            return _I;
        }
    }

    public string directory;
    /// <summary>
    /// Set by LoadLevel and read by SaveLevel to choose the target path.
    /// </summary>
    public string currentLevelFile;
    public SaveFile[] saveFiles;

    public void Start()
    {
        directory = Application.persistentDataPath + "/Levels";

        if (!Directory.Exists(directory))
        {
            Directory.CreateDirectory(directory);
        }
    }

    public bool LevelExists(string s)
    {
        // The name maps straight to a path. For example, Course1 checks Levels/Course1.txt.
        string file = directory + "/" + s + ".txt";

        return File.Exists(file);
    }

    public void ProcessFiles()
    {
        // The path is rebuilt here so this method works even if Start has not run yet.
        directory = Application.persistentDataPath + "/Levels";

        if (!Directory.Exists(directory))
            Directory.CreateDirectory(directory);
        string[] files = Directory.GetFiles(directory, "*.txt");
        // The array is replaced, so names and lines loaded earlier are dropped.
        saveFiles = new SaveFile[files.Length];
        for (int i = 0; i < files.Length; i++)
        {
            saveFiles[i].levelFile = files[i];
            saveFiles[i].valid = LoadLevelInfo(files[i]);
        }
    }
    private bool LoadLevelInfo(string filePath)
    {
        int i = 0;
        try
        {
            using (StreamReader sr = new StreamReader(filePath))
            {
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    if (i == 0)
                    {
                        //name
                    }
                    else
                    {
                        //object
                        string[] values = line.Split(',');
                        // The ten fields are prefab index, position xyz, rotation xyz and scale
                        // xyz.
                        if (values.Length != 10)
                        {
                            print("Invalid File");
                            return false;
                        }
                    }
                    i++;
                }
                if (i == 0)
                {
                    print("Empty File");
                    return false;
                }
            }
        }
        catch (System.Exception e)
        {
            print("The file could not be read: " + e.Message);
            return false;
        }
        return true;
    }

    public List<string> LoadLevel(int i)
    {
        // This is set before the validity check, so selecting any file changes where SaveLevel
        // writes.
        currentLevelFile = saveFiles[i].levelFile;
        if (!saveFiles[i].valid)
            return null;
        List<string> objects = new List<string>();
        try
        {
            using (StreamReader sr = new StreamReader(currentLevelFile))
            {
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    objects.Add(line);
                }
            }
        }
        catch (System.Exception e)
        {
            print("The file(" + currentLevelFile + ") could not be read: " + e.Message);
        }
        saveFiles[i].levelName = objects[0];
        saveFiles[i].objects = objects;
        return objects;
    }

    public void SaveLevel(string name,List<GameObject> objects)
    {
        string file;
         // An empty currentLevelFile means a new level, so the path is built from the name.
         if(currentLevelFile==string.Empty)
            file = directory + "/" + name + ".txt";
        else
            file = currentLevelFile;
            

        if (!File.Exists(file))
        {
            File.CreateText(file).Close();
        }
        // Existing contents are cleared, then the whole level is rewritten.
        File.WriteAllText(file, string.Empty);
        using (StreamWriter sw = new StreamWriter(file))
        {
            sw.WriteLine(name);
            foreach (GameObject go in objects)
            {
                // Invariant culture keeps a period as the decimal point, so commas only separate
                // fields, matching the invariant float.Parse calls that read them back.
                string p = go.transform.position.x.ToString(CultureInfo.InvariantCulture) + "," + go.transform.position.y.ToString(CultureInfo.InvariantCulture) + "," + go.transform.position.z.ToString(CultureInfo.InvariantCulture);
                string r = go.transform.localEulerAngles.x.ToString(CultureInfo.InvariantCulture) + "," + go.transform.localEulerAngles.y.ToString(CultureInfo.InvariantCulture) + "," + go.transform.localEulerAngles.z.ToString(CultureInfo.InvariantCulture);
                string s = go.transform.localScale.x.ToString(CultureInfo.InvariantCulture) + "," + go.transform.localScale.y.ToString(CultureInfo.InvariantCulture) + "," + go.transform.localScale.z.ToString(CultureInfo.InvariantCulture);

                // Every saved object needs an ObjectInfo, whose prefabIndex leads the line. For
                // example: 2,0,0,5,0,90,0,1,1,1.
                string o = go.GetComponent<ObjectInfo>().prefabIndex + "," + p + "," + r + "," + s;
                sw.WriteLine(o);
            }
        }
    }
}
