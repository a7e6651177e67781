using UnityEngine;

/// <summary>
/// Shown when every coin is picked up: the next level in the build order, or the main menu.
/// </summary>
public class MenuCleared : MonoBehaviour
{
    void OnGUI()
    {
        Rect rect = new Rect(Screen.width * 0.35f, Screen.height * 0.2f, Screen.width * 0.3f, Screen.height * 0.15f);
        GUI.Label(rect, "Level cleared");
        rect.y += Screen.height * 0.2f;
        if (GUI.Button(rect, "Next"))
            Application.LoadLevel(Application.loadedLevel + 1);
        rect.y += Screen.height * 0.2f;
        if (GUI.Button(rect, "Menu"))
            Application.LoadLevel("MainMenu");
    }
}
