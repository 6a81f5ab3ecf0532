using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]    //Deze script vereist de aanwezigheid van een 'Image' component (UI)

public class DoAlphaTest : MonoBehaviour
{    

    // Alpha test varieert tussen 0.0 en 1.0 waarbij 0 op 0.0 staat en 255 op 1.0. Dit maakt de transparantie schuifregelaar makkelijker.
    public float alphaTestThreshold = 0.05f;

    /// <summary>
    /// The threshold is applied once here, so later changes to alphaTestThreshold have no effect.
    /// Clicks then register only where the sprite's alpha reaches it.
    /// </summary>
    void Awake()    // Awake wordt geroepen nadat alle objecten zijn geïnitialiseerd--------------------
    {               // Belangrijk is dat dit bij het spelstart gebeurt 
        GetComponent<Image>().alphaHitTestMinimumThreshold = alphaTestThreshold;
    }
}
