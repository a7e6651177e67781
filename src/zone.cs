using System;
[System.Serializable]
public class zone : UnityEngine.MonoBehaviour
{
    public virtual void Start() {
        ((UnityEngine.Renderer)this.windIndicator.GetComponent(typeof(UnityEngine.Renderer))).enabled = false;
    }

    /// <summary>
    /// Applied every physics step while a collider stays inside, so the push scales with time spent
    /// in the zone; a collider without a Rigidbody is left alone.
    /// </summary>
    public virtual void OnTriggerStay(UnityEngine.Collider col) {
        // The push always follows the indicator's forward axis, so rotating it changes the wind
        // direction.
        UnityEngine.Vector3 windDirection = this.windIndicator.transform.forward;
        UnityEngine.Rigidbody body = (UnityEngine.Rigidbody)col.GetComponent(typeof(UnityEngine.Rigidbody));
        if (body != null) {
            body.AddForce((windDirection * this.windPower), UnityEngine.ForceMode.Force);
        }
    }

    // Script exec root
    public virtual void Main() {
    }

    public UnityEngine.GameObject windIndicator;
    public float windPower;
}
