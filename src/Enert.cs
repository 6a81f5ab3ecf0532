/*
 * Keeps the card held in Player.cardobj1 under the mouse each frame unless it is in the GJ_Card
 * state.
 */
using UnityEngine;

public class Enert : MonoBehaviour
{
    Vector3 oldPos, newPos, cha;
    public RotateCard rc;
    void Update()
    {
        if (Player.cardobj1 && Player.cardobj1.GetComponent<Mycard>().cardState != cardState.GJ_Card)
        {
            Player.cardobj1.transform.position = Input.mousePosition;
        }
    }
}
