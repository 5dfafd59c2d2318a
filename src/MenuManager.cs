/*
 * Loads the level scene chosen by index 0.5 s after the click sound, and calls EnableDrag(false)
 * on each menu button in the meantime. Start also clears CommonManager.isPaid.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour
{
    public string[] levelNames;
    public GameObject[] Btns;

    SettingsManager settingsMngr;
    int curLevel;

    void Start()
    {
        settingsMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();

        CommonManager.isPaid = false;
    }

    public void LoadLevel(int n)
    {
        settingsMngr.BtnClickSnd();
        curLevel = n;
        // n indexes levelNames; the delayed loadLevel reads curLevel, so a second press before it
        // fires replaces the choice.
        Invoke("loadLevel",0.5f);

        for(int i = 0; i < Btns.Length; i++) {
            Btns[i].EnableDrag(false);
        }
    }

    void loadLevel() { SceneManager.LoadScene(levelNames[curLevel]); }

    void popDown() { }
}
