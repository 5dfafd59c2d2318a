/*
 * Animates the home screen title: it starts at scale zero, pops in after 0.3 s, then bobs around
 * its starting height. Every step is skipped when Title is unassigned.
 */
using UnityEngine;

public class HomeManager : MonoBehaviour
{
    SettingsManager settingMngr;
    public GameObject Title;
    float posY;
    void Start()
    {
        settingMngr = GameObject.Find("SettingPanel").GetComponent<SettingsManager>();
        if (Title != null)
        {
            Title.SetScale(0);
        }
        Invoke("AnimateIntro",0.3f);

        if (Title != null)
        {
            posY = Title.GetPosition().y;
        }
    }

    void AnimateIntro() {
        if(Title != null) {
            Title.popUp();
        }
    }

    private void Update()
    {
        if (Title != null)
        {
            // y = posY + 0.5·sin(2t) swings 0.5 units each way, with a period of about 3.14 s.
            Title.SetPosition(Title.GetPosition().x, posY + 0.5f * Mathf.Sin(2 * Time.time), Title.GetPosition().z);
        }
    }
}
