using UnityEngine;

/// <summary>
/// Shown when the coin round's time runs out: retry the same level or go back to the main menu.
/// </summary>
public class MenuGameOver : MonoBehaviour
{
    void OnGUI()
    {
        Rect rect = new Rect(Screen.width * 0.35f, Screen.height * 0.2f, Screen.width * 0.3f, Screen.height * 0.15f);
        GUI.Label(rect, "Game over");
        rect.y += Screen.height * 0.2f;
        if (GUI.Button(rect, "Retry"))
            Application.LoadLevel(Application.loadedLevel);
        rect.y += Screen.height * 0.2f;
        if (GUI.Button(rect, "Menu"))
            Application.LoadLevel("MainMenu");
    }
}
