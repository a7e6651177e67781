/*
 * Copies the mesh and material of Utility.instance.selectedObject onto the object tagged "ball",
 * doubles its scale and sets its sphere collider radius. It does nothing while either Utility
 * reference is null.
 */
using UnityEngine;

public class BallSkinChanger : MonoBehaviour 
{
    public void SetBallSkin() {
        if (Utility.instance != null && Utility.instance.selectedObject != null) {
            GameObject ball = GameObject.FindGameObjectWithTag("ball");
            ball.transform.localScale = Vector3.one * 2;
            ball.GetComponent<MeshFilter>().mesh = Utility.instance.selectedObject.GetComponent<MeshFilter>().sharedMesh;
            ball.GetComponent<MeshRenderer>().material = Utility.instance.selectedObject.GetComponent<MeshRenderer>().sharedMaterial;
            ball.GetComponent<SphereCollider>().radius = 0.045f;
        }
    }
}
