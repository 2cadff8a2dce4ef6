/*
 * Opens the game's video channel page, with a subscribe prompt, when the button calls it.
 */
using UnityEngine;

public class ButtonYouTube : MonoBehaviour
{
    public void OpenUrlYouTube()
    {
        Application.OpenURL("https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID?sub_confirmation=1");
    }
}
