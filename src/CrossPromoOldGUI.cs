/*
 * Downloads an XML game list for the current platform, picks one entry at random, downloads its
 * thumbnail and draws a clickable IMGUI panel that opens the entry's link. Start fetches and
 * parses the list. ProcessGames stores the chosen entry's text, image URL and link, and starts
 * setThumb. setThumb loads the image and sets loaded. OnGUI draws only once loaded is true, hide
 * is false and Utility is not loading.
 */
using UnityEngine;
using System.Collections;
using System.Xml;

public class CrossPromoOldGUI : MonoBehaviour {

    public static CrossPromoOldGUI instance;
    public bool hide;
    int id;
    string promoText;
    string thumbURL;
    string link;
    public Texture2D background;
    public GUISkin gS;
    Utility util;
    bool loaded;
    Texture2D image;
    string text;

    public string crossPromoXMLUrlIOS =      "http://crosspromo.example/bitofgame/ANDROIDBOG.xml";
    public string crossPromoXMLUrlWeb =      "http://crosspromo.example/bitofgame/ANDROIDBOG.xml";
    public string crossPromoXMLUrlAndroid =  "http://crosspromo.example/bitofgame/ANDROIDBOG.xml";

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// This coroutine runs over several frames and resumes once the list download finishes.
    /// </summary>
    IEnumerator Start()
    {
        hide = true;
        hide = false;
        WWW www; 
        
        if(Application.platform == RuntimePlatform.Android)
            www = new WWW(crossPromoXMLUrlAndroid);
        else if(Application.platform == RuntimePlatform.IPhonePlayer)
            www = new WWW(crossPromoXMLUrlIOS);
        else
            www = new WWW(crossPromoXMLUrlWeb);

        yield return www;
        if (www.error == null)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // With a null resolver, LoadXml does not fetch external entities or DTDs that the
            // downloaded text refers to.
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(www.text);
            // The document should have a games root whose game children each carry an id attribute
            // and promoText, thumbURL and Link child elements.
            ProcessGames(xmlDoc.SelectNodes("games/game"));
        }
        else
        {
            Debug.Log("ERROR: " + www.error);
        }
        yield return null;
    }

    //displays the link to the other game
    void ProcessGames(XmlNodeList nodes)
    {
        
        // Flooring a value in [1, 3.99) gives 1, 2 or 3. For example, 2.7 becomes 2, so only the
        // game with id 2 is used. If no id matches, nothing loads and the panel never appears.
        double r = System.Math.Floor(Random.Range(1f, 3.99f));
        foreach (XmlNode node in nodes)
        {
            //get the id attribute
            if (r == System.Convert.ToInt16(node.Attributes.GetNamedItem("id").Value))
            {
                promoText = node.SelectSingleNode("promoText").InnerText;
                thumbURL = node.SelectSingleNode("thumbURL").InnerText;
                link = node.SelectSingleNode("Link").InnerText;
                text = promoText;

                StartCoroutine("setThumb");
            }
        }
    }

    IEnumerator setThumb()
    {
        WWW www = new WWW(thumbURL);
        yield return www;
        // loaded is set only after the texture is assigned, so OnGUI waits for the download.
        image = www.texture;
        loaded = true;
    }

    void OnGUI()
    {
        if(Utility.instance != null && !Utility.instance.loading && loaded && !hide)
        {
            GUI.skin = gS;
            // Font size scales with screen width. For example, 1280 px wide gives (int)28.8, which
            // is 28.
            GUI.skin.label.fontSize = (int)(0.0225f * Screen.width);
            // The panel starts 2% from the left and 40% down, and its height is also based on
            // width. On 1280x720 it is 320 by 384 px at y 288.
            Rect rect = new Rect(Screen.width * 0.02f, Screen.height * 0.4f, Screen.width * 0.25f, Screen.width * 0.3f);
            // The invisible button comes first and the background is drawn over it, so the whole
            // panel area is clickable.
            if(GUI.Button(rect, ""))
            {
                Application.OpenURL(link);
            }
            GUI.DrawTexture(rect, background);

            // The inner area is inset by 2.5% of width horizontally and 2% vertically and is 20%
            // wide. A strip 5% of width tall holds the text.
            rect.x += .025f * Screen.width;
            rect.y += Screen.width * 0.02f;
            rect.height = Screen.width * 0.05f;
            rect.width = Screen.width * 0.2f;

            OutlinedText(rect, text);

            rect.y += Screen.width * 0.05f;
            // The thumbnail sits under the text and is square, as tall as it is wide.
            rect.height = rect.width;
            GUI.DrawTexture(rect, image);
        }
        
    }

    /// <summary>
    /// Draws the outline in the skin's current label colour, then the text in white on top. The
    /// label colour is restored afterwards because GUI.skin is shared.
    /// </summary>
    public void OutlinedText(Rect r, string text)
    {
        DrawOutline(r, text);
        Color c = GUI.skin.label.normal.textColor;
        GUI.skin.label.normal.textColor = Color.white;
        GUI.Label(r, text);
        GUI.skin.label.normal.textColor = c;
    }
    /// <summary>
    /// Rect is a struct, so these shifts change only the local copy. They draw the text one pixel
    /// left, right, up and down.
    /// </summary>
    public void DrawOutline(Rect r, string text)
    {
        int offset = 1;
        r.x -= offset;
        GUI.Label(r, text);
        r.x += offset * 2;
        GUI.Label(r, text);
        r.x -= offset;
        r.y -= offset;
        GUI.Label(r, text);
        r.y += offset * 2;
        GUI.Label(r, text);
    }
}
