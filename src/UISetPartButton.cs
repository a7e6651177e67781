/*
 * A button showing its prefab's icon that asks PartEditor to replace the selected part with that
 * prefab.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISetPartButton : MonoBehaviour
{
    public GameObject prefab;
	// Use this for initialization
	void Start ()
    {
        GetComponent<Image>().sprite = prefab.GetComponent<ObjectInfo>().icon;
    }

    public void SetSelectedPart()
    {
        PartEditor.I.ReplaceSelectedWith(prefab);
    }
}
