/*
 * Sets the panel title to the localized TX_FOLLOWTWITTER text when the panel starts.
 */
using UnityEngine.UI;
using UnityEngine;

public class TwitterPanelScript : MonoBehaviour 
{

    public Text Title;

    // Use this for initialization
    void Start() 
    {
        Title.text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_FOLLOWTWITTER);
    }
}
