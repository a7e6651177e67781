/*
 * Tracks one golf round through static fields shared by all scripts (playing, isInHole, noOfHits,
 * shotsLeft, instance) and reports changes to sibling components with SendMessage. Start resets
 * the counters, HitBall counts each shot, and Update calls Cleared once isInHole is set during
 * play. Outside the level editor, Cleared ends play, saves progress and credits, then shows the
 * cleared menu; GameOver ends play and shows its own menu. EndGame hides the camera and shooter,
 * which ContinueGame re-shows along with four more allowed hits.
 */
using System;
[System.Serializable]
public class GolfGameManager : UnityEngine.MonoBehaviour
{
    public virtual void Awake() {
        GolfGameManager.instance = this;
    }

    public virtual void Start() {
        GolfGameManager.playing = true;
        GolfGameManager.isInHole = false;
        GolfGameManager.noOfHits = 0;
        this.gameObject.SendMessage("AddMenuIngame");
        // noOfHits was just zeroed, so maxHits equals the shots left here.
        this.gameObject.SendMessage("SetShotsLeft", this.maxHits);
        GolfGameManager.shotsLeft = this.maxHits - GolfGameManager.noOfHits;
    }

    public virtual void ContinueGame() {
        GolfGameManager.playing = true;
        this.cameraGO.SetActive(true);
        this.shootGO.SetActive(true);
        // Each continue adds four hits, e.g. maxHits 5 and noOfHits 5 become maxHits 9 with 4
        // shots left.
        this.maxHits = this.maxHits + 4;
        GolfGameManager.shotsLeft = this.maxHits - GolfGameManager.noOfHits;
        UnityEngine.Time.timeScale = 1;
        this.gameObject.SendMessage("AddMenuIngame");
        this.gameObject.SendMessage("SetShotsLeft", GolfGameManager.shotsLeft);
    }

    public virtual void ResetGame() {
        // Start zeroes hits but leaves maxHits as raised by earlier continues.
        this.Start();
    }

    public virtual void SetupBall() {
        this.gameObject.SendMessage("SetBallSkin");
    }

    public virtual void Update() {
        // EndGame clears playing, so this fires once per clear, but in the LevelEditor scene
        // playing stays true and Cleared repeats each frame.
        if (GolfGameManager.isInHole && GolfGameManager.playing) {
            this.Cleared();
        }
    }

    public virtual void HitBall() {
        GolfGameManager.noOfHits = GolfGameManager.noOfHits + 1;
        GolfGameManager.shotsLeft = this.maxHits - GolfGameManager.noOfHits;
        this.gameObject.SendMessage("SetShotsLeft", GolfGameManager.shotsLeft);
    }

    public virtual void EndGame() {
        GolfGameManager.playing = false;
        // Find only returns active objects, and the found references are stored so ContinueGame
        // can reactivate them.
        this.cameraGO = UnityEngine.GameObject.Find("Camera");
        if (this.cameraGO != null) {
            this.cameraGO.SetActive(false);
        }
        this.shootGO = UnityEngine.GameObject.Find("Shoot");
        if (this.shootGO != null) {
            this.shootGO.SetActive(false);
        }
        UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("CrossPromo", typeof(UnityEngine.GameObject)));
        UnityEngine.GameObject music = UnityEngine.GameObject.Find("Music(Clone)");
        if (music != null) {
            music.SendMessage("Interstitial");
        }
        this.gameObject.SendMessage("RemoveMenuIngame");
    }

    public virtual void Cleared() {
        if (UnityEngine.Application.loadedLevelName == "LevelEditor") {
            this.gameObject.SendMessage("ClearedEditor", GolfGameManager.noOfHits);
        } else {
            this.EndGame();
            // Keeps the highest cleared build index, so replaying an earlier level never lowers
            // it.
            if (UnityEngine.PlayerPrefs.GetInt("level") < UnityEngine.Application.loadedLevel) {
                UnityEngine.PlayerPrefs.SetInt("level", UnityEngine.Application.loadedLevel);
            }
            int credits = UnityEngine.PlayerPrefs.GetInt("Credits");
            // The reward scales with build index, e.g. level 3 adds 300 credits.
            credits = credits + UnityEngine.Application.loadedLevel * 100;
            UnityEngine.PlayerPrefs.SetInt("Credits", credits);
            this.gameObject.SendMessage("AddMenuCleared");
        }
    }

    public virtual void GameOver() {
        this.EndGame();
        this.gameObject.SendMessage("AddMenuGameOver");
    }

    // Script exec root
    public virtual void Main() {
    }

    public int maxHits;
    [System.NonSerialized]
    public static int noOfHits;
    [System.NonSerialized]
    public static int shotsLeft;
    [System.NonSerialized]
    public static bool isInHole;
    [System.NonSerialized]
    public static bool playing;
    [System.NonSerialized]
    public static GolfGameManager instance;
    public UnityEngine.GameObject cameraGO;
    public UnityEngine.GameObject shootGO;
}
