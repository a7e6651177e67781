/*
 * Tests the golf game through the test engine. OpenHole builds a hole scene with a game manager, a
 * ball, a trigger hole at x = 10 and the camera and shoot objects. Each test then calls the
 * manager directly or moves the ball onto the hole with Putt. It checks PlayerPrefs, static
 * manager state, the ad counter and the GUI text the last frame drew.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class GolfTests : EngineTest
{
    GolfGameManager gm;
    GameObject ball, cameraObject, shoot;

    /// <summary>A hole as its scene joins it, at index 3 of the scene list, after the main menu has made "Music(Clone)".</summary>
    void OpenHole(string name)
    {
        // These three empty scenes come before the opened one, which puts it at index 3 of the
        // scene list.
        Engine.AddScene("MainMenu", () => { });
        Engine.AddScene("Hole 1", () => { });
        Engine.AddScene("Hole 2", () => { });
        // Creating the Music prefab with a Utility here gives Utility.instance a value, which the
        // skin test later uses through selectedObject.
        Object.Instantiate(Engine.Prefab("Music", typeof(Utility)));
        // Registering CrossPromo lets clearing the hole create "CrossPromo(Clone)", which the
        // round test expects exactly once.
        Engine.Register("CrossPromo", Engine.Prefab("CrossPromo"));
        Open(name, () =>
        {
            gm = new GameObject("GameManager", typeof(GolfGameManager), typeof(GolfMenu), typeof(BallSkinChanger)).GetComponent<GolfGameManager>();
            // Five hits is what makes the first label read "Shots left: 5".
            gm.maxHits = 5;
            ball = new GameObject("Ball", typeof(SphereCollider), typeof(Rigidbody), typeof(MeshFilter), typeof(MeshRenderer)) { tag = "ball" };
            GameObject hole = new GameObject("Hole", typeof(SphereCollider), typeof(Hole));
            hole.GetComponent<SphereCollider>().isTrigger = true;
            hole.transform.position = new Vector3(10, 0, 0);
            cameraObject = new GameObject("Camera");
            shoot = new GameObject("Shoot");
        });
    }

    /// <summary>
    /// Moves the ball onto the hole trigger at (10, 0, 0) and runs three frames, so the trigger and
    /// its effects have run before anything is asserted.
    /// </summary>
    void Putt()
    {
        ball.transform.position = new Vector3(10, 0, 0);
        Engine.Frame();
        Engine.Frame();
        Engine.Frame();
    }

    /// <summary>
    /// Worked cases: a stored level of 1 becomes 3 after the hole at index 3 is cleared, while 7
    /// stays 7, so clearing never lowers the saved level.
    /// </summary>
    [Theory]
    [InlineData(1, 3)]
    [InlineData(7, 7)]
    public void ARoundEndsInTheHoleOnce(int levelBefore, int levelAfter)
    {
        PlayerPrefs.SetInt("level", levelBefore);
        PlayerPrefs.SetInt("Credits", 50);
        OpenHole("Hole 3");
        Assert.Contains("label Shots left: 5", Engine.Drawn);
        gm.HitBall();
        gm.HitBall();
        Engine.Frame();
        Assert.Contains("label Shots left: 3", Engine.Drawn);

        Putt();
        Assert.Equal(levelAfter, PlayerPrefs.GetInt("level"));
        // Two hits out of five leave three shots, and credits go from 50 to 350.
        Assert.Equal(350, PlayerPrefs.GetInt("Credits"));
        // Clearing the hole turns off both the camera and the shoot objects.
        Assert.False(cameraObject.activeSelf || shoot.activeSelf);
        Assert.Single(GameObject.FindGameObjectsWithTag("Untagged"), g => g.name == "CrossPromo(Clone)");
        Assert.Equal(1, Advertisement.shown);
        Assert.DoesNotContain(Engine.Drawn, d => d.StartsWith("label Shots left"));
        Assert.Contains("label Hole cleared", Engine.Drawn);
        Assert.Contains(Engine.Drawn, d => d.StartsWith("button Next at"));
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Error"));
    }

    [Fact]
    public void ContinueAfterGameOverGivesFourMoreShots()
    {
        OpenHole("Hole 3");
        // Five hits use up maxHits, and GameOver is then called directly.
        for (int i = 0; i < 5; i++) gm.HitBall();
        gm.GameOver();
        Engine.Frame();
        Assert.Contains("label Out of shots", Engine.Drawn);
        Assert.False(cameraObject.activeSelf);

        // Continue sets shotsLeft to 4, not back to maxHits, and turns the camera and shoot
        // objects back on.
        ClickButton("Continue");
        Assert.Equal(4, GolfGameManager.shotsLeft);
        Assert.True(cameraObject.activeSelf && shoot.activeSelf);
        Engine.Frame();
        Assert.Contains("label Shots left: 4", Engine.Drawn);
        Assert.DoesNotContain("label Out of shots", Engine.Drawn);
    }

    [Fact]
    public void InTheLevelEditorTheHoleReportsTheShotsOnceAndRetryRestarts()
    {
        // In the LevelEditor scene, clearing the hole reports the shot count and stops play
        // without showing an ad.
        OpenHole("LevelEditor");
        gm.HitBall();
        gm.HitBall();
        Putt();
        Assert.Contains("label Cleared in 2 shots", Engine.Drawn);
        Assert.False(GolfGameManager.playing);
        Assert.Equal(0, Advertisement.shown);

        ClickButton("Retry");
        // ClickButton already runs one frame, and this extra one comes before the redrawn labels
        // are checked.
        Engine.Frame();
        Assert.True(GolfGameManager.playing);
        Assert.Contains("label Shots left: 5", Engine.Drawn);
        Assert.DoesNotContain(Engine.Drawn, d => d.StartsWith("label Cleared"));
    }

    [Fact]
    public void TheWindZonePushesAlongItsIndicatorAndHidesIt()
    {
        Rigidbody body = null;
        GameObject indicator = null;
        Open("Windy", () =>
        {
            indicator = new GameObject("Wind", typeof(MeshRenderer));
            // A 90° yaw turns the indicator's forward from +z to +x, so the push should show in x
            // with almost nothing in z.
            indicator.transform.rotation = Quaternion.Euler(0, 90, 0);
            GameObject area = new GameObject("Zone", typeof(SphereCollider), typeof(zone));
            area.GetComponent<SphereCollider>().isTrigger = true;
            area.transform.localScale = new Vector3(20, 20, 20);
            area.GetComponent<zone>().windIndicator = indicator;
            area.GetComponent<zone>().windPower = 10;
            body = new GameObject("Ball", typeof(SphereCollider), typeof(Rigidbody)).GetComponent<Rigidbody>();
            // This collider has no Rigidbody and sits inside the zone; the error-log check shows
            // the zone copes with it.
            new GameObject("Post", typeof(SphereCollider));
        });
        Engine.Frame();
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Error"));
        Assert.False(indicator.GetComponent<Renderer>().enabled);
        Assert.True(body.velocity.x > 0.1f && System.Math.Abs(body.velocity.z) < 1e-4f);
    }

    [Fact]
    public void SetupBallDressesTheBallInTheChosenSkin()
    {
        OpenHole("Hole 3");
        gm.SetupBall();
        Assert.Equal(Vector3.one.ToString(), ball.transform.localScale.ToString());
        Assert.Equal(0.5f, ball.GetComponent<SphereCollider>().radius);

        GameObject skin = Engine.Prefab("Skin", typeof(MeshFilter), typeof(MeshRenderer));
        skin.GetComponent<MeshFilter>().mesh = new Mesh();
        skin.GetComponent<MeshRenderer>().material = new Material();
        // Utility.instance exists because of the Music prefab made in OpenHole.
        Utility.instance.selectedObject = skin;
        gm.SetupBall();
        Assert.Equal(new Vector3(2, 2, 2).ToString(), ball.transform.localScale.ToString());
        // With a skin chosen, the scale goes from 1 to 2 and the collider radius from 0.5 to
        // 0.045, and the ball shares the skin's mesh and material.
        Assert.Equal(0.045f, ball.GetComponent<SphereCollider>().radius);
        Assert.Same(skin.GetComponent<MeshFilter>().mesh, ball.GetComponent<MeshFilter>().mesh);
        Assert.Same(skin.GetComponent<MeshRenderer>().material, ball.GetComponent<MeshRenderer>().material);
    }
}
