/*
 * Sets the title once, on Start, to the localized back-to-the-wild text with a question mark
 * appended.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackHomeScript : MonoBehaviour
{
    public Text Title;

    // Use this for initialization
    void Start()
    {
        Title.text = Singleton<GameRoot>.Instance.TLN.getTextFor(TextLN_Index.TX_BACKTOTHEWILD) + " ?";
    }
}
