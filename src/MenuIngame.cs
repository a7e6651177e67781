using UnityEngine;

/// <summary>
/// The coin round's in-game screen: the time left and the coins picked up. DGameManager adds it at
/// the start of the round and disables it when the round ends.
/// </summary>
public class MenuIngame : MonoBehaviour
{
    void OnGUI()
    {
        Rect rect = new Rect(Screen.width * 0.02f, Screen.height * 0.02f, Screen.width * 0.3f, Screen.height * 0.1f);
        GUI.Label(rect, DGameManager.instance.FormatedTime());
        rect.x = Screen.width * 0.68f;
        GUI.Label(rect, "Coins: " + DGameManager.instance.currentCoins + "/" + DGameManager.instance.maxCoins);
    }
}
