using System;
/// <summary>
/// The cup: the ball entering its trigger puts it in the hole, and GolfGameManager clears it.
/// </summary>
[System.Serializable]
public class Hole : UnityEngine.MonoBehaviour
{
    public virtual void OnTriggerEnter(UnityEngine.Collider col) {
        if (col.gameObject.tag == "ball") {
            GolfGameManager.isInHole = true;
        }
    }
}
