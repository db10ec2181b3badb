/*
 * Character choice panel: RefreshContent reads the chosen character object's name and picks a
 * fixed display name and avatar name for it. It shows the display name in the title and the
 * play-as line, then shows the use button.
 */
using Net.UnityCoder.Examples;
using App42Examples.GameScene;
using UnityEngine.Advertisements;
using UnityEngine.SocialPlatforms.Impl;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayWithPanelScript : MonoBehaviour
{
	public Text tTitle, tSubA;

    public Button BtnUse;

    public string AvName, AvatarName;

    // Use this for initialization
    void Start()
    {
	}

    public void RefreshContent(GameObject sklIn)
    {
        // Any other object name keeps the names set by the previous call or in the inspector.
        if(sklIn.name == "Cowboy")
        {
            AvName = "Joe";
            AvatarName = "CowboyAvatar";
        }
        else if(sklIn.name == "OldMan")
        {
            AvName = "Eddie";
            AvatarName = "OldManAvatar";
        }

        tTitle.text = AvName;
		tSubA.text = GameRoot.Instance.TLN.getTextFor(TextLN_Index.TX_PLAYAS) + " " + AvName;

        BtnUse.gameObject.SetActive(true);
	}
}
