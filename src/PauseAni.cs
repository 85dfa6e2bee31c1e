/*
 * Runs a three-step countdown: Show sets the first sprite, plays a tick and activates the object;
 * Update then shrinks the image, steps through daosu each second with a tick, and at zero plays a
 * final sound, calls the callback once and hides itself.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PauseAni : MonoBehaviour {
    private Action action;
    public Image img;
    private float t=0;
    private int countdown;
    public Sprite[] daosu;
    private int fontsize = 50;
    public void Show( Action a)
    {
        SoundManager.Instance.btnAudioSource.enabled = true;
        SoundManager.Instance.PlayAudio("go1");
        fontsize = 150;
        action = a;
        t = 0;
        countdown = 3;
        // daosu needs at least three sprites; index countdown-1 shows 3 as daosu[2].
        img.sprite = daosu[countdown-1];
        this.gameObject.SetActive(true);
    }

  
    void Update()
    {
        t += TimeWJ.DeltaTime;
        // Shrinks 0.3 per second, so each digit goes from scale 1 to about 0.7 before the reset
        // below.
        transform.localScale -= Vector3.one * TimeWJ.DeltaTime * 0.3f;
        if (t >=1f)
        {
            transform.localScale =Vector3.one;
            countdown--;
            t = 0f;
            if (countdown == 0){
                if (action != null)
                {

                    SoundManager.Instance.PlayAudio("go4");

                    action();
                    // Cleared so the callback cannot run twice.
                    action = null;
                }
                this.gameObject.SetActive(false);
            }
            else {
                
                // countdown is 2 or 1 here, picking daosu[1] then daosu[0].
                img.sprite =daosu[countdown-1];
                SoundManager.Instance.PlayAudio("go1");
            }
        }
    }
}
