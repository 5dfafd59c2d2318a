using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Finishing is triggered from outside through LevelEnd.
/// </summary>
public class PoolCleanup : MonoBehaviour
{
    private SettingsManager settingsMngr;
    public GameObject AD, moreBtn, nextBtn;
    public GameObject[] Panels;
    // Start is called before the first frame update
    void Start()
    {
        settingsMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// AD and moreBtn may be left unassigned; nextBtn must be set.
    /// </summary>
    public void LevelEnd()
    {
        if (AD != null)
            AD.SetActive(true);
        if(moreBtn!=null)
          moreBtn.SetActive(true);
        nextBtn.SetActive(true);
        settingsMngr.LevelFinishSnd();
    }
}
