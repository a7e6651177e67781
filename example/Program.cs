// The host's part, which the engine plays in the shipped game: builds each scene in code from the
// project's classes with blank art, runs frames and feeds typed input. Options: --data DIR
// (persistentDataPath), --promo URL (the cross-promo games list: a file:// address or a loopback
// http:// server; by default DIR/games.xml).
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

static class Program
{
    static string Option(string[] args, string name, string fallback) =>
        Array.IndexOf(args, name) is int i && i >= 0 && i + 1 < args.Length ? args[i + 1] : fallback;

    static T Make<T>(string name, Transform parent = null, params Type[] more) where T : Component
    {
        GameObject g = new GameObject(name, more.Append(typeof(T)).ToArray());
        if (parent != null) g.transform.SetParent(parent);
        return g.GetComponent<T>();
    }

    static GameObject At(GameObject g, float x, float y, float z)
    {
        g.transform.position = new Vector3(x, y, z);
        return g;
    }

    /// <summary>A track part: connectors one unit behind and ahead (turned by turn degrees), an obstacle.</summary>
    static GameObject Part(string name, int index, float turn)
    {
        GameObject g = Engine.Prefab(name, typeof(SphereCollider), typeof(MeshRenderer), typeof(ObjectInfo), typeof(Part));
        g.GetComponent<ObjectInfo>().prefabIndex = index;
        Part part = g.GetComponent<Part>();
        part.connectorPrev = At(Make<Transform>("Prev", g.transform).gameObject, 0, 0, -1).transform;
        part.connectorNext = At(Make<Transform>("Next", g.transform).gameObject, 0, 0, 1).transform;
        part.connectorNext.localEulerAngles = new Vector3(0, turn, 0);
        part.obstacles = new[] { Make<ObjectInfo>("Obstacle", g.transform).gameObject };
        return g;
    }

