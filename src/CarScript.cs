using UnityEngine;

/// <summary>
/// The car of the coin round, tagged "car". DGameManager stops it when the round ends.
/// </summary>
public class CarScript : MonoBehaviour
{
    void DisableCarScript()
    {
        enabled = false;
    }
}
