/*
 * Opens the given URL with Application.OpenURL, for use from events.
 */
using UnityEngine;

public class LinkOpener : MonoBehaviour
{
    public void OpenLink(string link)
    {
        Application.OpenURL(link);
    }
}
