/*
 * A button that shows its prefab's icon. When pressed, it calls PartEditor's SetObstacle and then
 * activates that prefab object.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISetObstacleButton : MonoBehaviour
{
    public GameObject prefab;
	// Use this for initialization
	void Start ()
    {
        GetComponent<Image>().sprite = prefab.GetComponent<ObjectInfo>().icon;
    }
    public void SetObstacle()
    {
        PartEditor.I.SetObstacle();
        prefab.SetActive(true);
    }
}