    static void Main(string[] args)
    {
        string data = Path.GetFullPath(Option(args, "--data", "data"));
        Directory.CreateDirectory(data);
        Application.persistentDataPath = data;
        string promo = Option(args, "--promo", "file://" + Path.Combine(data, "games.xml"));

        GameObject music = Engine.Prefab("Music", typeof(AudioSource), typeof(Utility));
        CrossPromoOldGUI crossPromo = Engine.Prefab("CrossPromo", typeof(CrossPromoOldGUI)).GetComponent<CrossPromoOldGUI>();
        crossPromo.crossPromoXMLUrlAndroid = crossPromo.crossPromoXMLUrlIOS = crossPromo.crossPromoXMLUrlWeb = promo;
        Engine.Register("CrossPromo", crossPromo.gameObject);
        Engine.Register("CoinPickUp", new AudioClip { name = "CoinPickUp" });
        GameObject[] parts = { Part("Straight", 0, 0), Part("Curve", 1, 90) };
        GameObject addPart = Engine.Prefab("AddPart");
        Make<Button>("Add", addPart.transform);

        Engine.AddScene("MainMenu", () => { if (Utility.instance == null) UnityEngine.Object.Instantiate(music); });
        Engine.AddScene("Hole", () =>
        {
            GolfGameManager gm = Make<GolfGameManager>("GameManager", null, typeof(GolfMenu), typeof(BallSkinChanger));
            gm.maxHits = 5;
            new GameObject("Ball", typeof(SphereCollider), typeof(Rigidbody), typeof(MeshFilter), typeof(MeshRenderer)) { tag = "ball" };
            At(Make<Hole>("Hole", null, typeof(SphereCollider)).gameObject, 0, 0, 10).GetComponent<SphereCollider>().isTrigger = true;
            zone wind = Make<zone>("Zone", null, typeof(SphereCollider));
            At(wind.gameObject, 0, 0, 5).GetComponent<SphereCollider>().isTrigger = true;
            wind.transform.localScale = new Vector3(4, 4, 4);
            wind.windPower = 2;
            wind.windIndicator = Make<MeshRenderer>("WindIndicator").gameObject;
            wind.windIndicator.transform.rotation = Quaternion.Euler(0, 90, 0);
            new GameObject("Camera", typeof(Camera));
            Make<Button>("Shoot").onClick.AddListener(gm.HitBall);
        });
        Engine.AddScene("CoinRound", () =>
        {
            Make<DGameManager>("GameManager").time = 60;
            new GameObject("Car", typeof(CarScript)) { tag = "car" };
            for (int i = 0; i < 3; i++) At(new GameObject("Coin" + i, typeof(SphereCollider)) { tag = "Coin" }, i * 5, 0, 0);
            new GameObject("MobileControls");
        });
        Engine.AddScene("LevelEditorMenu", () =>
        {
            Make<LevelObjects>("Levels", null, typeof(Serialization)).prefabs = parts;
            UISelectLevel entry = Make<UISelectLevel>("Entry", new GameObject("List").transform, typeof(RectTransform));
            entry.txtLevelName = Make<Text>("Label", entry.transform);
            entry.gameObject.tag = "LevelEntry";
            UILevelEditorMenu menu = Make<UILevelEditorMenu>("Menu");
            menu.selectLevelPrefab = entry.gameObject;
            menu.createHint = new GameObject("Hint");
            (menu.btnPlay = Make<Button>("Play")).onClick.AddListener(menu.PlaySelectedLevel);
            (menu.btnDelete = Make<Button>("Delete")).onClick.AddListener(menu.DeleteSelectedLevel);
            Make<Button>("NewCourse").onClick.AddListener(menu.NewCourse);
            Make<Button>("MainMenu").onClick.AddListener(menu.LoadMainMenu);
        });
        Engine.AddScene("LevelEditor", () =>
        {
            Make<LevelObjects>("Levels", null, typeof(Serialization)).prefabs = parts;
            CameraControl cam = Make<CameraControl>("Main Camera", null, typeof(Camera));
            cam.gameObject.tag = "MainCamera";
            cam.transform.position = new Vector3(0, 10, 0);
            cam.transform.rotation = Quaternion.Euler(90, 0, 0);
            cam.sensitivityMove = cam.sensitivityZoom = 5;
            cam.minMaxZoom = new Vector2(2, 10);
            cam.minSwipeDist = 2;
            new GameObject("Selector", typeof(PartSelector));
            PartEditor editor = Make<PartEditor>("Editor");
            (editor.addPartButton, editor.basePart) = (addPart, parts[0]);
            (editor.mat_normal, editor.mat_selected) = (new Material(), new Material());
            (editor.panelParts, editor.panelObstacles) = (new GameObject("PanelParts"), new GameObject("PanelObstacles"));
            editor.obstaclePrefab = Make<UISetObstacleButton>("ObstacleButton", editor.panelObstacles.transform, typeof(RectTransform), typeof(Image)).gameObject;
            editor.obstaclePrefab.SetActive(false);
            foreach (GameObject p in parts)
            {
                UISetPartButton b = Make<UISetPartButton>(p.name + "Button", editor.panelParts.transform, typeof(Image), typeof(Button));
                b.prefab = p;
                b.GetComponent<Button>().onClick.AddListener(b.SetSelectedPart);
            }
            editor.nameField = Make<UIInputFieldCaretFix>("Name").GetComponent<InputField>();
            Make<Button>("Save").onClick.AddListener(editor.SaveCourse);
            Part last = null;
            for (int i = 0; i < 3; i++)
            {
                Part p = UnityEngine.Object.Instantiate(parts[0]).GetComponent<Part>();
                if (last == null) editor.start = p;
                else (last.objectNext, p.objectPrev) = (p, last);
                last = p;
            }
            Make<GolfGameManager>("GameManager", null, typeof(GolfMenu)).maxHits = 5;
        });
        Engine.AddScene("Generator", () =>
        {
            GameObject rock = Engine.Prefab("Rock", typeof(SphereCollider));
            Make<LevelCreator>("Creator", null, typeof(Serialization)).prefabs = new[] { rock, parts[0] };
            SceneGenerator generator = Make<SceneGenerator>("Generator");
            generator.objects = new[] { new SceneGenerator.SceneObject { prefab = rock, perc = 0.5f, minCenterDistanceSqr = 9 } };
            generator.minMaxCorners = new Vector4(-10, -10, 10, 10);
            generator.check = 1;
        });

        Application.LoadLevel("MainMenu");
        Engine.Frame();
        Show();
        for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit";)
        {
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) continue;
            GameObject target = w.Length > 1 ? GameObject.Find(w[1]) : null;
            float F(int i) => float.Parse(w[i], System.Globalization.CultureInfo.InvariantCulture);
            try
            {
                switch (w[0])
                {
                    case "scene": Application.LoadLevel(w[1]); Engine.Frame(); Engine.Frame(); break;
                    case "frames": for (int i = int.Parse(w[1]); i > 0; i--) Engine.Frame(); break;
                    case "click": Engine.Click(F(1), F(2)); Engine.Frame(); break;
                    case "touch": Engine.Touch(Enumerable.Range(0, (w.Length - 1) / 2).Select(i => new Vector2(F(1 + 2 * i), F(2 + 2 * i))).ToArray()); Engine.Frame(); break;
                    case "press":
                        Button button = target.GetComponent<Button>();
                        Engine.Frame(() =>
                        {
                            if (button != null && button.interactable) button.onClick.Invoke();
                            target.GetComponent<ISelectHandler>()?.OnSelect(new BaseEventData());
                        });
                        break;
                    case "type": target.GetComponent<InputField>().text = string.Join(" ", w.Skip(2)); break;
                    case "send": Engine.Frame(() => { if (w.Length > 3) target.SendMessage(w[2], int.TryParse(w[3], out int n) ? n : w[3]); else target.SendMessage(w[2]); }); break;
                    case "move": target.transform.position = new Vector3(F(2), F(3), F(4)); Engine.Frame(); break;
                    default: Console.WriteLine("unknown command: " + w[0]); break;
                }
            }
            catch (Exception e) when (e is NullReferenceException || e is IndexOutOfRangeException || e is FormatException)
            {
                Console.WriteLine("cannot do that: " + line);
            }
            Show();
        }
    }

    static void Show()
    {
        Engine.Log.ForEach(Console.WriteLine);
        Engine.Log.Clear();
        Engine.Drawn.ForEach(d => Console.WriteLine("  gui: " + d));
        foreach (GameObject entry in GameObject.FindGameObjectsWithTag("LevelEntry")) Console.WriteLine("  list: " + entry.name);
    }
}
