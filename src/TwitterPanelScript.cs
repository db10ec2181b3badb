using UnityEngine.UI;
using UnityEngine;

public class TwitterPanelScript : MonoBehaviour 
{

    public Text Title;

    // Use this for initialization
    void Start() 
    {
        // Key 29 is the follow-on-twitter text in every table.
        Title.text = Singleton<GameRoot>.Instance.TLN.getTextFor(29);
    }
}
