/*
 * Sets the panel's title and subtitle to the localized more-levels and coming-soon texts from
 * GameRoot on start.
 */
using Net.UnityCoder.Examples;
using UnityEngine;
using App42Examples.GameScene;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class PanelMoreSoonScript : MonoBehaviour
{

    public Text Title, Subtitle;

    void Start()
    {
		Title.text=GameRoot.Instance.TLN.getTextFor(TextLN_Index.TX_MORELVL);
		Subtitle.text=GameRoot.Instance.TLN.getTextFor(TextLN_Index.TX_COMINGSOON);
    }

}
