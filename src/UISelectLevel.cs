/*
 * Holds one row of the level list. Clicking the row passes it to the menu, which previews that
 * level and enables Play and Delete.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UISelectLevel : MonoBehaviour
{
    public int index;
    public string file;
    public List<string> objects;
    public Text txtLevelName;

    public void PreviewLevel()
    {
        UILevelEditorMenu.I.SelectLevel(this);
    }
}
