/*
 * Destroys its GameObject selfdestruct_in seconds after Start; zero keeps it alive.
 */
using UnityEngine;

public class SelfDestruct : MonoBehaviour
{

    public float selfdestruct_in = 4;

    // Use this for initialization
    void Start()
    {
        if (selfdestruct_in != 0)
        {
            Destroy(this.gameObject, selfdestruct_in);
        }
    }


}
