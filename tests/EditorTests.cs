/*
 * Tests the level editor and its course list on two scenes that Scenes registers. Both scenes hold
 * a LevelObjects with the Straight and Curve prefabs, whose connectors lie one unit behind and one
 * unit ahead. The editor scene also has a camera looking down from 10 units up, a PartSelector,
 * the panels and buttons that PartEditor is given, and a chain of three straight parts linked
 * through objectPrev and objectNext. Each test loads a scene, runs frames, and acts through
 * buttons, SendMessage or direct calls. It then checks the chain, the part positions, the panels
 * and the course files under dir/Levels.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EditorTests : EngineTest
{
    GameObject[] parts;
    PartEditor editor;
    UILevelEditorMenu menu;

    /// <summary>A part: connectors one unit behind and ahead (the curve's turns right), an obstacle, ObjectInfo and a collider.</summary>
    GameObject PartPrefab(string name, int index)
    {
        GameObject g = Engine.Prefab(name, typeof(SphereCollider), typeof(MeshRenderer), typeof(ObjectInfo), typeof(Part));
        g.tag = "Part";
        g.GetComponent<ObjectInfo>().prefabIndex = index;
        Part part = g.GetComponent<Part>();
        part.connectorPrev = Child(g, "Prev", new Vector3(0, 0, -1)).transform;
        part.connectorNext = Child(g, "Next", new Vector3(0, 0, 1)).transform;
        part.connectorNext.localEulerAngles = new Vector3(0, 90 * index, 0);
        part.obstacles = new[] { Child(g, "Obstacle", Vector3.zero, typeof(ObjectInfo)) };
        return g;
    }

    /// <summary>
    /// The parent is set before the local position, because SetParent keeps the world position; in
    /// this order at ends up relative to the parent.
    /// </summary>
    static GameObject Child(GameObject parent, string name, Vector3 at, params System.Type[] types)
    {
        GameObject g = new GameObject(name, types);
        g.transform.SetParent(parent.transform);
        g.transform.localPosition = at;
        return g;
    }

    /// <summary>
    /// Appending RectTransform makes the GameObject constructor use a RectTransform as the object's
    /// transform. T and any extra types become ordinary components.
    /// </summary>
    static T Add<T>(string name, GameObject parent = null, params System.Type[] more) where T : Component
    {
        GameObject g = new GameObject(name, more.Append(typeof(T)).Append(typeof(RectTransform)).ToArray());
        if (parent != null) g.transform.SetParent(parent.transform);
        return g.GetComponent<T>();
    }

    void Scenes()
    {
        Object.Instantiate(Engine.Prefab("Music", typeof(Utility)));
        parts = new[] { PartPrefab("Straight", 0), PartPrefab("Curve", 1) };
        // The add-part prefab holds a Button child named Add. EditingTheChain reaches a copy's
        // Button two levels under chain[0]'s next connector.
        GameObject addButton = Engine.Prefab("AddPart");
        Child(addButton, "Add", Vector3.zero, typeof(Button));
        Engine.AddScene("LevelEditorMenu", () =>
        {
            // Both scenes get the same two prefabs, so a part's prefabIndex (0 Straight, 1 Curve)
            // picks the same prefab in the list and in the editor.
            new GameObject("Levels", typeof(Serialization), typeof(LevelObjects)).GetComponent<LevelObjects>().prefabs = parts;
            UISelectLevel entry = Add<UISelectLevel>("Entry", new GameObject("List"));
            entry.txtLevelName = Add<Text>("Label", entry.gameObject);
            menu = Add<UILevelEditorMenu>("Menu");
            menu.selectLevelPrefab = entry.gameObject;
            menu.btnPlay = Add<Button>("Play");
            menu.btnDelete = Add<Button>("Delete");
            menu.createHint = new GameObject("Hint");
        });
        Engine.AddScene("LevelEditor", () =>
        {
            new GameObject("Levels", typeof(Serialization), typeof(LevelObjects)).GetComponent<LevelObjects>().prefabs = parts;
            Transform cam = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" }.transform;
            cam.position = new Vector3(0, 10, 0);
            cam.rotation = Quaternion.Euler(90, 0, 0);
            new GameObject("Selector", typeof(PartSelector));
            editor = Add<PartEditor>("Editor");
            editor.addPartButton = addButton;
            editor.basePart = parts[0];
            editor.panelParts = new GameObject("PanelParts");
            editor.panelObstacles = new GameObject("PanelObstacles");
            editor.obstaclePrefab = Add<UISetObstacleButton>("ObstacleButton", editor.panelObstacles, typeof(Image)).gameObject;
            editor.obstaclePrefab.tag = "ObstacleButton";
            // The obstacle button template is tagged and left inactive; after a part is selected,
            // exactly one ObstacleButton must be found.
            editor.obstaclePrefab.SetActive(false);
            Add<UISetPartButton>("CurveButton", editor.panelParts, typeof(Image)).prefab = parts[1];
            editor.nameField = Add<UIInputFieldCaretFix>("Name").GetComponent<InputField>();
            Part[] chain = Enumerable.Range(0, 3).Select(i => Object.Instantiate(parts[0]).GetComponent<Part>()).ToArray();
            // Links each neighbour pair both ways. For example, i = 1 sets chain[0].objectNext to
            // chain[1] and chain[1].objectPrev to chain[0].
            for (int i = 1; i < 3; i++) (chain[i - 1].objectNext, chain[i].objectPrev) = (chain[i], chain[i - 1]);
            editor.start = chain[0];
        });
    }

    /// <summary>
    /// Follows objectNext from p to the end of the chain. A null p gives an empty array, and a
    /// chain that loops back would recurse without end.
    /// </summary>
    static Part[] Chain(Part p) => p == null ? new Part[0] : new[] { p }.Concat(Chain(p.objectNext)).ToArray();

    void Level(string file, string lines) => File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(dir, "Levels")).FullName, file), lines);

    [Fact]
    public void EditingTheChain()
    {
        Scenes();
        Application.LoadLevel("LevelEditor");
        Engine.Frame();
        Engine.Frame();
        Part[] chain = Chain(editor.start);
        Engine.Frame(() => chain[0].connectorNext.GetChild(0).GetChild(0).GetComponent<Button>().onClick.Invoke());
        Part added = chain[0].objectNext;
        Assert.Equal("Straight(Clone)", added.name);
        Assert.Same(chain[1], added.objectNext);
        // Straight parts span two units between connectors, so after the insert four straights sit
        // at z 0, 2, 4 and 6, with chain[2] at 6.
        Assert.Equal(new Vector3(0, 0, 6).ToString(), chain[2].transform.position.ToString());

        // The click lies 2 × 60 pixels above (500, 300) and is expected to select the added part
        // at z = 2. Its obstacle is the one that SetObstacle then turns on.
        Engine.Click(500, 300 + 2 * 60);
        Engine.Frame();
        Assert.True(editor.panelParts.activeSelf && editor.panelObstacles.activeSelf);
        GameObject[] obstacleButtons = GameObject.FindGameObjectsWithTag("ObstacleButton");
        Assert.Single(obstacleButtons);
        Engine.Frame(() => obstacleButtons[0].SendMessage("SetObstacle"));
        Assert.True(added.obstacles[0].activeSelf);
        Assert.False(chain[1].obstacles[0].activeSelf);

        Engine.Frame(() => GameObject.Find("CurveButton").SendMessage("SetSelectedPart"));
        Part curve = chain[0].objectNext;
        Assert.Equal("Curve(Clone)", curve.name);
        Assert.Same(curve, chain[1].objectPrev);
        Assert.Same(chain[1], curve.objectNext);
        // The curve sits at (0,0,2) with its front connector at (0,0,3), turned 90° right. The
        // next straight's back connector is then one unit to its left, so it lands at (1,0,3).
        Assert.Equal(new Vector3(1, 0, 3).ToString(), chain[1].transform.position.ToString());

        curve.canDelete = false;
        Engine.Frame(() => editor.DeleteSelected());
        Assert.Same(curve, chain[0].objectNext);
        curve.canDelete = true;
        Engine.Frame(() => editor.DeleteSelected());
        Assert.Same(chain[1], chain[0].objectNext);
        Assert.Same(chain[0], chain[1].objectPrev);
        // This uses Object's == overload, which is true once the curve has been destroyed.
        Assert.True(curve == null);
        editor.Deselect();
        Assert.False(editor.panelParts.activeSelf || editor.panelObstacles.activeSelf);
    }

    [Fact]
    public void TheListShowsPreviewsAndDeletesSavedCourses()
    {
        Level("a.txt", "Course A\n1,0,0,0,0,0,0,1,1,1\n0,0,0,2,0,0,0,1,1,1\n");
        Level("b.txt", "Course B\n0,0,0,0,0,0,0,1,1,1\n");
        // A course file holds the name, then one line of ten numbers per part: first the prefab
        // index, then the position. c.txt has only two numbers, yet the other courses must still
        // be listed.
        Level("c.txt", "Broken\n0,0\n");
        Scenes();
        Application.LoadLevel("LevelEditorMenu");
        Engine.Frame();
        Engine.Frame();
        Assert.NotNull(GameObject.Find("Course A"));
        Assert.Equal("Course B", GameObject.Find("Course B").GetComponent<UISelectLevel>().txtLevelName.text);
        Assert.False(menu.createHint.activeSelf || menu.btnPlay.interactable || menu.btnDelete.interactable);

        Engine.Frame(() => GameObject.Find("Course A").SendMessage("PreviewLevel"));
        GameObject[] preview = GameObject.FindGameObjectsWithTag("Part");
        Assert.Equal(new[] { "Curve(Clone)", "Straight(Clone)" }, preview.Select(g => g.name));
        // A preview copies the parts in file order, Curve then Straight, but without their Part
        // components.
        Assert.All(preview, g => Assert.Null(g.GetComponent<Part>()));
        Assert.True(menu.btnPlay.interactable && menu.btnDelete.interactable);

        Engine.Frame(() => menu.DeleteSelectedLevel());
        Assert.False(File.Exists(Path.Combine(dir, "Levels", "a.txt")));
        Assert.Null(GameObject.Find("Course A"));
        Assert.Empty(GameObject.FindGameObjectsWithTag("Part"));
    }

    [Fact]
    public void ACoursePlayedFromTheListIsEditedAndSavedBackToTheList()
    {
        Level("a.txt", "Course A\n1,0,0,0.5,0,0,0,1,1,1\n0,0,0,2,0,0,0,1,1,1\n");
        // Under de-DE the comma is the decimal separator, so getting 0.5 back as 0.5 shows that
        // course numbers are parsed regardless of the current culture.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        Scenes();
        Application.LoadLevel("LevelEditorMenu");
        Engine.Frame();
        Engine.Frame(() => GameObject.Find("Course A").SendMessage("PreviewLevel"));
        Assert.Equal(0.5f, GameObject.FindGameObjectsWithTag("Part")[0].transform.position.z);
        Engine.Frame(() => menu.PlaySelectedLevel());
        Engine.Frame();
        Assert.Equal("LevelEditor", Application.loadedLevelName);
        Assert.Equal(new[] { "Curve(Clone)", "Straight(Clone)" }, Chain(editor.start).Select(p => p.name));
        // The curve starts at z = 0.5, so its front connector is at (0,0,1.5), turned 90° right;
        // the straight placed behind it on that connector sits at (1,0,1.5), not at the file's z =
        // 2.
        Assert.Equal(new Vector3(1, 0, 1.5f).ToString(), editor.start.objectNext.transform.position.ToString());
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Part").Length);
        Assert.Equal("Course A", editor.nameField.text);

        editor.nameField.text = "Course C";
        editor.SaveCourse();
        Application.LoadLevel("LevelEditorMenu");
        Engine.Frame();
        Engine.Frame();
        // SaveCourse names the file after the field's text and writes that name as its first line.
        Assert.Equal("Course C", File.ReadLines(Path.Combine(dir, "Levels", "Course C.txt")).First());
        Assert.NotNull(GameObject.Find("Course C"));

        Engine.Frame(() => menu.NewCourse());
        Engine.Frame();
        Assert.Equal(new[] { "Straight(Clone)", "Straight(Clone)", "Straight(Clone)" }, Chain(editor.start).Select(p => p.name));
    }
}

