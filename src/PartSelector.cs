/*
 * On each left click, casts a ray up to 1000 units from the main camera and selects the Part on
 * the hit object's root, if that part allows changes.
 */
using UnityEngine;

public class PartSelector : MonoBehaviour
{
    RaycastHit hit;
    Part p;

    // Update is called once per frame
    void Update()
    {
        if(Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            if (Physics.Raycast(ray, out hit, 1000))
            {
                p = hit.transform.root.gameObject.GetComponent<Part>();

                if (p != null && p.canChange)
                {
                    PartEditor.I.SetSelected(hit.transform.root.gameObject.GetComponent<Part>());
                }
            }
        }
        
    }
}
