/*
 * Builds the level list screen. For each saved file it clones the row template and fills in the
 * row's index, path, name and lines, then hides the template. Picking a row previews that level by
 * instantiating its objects and enables Play and Delete. Play hands the lines and name to Utility
 * and loads the editor scene. Delete removes the preview, the row and the file.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class UILevelEditorMenu : MonoBehaviour
{
    private static UILevelEditorMenu _I;
    public static UILevelEditorMenu I
    {
        get
        {
            if (_I == null) { _I = GameObject.FindObjectOfType<UILevelEditorMenu>(); }
            return _I;
        }
    }

    public GameObject selectLevelPrefab;
    public Button btnPlay;
    public Button btnDelete;
    public GameObject createHint;

    UISelectLevel selectedLevel;
    List<GameObject> previewObjects;
	// Use this for initialization
	void Start ()
    {
        // This must run first because it fills saveFiles, which the loop reads.
        Serialization.I.ProcessFiles();
	    for(int i=0;i< Serialization.I.saveFiles.Length;i++)
        {
            UISelectLevel selectObj = Instantiate(selectLevelPrefab).GetComponent<UISelectLevel>();
            // Clones go under the template's parent, and their scale is reset to 1 after
            // reparenting.
            selectObj.transform.SetParent(selectLevelPrefab.transform.parent);
            selectObj.GetComponent<RectTransform>().localScale = Vector3.one;

            selectObj.index = i;
            selectObj.file = Serialization.I.saveFiles[i].levelFile;
            selectObj.txtLevelName.text = selectObj.name;
            // Reads the file so the row can show its stored name and keep its lines.
            Serialization.I.LoadLevel(i);
            selectObj.txtLevelName.text = selectObj.name = Serialization.I.saveFiles[i].levelName;
            selectObj.objects = Serialization.I.saveFiles[i].objects;
        }
        // The hint shows only when there are no level files.
        createHint.SetActive(Serialization.I.saveFiles.Length == 0);
        // The template is hidden after cloning, so clones made while it was active remain active.
        selectLevelPrefab.SetActive(false);

        btnPlay.interactable = btnDelete.interactable = false;

        // Cleared so that opening the editor through NewCourse starts without a previous level's
        // lines.
        Utility.instance.levelEditorObjects = null;
	}

    public void LoadMainMenu()
    {
        Application.LoadLevel("MainMenu");
    }

    public void SelectLevel(UISelectLevel sL)
    {
        selectedLevel = sL;
        PreviewLevel(sL);
        btnPlay.interactable = btnDelete.interactable = true;
    }

    public void PlaySelectedLevel()
    {
        // Passed through Utility so the editor scene can read them after the load.
        Utility.instance.levelEditorObjects = selectedLevel.objects;
        Utility.instance.levelEditorName = selectedLevel.name;
        Application.LoadLevel("LevelEditor");
    }

    public void DeleteSelectedLevel()
    {
        if (previewObjects != null)
        {
            foreach (GameObject go in previewObjects)
            {
                Destroy(go);
            }
        }
            

        // Both the row and its file are removed. Clearing selectedLevel leaves Play and Delete
        // disabled until another row is picked.
        Destroy(selectedLevel.gameObject);

        System.IO.File.Delete(selectedLevel.file);
        selectedLevel = null;

        btnPlay.interactable = btnDelete.interactable = false;
    }

    public void NewCourse()
    {
        Application.LoadLevel("LevelEditor");
    }

    public void PreviewLevel(UISelectLevel sL)
    {
        if(previewObjects == null)
        {
            previewObjects = new List<GameObject>();
        }

        foreach (GameObject go in previewObjects)
        {
            Destroy(go);
        }

        try
        {
            for(int i=1;i<sL.objects.Count;i++)
            {
                string[] values = sL.objects[i].Split(',');
                // values[0] indexes the LevelObjects prefabs, 1 to 3 are position and 4 to 6 are
                // Euler rotation, parsed with invariant culture to match SaveLevel.
                GameObject go = Instantiate(LevelObjects.I.prefabs[int.Parse(values[0])],
                                                new Vector3(float.Parse(values[1], CultureInfo.InvariantCulture), float.Parse(values[2], CultureInfo.InvariantCulture), float.Parse(values[3], CultureInfo.InvariantCulture)),
                                                Quaternion.Euler(new Vector3(float.Parse(values[4], CultureInfo.InvariantCulture), float.Parse(values[5], CultureInfo.InvariantCulture), float.Parse(values[6], CultureInfo.InvariantCulture)))) as GameObject;
                go.transform.localScale = new Vector3(float.Parse(values[7], CultureInfo.InvariantCulture), float.Parse(values[8], CultureInfo.InvariantCulture), float.Parse(values[9], CultureInfo.InvariantCulture));
                // Obstacles are switched off and the Part component is removed, so the preview
                // copy keeps its mesh without Part behaviour.
                if(go.GetComponent<Part>() != null)
                {
                    go.GetComponent<Part>().DeactivateObstacles();
                    Destroy(go.GetComponent<Part>());
                }

                previewObjects.Add(go);
            }
        }
        catch (System.Exception e)
        {
            // A bad line stops the preview at that point, and objects already placed stay.
            print("Error previewing Level: " + e.Message);
        }
        
    }

}
