// Stand-in for the ad service, not the real one: it shows no ad, and logs and counts each
// interstitial asked for.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static int shown;

        public static void Show()
        {
            shown++;
            Debug.Log("Interstitial ad shown");
        }
    }
}
