/*
 * Runs one level. It counts time down while playing and counts picked-up coins against the number
 * of objects tagged Coin. The level ends when time reaches zero or every coin is collected.
 * GameOver and LevelCleared each add their menu component, may spawn the cross-promo prefab, and
 * call EndGame. EndGame clears playing, so only the first of the two takes effect.
 */
using UnityEngine;

public class DGameManager : MonoBehaviour {

    //handle ingame logic

    public static DGameManager instance;
    public AudioClip coinPickupSound;
    Utility util;
    Transform car;
    AudioSource m_audio;

    public GameObject crossPromo;
    public GameObject pointer;
    public Vector3 pointerOffset;

    public bool playing;

    public float time;

    [HideInInspector]
    public int currentCoins;
    public int maxCoins;
    public GameObject[] coins;

    void Awake()
    {
        instance = this;
        playing = true;
        
    }

    void Start()
    {
        util = Utility.instance;
        car = GameObject.FindGameObjectWithTag("car").transform;
        // maxCoins is fixed here, so coins created later are not counted.
        maxCoins = GameObject.FindGameObjectsWithTag("Coin").Length;
        coins = GameObject.FindGameObjectsWithTag("Coin");

        gameObject.AddComponent<MenuIngame>();
        m_audio = gameObject.AddComponent<AudioSource>();
        // Both assets are loaded from a Resources folder and replace any values set in the
        // Inspector.
        coinPickupSound = Resources.Load("CoinPickUp", typeof(AudioClip)) as AudioClip;
        crossPromo = Resources.Load("CrossPromo", typeof(GameObject)) as GameObject;
    }

    void Update()
    {
        if(playing)
        {
            time -= Time.deltaTime;
            // Clamped to zero so FormatedTime shows 0:00 once time runs out.
            if(time <= 0)
            {
                time = 0;
                GameOver();
            }
        }
    }

    /// <summary>
    /// Disables the in-game menu and car control, stops the timer and removes the on-screen
    /// controls.
    /// </summary>
    void EndGame()
    {
        gameObject.GetComponent<MenuIngame>().enabled = false;
        car.SendMessage("DisableCarScript");
        playing = false;
        util.Interstitial();
        Destroy(GameObject.Find("MobileControls"));
    }

    public void AddCoin()
    {
        currentCoins++;
        m_audio.PlayOneShot(coinPickupSound);

        if(currentCoins >= maxCoins)
        {
            LevelCleared();
        }

    }

    public void GameOver()
    {
        if (playing)
        {
            gameObject.AddComponent<MenuGameOver>();
            if (!util.amazon)
            {
                Instantiate(crossPromo);

            }
            EndGame();
        }
    }

    public void LevelCleared()
    {
        if (playing)
        {
            gameObject.AddComponent<MenuCleared>();
            if (!util.amazon)
            {
                Instantiate(crossPromo);
            }
            // Stores the highest cleared scene build index. For example, with 3 stored, clearing
            // scene 5 stores 5, while clearing scene 2 leaves 3.
            if (Application.loadedLevel > PlayerPrefs.GetInt("level"))
                PlayerPrefs.SetInt("level", Application.loadedLevel);
            EndGame();
        }
    }

    public string FormatedTime()
    {
        // Truncates to whole seconds. For example, 125.7 shows as 2:05.
        return string.Format("{0}:{1:00}", (int)time / 60, (int)time % 60);
    }

}
