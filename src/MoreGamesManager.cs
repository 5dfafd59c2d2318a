using UnityEngine;

/// <summary>
/// The "MoreGamesManager" object: Show opens the more-games list, a panel that holds what the
/// scene puts in it.
/// </summary>
public class MoreGamesManager : MonoBehaviour
{
    public GameObject panel;

    public void Show()
    {
        panel.SetActive(true);
    }
}
