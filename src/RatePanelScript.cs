/*
 * Sets the panel title to the localized rate-the-game text from GameRoot on start.
 */
using Net.UnityCoder.Examples;
using App42Examples.GameScene;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Advertisements;

public class RatePanelScript : MonoBehaviour
{
    public Text Title;

    void Start()
    {
		Title.text=GameRoot.Instance.TLN.getTextFor(TextLN_Index.TX_RATEGAME);
    }
}
