using System;
/// <summary>
/// The golf hole's screens, drawn with the old GUI. GolfGameManager sends the messages to its own
/// object.
/// </summary>
[System.Serializable]
public class GolfMenu : UnityEngine.MonoBehaviour
{
    public virtual void AddMenuIngame() {
        this.ingame = true;
    }

    public virtual void RemoveMenuIngame() {
        this.ingame = false;
    }

    public virtual void SetShotsLeft(int shots) {
        this.shotsLeft = shots;
    }

    public virtual void AddMenuCleared() {
        this.screen = "Cleared";
        this.title = "Hole cleared";
    }

    public virtual void AddMenuGameOver() {
        this.screen = "GameOver";
        this.title = "Out of shots";
    }

    /// <summary>
    /// The course was cleared in the LevelEditor scene. Ending play stops GolfGameManager.Update
    /// from sending this again each frame.
    /// </summary>
    public virtual void ClearedEditor(int hits) {
        GolfGameManager.playing = false;
        this.screen = "Editor";
        this.title = "Cleared in " + hits + " shots";
    }

    public virtual void OnGUI() {
        float w = UnityEngine.Screen.width;
        float h = UnityEngine.Screen.height;
        if (this.ingame) {
            UnityEngine.GUI.Label(new UnityEngine.Rect(w * 0.02f, h * 0.02f, w * 0.3f, h * 0.1f), "Shots left: " + this.shotsLeft);
        }
        string shown = this.screen;
        if (shown == null) {
            return;
        }
        UnityEngine.Rect rect = new UnityEngine.Rect(w * 0.35f, h * 0.2f, w * 0.3f, h * 0.15f);
        UnityEngine.GUI.Label(rect, this.title);
        rect.y += h * 0.2f;
        if (shown == "Cleared" && UnityEngine.GUI.Button(rect, "Next")) {
            UnityEngine.Application.LoadLevel(UnityEngine.Application.loadedLevel + 1);
        }
        if (shown == "GameOver" && UnityEngine.GUI.Button(rect, "Continue")) {
            this.screen = null;
            GolfGameManager.instance.ContinueGame();
        }
        if (shown == "Editor" && UnityEngine.GUI.Button(rect, "Retry")) {
            this.screen = null;
            GolfGameManager.instance.ResetGame();
        }
        rect.y += h * 0.2f;
        if (shown != "Editor" && UnityEngine.GUI.Button(rect, "Menu")) {
            UnityEngine.Application.LoadLevel("MainMenu");
        }
    }

    bool ingame;
    int shotsLeft;
    // Which end screen shows ("Cleared", "GameOver" or "Editor"), null for none.
    string screen;
    string title;
}
