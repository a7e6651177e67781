/*
 * Tests level files and scene generation. LevelCreator writes levels to a Levels folder under each
 * test's own persistentDataPath and reads them back through Serialization. Serialization marks
 * rows or files of the wrong shape as invalid. SceneGenerator places prefabs on a grid, keeping
 * them away from the centre and from colliders on the checked layer.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : EngineTest
{
    [Fact]
    public void LevelCreatorSavesAndLoadsTheSameObjects()
    {
        // German number formatting uses a comma as the decimal separator. The check that each row
        // still has ten comma-separated fields shows that numbers are written without the current
        // culture.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        LevelCreator creator = null;
        Open("Creator", () =>
        {
            creator = new GameObject("Level", typeof(Serialization), typeof(LevelCreator)).GetComponent<LevelCreator>();
            creator.prefabs = new[] { Engine.Prefab("Cube"), Engine.Prefab("Ball") };
        });

        creator.CreateLevel();
        List<GameObject> made = creator.objects;
        Assert.Equal(100, made.Count);
        creator.SaveLevel();
        // The file holds the level name on its first line, then one row per object, which gives
        // 101 lines for 100 objects.
        string[] lines = File.ReadAllLines(Path.Combine(dir, "Levels", "Test.txt"));
        Assert.Equal("Test", lines[0]);
        Assert.Equal(101, lines.Length);
        Assert.All(lines.Skip(1), l => Assert.Equal(10, l.Split(',').Length));

        creator.LoadLevel();
        // Loading destroys the old objects, and this frame lets that happen before they compare
        // equal to null.
        Engine.Frame();
        Assert.All(made, g => Assert.True(g == null));
        Assert.Equal(100, creator.objects.Count);
        for (int i = 0; i < 100; i++)
        {
            Transform was = made[i].transform, now = creator.objects[i].transform;
            Assert.Equal(made[i].name, creator.objects[i].name);
            Assert.Equal(was.position.ToString(), now.position.ToString());
            Assert.Equal(was.localScale.ToString(), now.localScale.ToString());
            // Rotations are compared by turning a sample vector, so a quaternion and its negation,
            // or small rounding from the saved text, still count as equal.
            Assert.True((was.rotation * new Vector3(1, 2, 3) - now.rotation * new Vector3(1, 2, 3)).magnitude < 0.01f);
        }
    }

    [Fact]
    public void SerializationRejectsAWrongRowAndAnEmptyFile()
    {
        Directory.CreateDirectory(Path.Combine(dir, "Levels"));
        File.WriteAllText(Path.Combine(dir, "Levels", "good.txt"), "Good\n0,1,2,3,0,90,0,1,1,1\n");
        // The bad file's second row has only three fields.
        File.WriteAllText(Path.Combine(dir, "Levels", "bad.txt"), "Bad\n0,1,2,3,0,90,0,1,1,1\n0,1,2\n");
        File.WriteAllText(Path.Combine(dir, "Levels", "empty.txt"), "");
        Serialization s = new GameObject("Serialization", typeof(Serialization)).GetComponent<Serialization>();

        s.ProcessFiles();
        // The order of saveFiles is not assumed, so each entry is found by its file name.
        Dictionary<string, int> index = s.saveFiles.Select((f, i) => (Path.GetFileName(f.levelFile), i)).ToDictionary(p => p.Item1, p => p.i);
        Assert.False(s.saveFiles[index["bad.txt"]].valid);
        Assert.False(s.saveFiles[index["empty.txt"]].valid);
        Assert.Null(s.LoadLevel(index["bad.txt"]));
        Assert.Null(s.LoadLevel(index["empty.txt"]));
        Assert.Equal("Good", s.LoadLevel(index["good.txt"])[0]);
    }

    [Fact]
    public void SceneGeneratorKeepsAwayFromTheCentreAndFromCheckedColliders()
    {
        SceneGenerator generator = null;
        Open("Generator", () =>
        {
            generator = new GameObject("Generator", typeof(SceneGenerator)).GetComponent<SceneGenerator>();
            GameObject tree = Engine.Prefab("Tree");
            tree.tag = "Tree";
            generator.objects = new[] { new SceneGenerator.SceneObject { prefab = tree, perc = 1, minCenterDistanceSqr = 4 } };
            generator.minMaxCorners = new Vector4(-3, -3, 3, 3);
            // Only layer 8 is checked, so the rock counts and the "Unchecked" collider at x = -3
            // does not.
            generator.check = 1 << 8;
            GameObject rock = new GameObject("Rock", typeof(SphereCollider)) { layer = 8 };
            rock.GetComponent<SphereCollider>().radius = 0.1f;
            rock.transform.position = new Vector3(3, 0, 0);
            new GameObject("Unchecked", typeof(SphereCollider)).transform.position = new Vector3(-3, 0, 0);
        });

        generator.Generate();
        GameObject[] trees = GameObject.FindGameObjectsWithTag("Tree");
        // 49 cells, less 9 within the centre distance and 8 within 2 units of the rock.
        Assert.Equal(32, trees.Length);
        Assert.All(trees, t =>
        {
            Vector3 p = t.transform.position;
            // No tree may lie inside the centre distance (squared distance 4) or near the rock.
            Assert.True(p.x * p.x + p.z * p.z >= 4 && (p - new Vector3(3, -0.8f, 0)).magnitude > 2.1f);
        });

        generator.Delete();
        // This frame lets the deletion of the generated trees take effect.
        Engine.Frame();
        Assert.Empty(GameObject.FindGameObjectsWithTag("Tree"));
    }
}
