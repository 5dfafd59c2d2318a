// Stand-in for the screenshot-to-album plug-in (outside code): nothing is rendered or saved; each
// capture is only counted.
using UnityEngine;

public class CaptureAndSave : MonoBehaviour
{
    /// <summary>Not the plug-in's API: how many captures were asked for.</summary>
    public int captures;

    public void CaptureAndSaveToAlbum() { captures++; }
}
