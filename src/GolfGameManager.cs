using System;
[System.Serializable]
public class GolfGameManager : UnityEngine.MonoBehaviour
{
    public GolfGameManager() : base() {
    }

    /// <summary>
    /// Assigned in Awake so other scripts can reach the manager before any Start runs.
    /// </summary>
    public virtual void Awake() {
        GolfGameManager.instance = (GolfGameManager)this;
    }

    public virtual void Start() {
        GolfGameManager.playing = true;
        GolfGameManager.isInHole = false;
        GolfGameManager.noOfHits = (int)0;
        ((UnityEngine.Component)this).gameObject.SendMessage("AddMenuIngame");
        ((UnityEngine.Component)this).gameObject.SendMessage("SetShotsLeft", (object)(int)this.maxHits);
        GolfGameManager.shotsLeft = (int)(this.maxHits - GolfGameManager.noOfHits);
    }

    public virtual void ContinueGame() {
        GolfGameManager.playing = true;
        this.cameraGO.SetActive(true);
        this.shootGO.SetActive(true);
        // Each continue grants four more shots but keeps the hit count, so with maxHits 5 and 5
        // hits the player gets 4 left.
        this.maxHits = (int)(this.maxHits + 4);
        GolfGameManager.shotsLeft = (int)(this.maxHits - GolfGameManager.noOfHits);
        // Restores normal time in case the game-over screen paused it.
        UnityEngine.Time.timeScale = (float)1;
        ((UnityEngine.Component)this).gameObject.SendMessage("AddMenuIngame");
        ((UnityEngine.Component)this).gameObject.SendMessage("SetShotsLeft", (object)(int)GolfGameManager.shotsLeft);
    }

    public virtual void ResetGame() {
        // Resets only the static counters and flags; maxHits keeps any continue bonus.
        this.Start();
    }

    public virtual void SetupBall() {
        ((UnityEngine.Component)this).gameObject.SendMessage("SetBallSkin");
    }

    public virtual void Update() {
        // Runs every frame while both flags hold, and EndGame sets playing to false, so a hole
        // clears once per round outside the level editor.
        if (GolfGameManager.isInHole && GolfGameManager.playing) {
            this.Cleared();
        }
    }

    public virtual void HitBall() {
        GolfGameManager.noOfHits = (int)(GolfGameManager.noOfHits + 1);
        GolfGameManager.shotsLeft = (int)(this.maxHits - GolfGameManager.noOfHits);
        ((UnityEngine.Component)this).gameObject.SendMessage("SetShotsLeft", (object)(int)GolfGameManager.shotsLeft);
    }

    public virtual void EndGame() {
        UnityEngine.GameObject testTemp = (UnityEngine.GameObject)null;
        GolfGameManager.playing = false;
        // The objects are looked up by name here and stored, so ContinueGame can reactivate them
        // even if they were never assigned.
        this.cameraGO = (UnityEngine.GameObject)UnityEngine.GameObject.Find((string)"Camera");
        if (this.cameraGO != null) {
            this.cameraGO.SetActive(false);
        }
        this.shootGO = (UnityEngine.GameObject)UnityEngine.GameObject.Find((string)"Shoot");
        if (this.shootGO != null) {
            this.shootGO.SetActive(false);
        }
        UnityEngine.Object.Instantiate((UnityEngine.Object)(UnityEngine.GameObject)UnityEngine.Resources.Load((string)"CrossPromo", typeof(UnityEngine.GameObject)));
        testTemp = (UnityEngine.GameObject)UnityEngine.GameObject.Find((string)"Music(Clone)");
        if (testTemp != null) {
            testTemp.SendMessage("Interstitial");
        }
        ((UnityEngine.Component)this).gameObject.SendMessage("RemoveMenuIngame");
    }

    public virtual void Cleared() {
        if (UnityEngine.Application.loadedLevelName == "LevelEditor") {
            ((UnityEngine.Component)this).gameObject.SendMessage("ClearedEditor", (object)(int)GolfGameManager.noOfHits);
        } else {
            // EndGame runs before the save, so this also disables the camera and shoot objects,
            // spawns CrossPromo and removes the in-game menu.
            this.EndGame();
            // The stored level only ever rises, so replaying an earlier hole never lowers saved
            // progress.
            if (UnityEngine.PlayerPrefs.GetInt("level") < UnityEngine.Application.loadedLevel) {
                UnityEngine.PlayerPrefs.SetInt("level", (int)UnityEngine.Application.loadedLevel);
            }
            int tmpCredits = (int)0;
            tmpCredits = (int)UnityEngine.PlayerPrefs.GetInt("Credits");
            // Credits grow by the loaded level index times 100, so clearing index 3 adds 300 to
            // whatever is stored.
            tmpCredits = (int)(tmpCredits + ((UnityEngine.Application.loadedLevel + 0) * 100));
            UnityEngine.PlayerPrefs.SetInt("Credits", (int)tmpCredits);
            ((UnityEngine.Component)this).gameObject.SendMessage("AddMenuCleared");
        }
    }

    public virtual void GameOver() {
        this.EndGame();
        ((UnityEngine.Component)this).gameObject.SendMessage("AddMenuGameOver");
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
