/*
 * Tests the coin round and the cross-promo banner by driving the host Engine frame by frame.
 * OpenRound registers two scenes, a Music copy carrying Utility, a coin clip and a CrossPromo
 * prefab. It then opens "Round 2" with a game manager, a car tagged "car", three coins and a
 * MobileControls object. Each test runs frames and checks component state, PlayerPrefs,
 * Advertisement.shown and the lines the Engine records in Drawn and Log.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class CoinTests : EngineTest
{
    DGameManager gm;
    GameObject car;

    /// <summary>A coin round as its scene joins it, at index 2 of the scene list.</summary>
    void OpenRound(float time)
    {
        Engine.AddScene("MainMenu", () => { });
        Engine.AddScene("Round 1", () => { });
        Object.Instantiate(Engine.Prefab("Music", typeof(Utility)));
        Engine.Register("CoinPickUp", new AudioClip { name = "CoinPickUp" });
        Engine.Register("CrossPromo", Engine.Prefab("CrossPromo"));
        Open("Round 2", () =>
        {
            gm = new GameObject("GameManager", typeof(DGameManager)).GetComponent<DGameManager>();
            gm.time = time;
            car = new GameObject("Car", typeof(CarScript)) { tag = "car" };
            for (int i = 0; i < 3; i++) new GameObject("Coin", typeof(SphereCollider)) { tag = "Coin" };
            new GameObject("MobileControls");
        });
    }

    /// <summary>
    /// Counts copies of the CrossPromo prefab by the "(Clone)" suffix that Instantiate gives them;
    /// they are found under the default "Untagged" tag.
    /// </summary>
    int Promos() => GameObject.FindGameObjectsWithTag("Untagged").Count(g => g.name == "CrossPromo(Clone)");

    [Theory]
    [InlineData(false, 1)]
    [InlineData(true, 0)]
    public void TheClockRunsDownAndEndsTheRoundOnce(bool amazon, int promos)
    {
        OpenRound(1);
        Utility.instance.amazon = amazon;
        float before = gm.time;
        Engine.Frame();
        Assert.Equal(before - Time.deltaTime, gm.time, 4);

        // After 60 more frames the one-second clock must rest at 0, not below. The round's end
        // must have happened once: a single ad, plus one CrossPromo copy unless amazon is set.
        for (int i = 0; i < 60; i++) Engine.Frame();
        Assert.Equal(0, gm.time);
        Assert.NotNull(gm.GetComponent<MenuGameOver>());
        Assert.False(gm.GetComponent<MenuIngame>().enabled);
        Assert.False(car.GetComponent<CarScript>().enabled);
        Assert.Null(GameObject.Find("MobileControls"));
        Assert.Equal(1, Advertisement.shown);
        Assert.Equal(promos, Promos());
        Assert.Contains("label Game over", Engine.Drawn);
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Error"));
    }

    [Theory]
    [InlineData(1, 2)]
    [InlineData(5, 5)]
    public void ThreeCoinsClearTheRound(int levelBefore, int levelAfter)
    {
        PlayerPrefs.SetInt("level", levelBefore);
        OpenRound(100);
        // Three calls collect all three coins, and one frame later the cleared menu must show. The
        // saved level goes from 1 to 2, but stays at 5 when it starts at 5.
        for (int i = 0; i < 3; i++) gm.AddCoin();
        Engine.Frame();
        Assert.Equal(3, Engine.Log.Count(l => l == "PlayOneShot CoinPickUp"));
        Assert.NotNull(gm.GetComponent<MenuCleared>());
        Assert.Contains("label Level cleared", Engine.Drawn);
        Assert.Equal(levelAfter, PlayerPrefs.GetInt("level"));
        Assert.Equal(1, Advertisement.shown);

        gm.time = 125.7f;
        // 125.7 seconds is 2 minutes and 5.7 seconds, shown as "2:05", so the fraction is dropped
        // rather than rounded up.
        Assert.Equal("2:05", gm.FormatedTime());
    }

    [Fact]
    public void TheCrossPromoBannerShowsThePickedGameAndOpensItsLink()
    {
        string xml = "<games>" + string.Concat(Enumerable.Range(1, 3).Select(i =>
            $"<game id=\"{i}\"><promoText>Game {i}</promoText><thumbURL>file://{dir}/{i}.png</thumbURL><Link>https://game{i}.example</Link></game>")) + "</games>";
        File.WriteAllText(Path.Combine(dir, "games.xml"), xml);
        for (int i = 1; i <= 3; i++) File.WriteAllText(Path.Combine(dir, i + ".png"), "");
        Object.Instantiate(Engine.Prefab("Music", typeof(Utility)));
        Open("Promo", () =>
        {
            new GameObject("CrossPromo", typeof(CrossPromoOldGUI)).GetComponent<CrossPromoOldGUI>().crossPromoXMLUrlWeb = "file://" + dir + "/games.xml";
            // This banner's XML does not exist, so it must log an "ERROR: " line naming the file
            // and draw no button; only one button then appears.
            new GameObject("Broken", typeof(CrossPromoOldGUI)).GetComponent<CrossPromoOldGUI>().crossPromoXMLUrlWeb = "file://" + dir + "/missing.xml";
        });
        Engine.Frame();
        Assert.Contains(Engine.Log, l => l.StartsWith("ERROR: ") && l.Contains("missing.xml"));
        Assert.Single(Engine.Drawn, d => d.StartsWith("button "));
        // The label's last word is the picked id, for example "label Game 2" gives "2". That id
        // must match both the texture drawn and the link opened.
        string game = Engine.Drawn.First(d => d.StartsWith("label Game ")).Split(' ').Last();
        Assert.Contains($"texture file://{dir}/{game}.png", Engine.Drawn);

        ClickButton("");
        Assert.Contains($"OpenURL https://game{game}.example", Engine.Log);

        Utility.instance.loading = true;
        Engine.Frame();
        Assert.Empty(Engine.Drawn);
        Utility.instance.loading = false;
        Object.Destroy(Utility.instance.gameObject);
        Engine.Frame();
        Engine.Frame();
        Assert.Empty(Engine.Drawn);
    }
}
