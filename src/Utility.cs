using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// The game-wide object on the "Music" prefab. It outlives scene loads and carries the chosen ball
/// skin and the course handed from the level editor menu to the LevelEditor scene.
/// </summary>
public class Utility : MonoBehaviour
{
    public static Utility instance;

    public GameObject selectedObject;
    public bool loading;
    // The Amazon build shows no cross-promo.
    public bool amazon;

    public List<string> levelEditorObjects;
    public string levelEditorName;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void Interstitial()
    {
        Advertisement.Show();
    }
}
