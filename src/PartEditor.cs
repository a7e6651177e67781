/*
 * Runs the course editor: it owns the head of the Part chain, the current selection and the side
 * panels. Start may rebuild the chain from lines handed over through Utility.instance, linking the
 * parts in file order. Replacing, deleting and adding parts relink objectPrev and objectNext, and
 * then RedoCoursePlacement walks from start and snaps every piece to its predecessor. The
 * selection decides which panels show and which obstacle buttons exist.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class PartEditor : MonoBehaviour
{
    private static PartEditor _I;

    public GameObject addPartButton;
    
    public static PartEditor I
    {
        get
        {
            if (_I == null)
                _I = FindObjectOfType<PartEditor>();
            return _I;
        }
    }

    public Part start;

    private Part selected;

    public GameObject basePart;

    public Material mat_normal;
    public Material mat_selected;

    public GameObject panelParts;
    public GameObject panelObstacles;

    public GameObject obstaclePrefab;

    private List<GameObject> obstacleButtons;

    public InputField nameField;

    private void Awake()
    {
        _I = this;
        panelParts.SetActive(false);
        panelObstacles.SetActive(false);
    }

    /// <summary>
    /// A course handed over from the level list replaces the scene's own chain: its parts are linked
    /// in file order.
    /// </summary>
    private void Start()
    {
        List<string> lines = Utility.instance.levelEditorObjects;
        if (lines == null || lines.Count == 0) return;

        nameField.text = Utility.instance.levelEditorName;
        // Every part reachable from start is destroyed. Destroy is deferred to the end of the
        // frame, so reading p.objectNext afterwards still works.
        for (Part p = start; p != null; p = p.objectNext) Destroy(p.gameObject);
        start = null;

        // Line 0 is the name; each later line is the prefab index, position, Euler rotation and scale.
        Part last = null;
        for (int i = 1; i < lines.Count; i++)
        {
            // Every field is parsed as a float, including the prefab index, and v[0] is cast back
            // to int below.
            float[] v = System.Array.ConvertAll(lines[i].Split(','), f => float.Parse(f, CultureInfo.InvariantCulture));
            GameObject g = Instantiate(LevelObjects.I.prefabs[(int)v[0]], new Vector3(v[1], v[2], v[3]), Quaternion.Euler(v[4], v[5], v[6])) as GameObject;
            g.transform.localScale = new Vector3(v[7], v[8], v[9]);

            Part p = g.GetComponent<Part>();
            if (last == null) start = p;
            else
            {
                last.objectNext = p;
                p.objectPrev = last;
            }
            last = p;
        }
        RedoCoursePlacement();
    }

    /// <summary>
    /// The editor's Save button: writes the chain from start under the name in the name field.
    /// </summary>
    public void SaveCourse()
    {
        List<GameObject> objects = new List<GameObject>();
        for (Part p = start; p != null; p = p.objectNext) objects.Add(p.gameObject);
        Serialization.I.SaveLevel(nameField.text, objects);
    }

    /// <summary>
    /// The selected part needs both neighbours, since each is relinked to the new part before
    /// DestroyImmediate removes the old one.
    /// </summary>
    public void ReplaceSelectedWith(GameObject n)
    {
        if (selected == null) return;

        GameObject g = Instantiate(n);

        Part p = g.GetComponent<Part>();
        selected.objectNext.objectPrev = p;
        p.objectNext = selected.objectNext;

        selected.objectPrev.objectNext = p;
        p.objectPrev = selected.objectPrev;

        DestroyImmediate(selected.gameObject);

        selected = p;
        SetSelected(selected);

        RedoCoursePlacement();
    }

    public void SetSelected(Part p)
    {
        if (selected != null) selected.Selected(false);

        selected = p;

        selected.Selected(true);

        panelParts.SetActive(selected.canChange);
        panelObstacles.SetActive(selected.obstacles.Length > 0);

        if (obstacleButtons == null) obstacleButtons = new List<GameObject>();

        // Old buttons are destroyed and one button per obstacle is cloned from obstaclePrefab into
        // its parent. The scale is reset to one because SetParent keeps world scale by default.
        for (int i = 0; i < obstacleButtons.Count; i++)
        {
            Destroy(obstacleButtons[i]);
        }
        obstacleButtons.Clear();

        for (int i = 0; i < selected.obstacles.Length; i ++)
        {
            GameObject g = Instantiate(obstaclePrefab);
            g.SetActive(true);
            g.transform.SetParent(obstaclePrefab.transform.parent);
            g.GetComponent<RectTransform>().localScale = Vector3.one;
            g.GetComponent<UISetObstacleButton>().prefab = selected.obstacles[i];

            obstacleButtons.Add(g);
        }
    }

    public void Deselect()
    {
        if (selected != null)
        {
            selected.Selected(false);

            panelParts.SetActive(false);
            panelObstacles.SetActive(false);
        }
        selected = null;
    }

    public void SetObstacle()
    {
        // Hides every obstacle of the selected part; selected must be set.
        for (int i = 0; i < selected.obstacles.Length; i++)
        {
            selected.obstacles[i].SetActive(false);
        }
    }

    public void DeleteSelected()
    {
        if (selected == null || !selected.canDelete) return;

        // Deleting needs both neighbours present. The chain is closed around the removed part
        // before it is destroyed.
        Part p = selected.objectPrev;
        Part n = selected.objectNext;

        p.objectNext = n;
        n.objectPrev = p;

        Destroy(selected.gameObject);

        panelParts.SetActive(false);
        panelObstacles.SetActive(false);

        RedoCoursePlacement();
    }

    public void RedoCoursePlacement()
    {
        // Walking forward from start matters, because each part is placed from its predecessor,
        // which this pass has already placed.
        Part p = start;

        while(p != null)
        {
            if(p.objectPrev != null)
            {
                p.Set(p.objectPrev);
            }
            p = p.objectNext;
        }
    }
}
