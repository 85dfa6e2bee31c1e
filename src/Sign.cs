/*
 * Runs a seven-slot daily check-in panel whose state lives in PlayerPrefs. Init reads the last
 * claim time and claim count, wires both buttons, hides the panel and works out canSign, so it
 * must run before ShowSign. ShowSign reveals and animates the slots, then either shows the claim
 * button or starts the UpdateTime coroutine, which polls each second until a new calendar day. A
 * claim grants the reward for the current count, saves the new time and count, redraws the slots
 * and closes the panel through OnBtnCloseClick, which also refreshes the CarsView counters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Sign : MonoBehaviour
{

    /// <summary>
    /// Number of claims made so far; it is both the index of the next slot and the reward case to
    /// grant. It is persisted under the SIGNNUM key.
    /// </summary>
    private int signNum;
    /// <summary>
    /// Time of the last claim, rebuilt from six separate PlayerPrefs ints.
    /// </summary>
    public DateTime lastSign;

    /// <summary>
    /// PlayerPrefs keys; the date is split into one int per component because PlayerPrefs stores
    /// only ints, floats and strings.
    /// </summary>
    private string SIGNNUM = "SIGNNUM";
    private string Year = "Year_STR";
    private string Month = "Month_STR";
    private string Day = "Day_STR";
    private string Hour = "Hour_STR";
    private string Minute = "Minute_STR";
    private string Second = "Second_STR";

    public Button btnSign;
    public Button btnClose;

    /// <summary>
    /// Indexed in parallel by slot; Locked must be at least as long as Geteds, since each loop
    /// indexes both with the same i.
    /// </summary>
    public Image[] Geteds;
    public Image[] Locked;
     
    /// <summary>
    /// Whether the slot at index signNum may be claimed now; set by Init and again after each
    /// claim.
    /// </summary>
    public bool canSign;


    public void Init()
    {

        // If the keys are missing, fixed fallback components are used, so a first run still builds
        // a valid lastSign.
        lastSign = new DateTime(PlayerPrefs.GetInt(Year, 2018), PlayerPrefs.GetInt(Month, 4), PlayerPrefs.GetInt(Day, 16), PlayerPrefs.GetInt(Hour, 10), PlayerPrefs.GetInt(Minute, 30), PlayerPrefs.GetInt(Second, 5));
        signNum = PlayerPrefs.GetInt(SIGNNUM, 0);

        btnSign.onClick.AddListener(OnBtnSignClick);
        btnClose.onClick.AddListener(OnBtnCloseClick);

        // The panel starts hidden; only ShowSign makes it visible.
        gameObject.SetActive(false);

        if (signNum<7)
        {
            // A claim opens when more than one whole day has passed or the day-of-month or month
            // differs. For example, with a last claim at 23:50 and now at 00:10 the next day, Days
            // is 0 but Day differs, so canSign is true.
            if ((DateTime.Now - lastSign).Days>1|| (DateTime.Now.Day != lastSign.Day || DateTime.Now.Month != lastSign.Month ))
            {
                canSign = true;
            }
            else
            {
                canSign = false;
            }
        }
        else
        {
            canSign = false;
            // Once all seven slots are claimed, the entry button on CarsView is hidden.
            CarsView.Instance.btnShowSign.gameObject.SetActive(false);
        }
    }



    void OnBtnSignClick()
    {
        GetArardAndUplastSign();
    }
    void OnBtnCloseClick()
    {
        // Stops the polling loop so it does not keep running while the panel is closed.
        StopCoroutine("UpdateTime");

        // Redraws the counters so that rewards granted in GetArardAndUplastSign become visible.
        CarsView.Instance.UpdateCoins();
        CarsView.Instance.UpdateNos();
        CarsView.Instance.UpdateTickets();
        gameObject.SetActive(false);
    }

    public void ShowSign()
    {
        gameObject.SetActive(true);

        // Stops any poll left by an earlier ShowSign, so reopening the panel does not stack loops.
        StopCoroutine("UpdateTime");
        btnSign.gameObject.SetActive(false);

        int i;

        Vector3 rotation = new Vector3(0, -90,0);

        for (i = 0; i < Geteds.Length; i++)
        {

            // The staggered start delays the slots one after another: slot 3 starts at 0.6 s.
            float delay = 0.2f * i;
            UIAnimation.Instance.TransfromRatote(Geteds[i].transform.parent, rotation, Vector3.zero, 0.2f, delay);


            // With signNum 2 and canSign true, slots 0 and 1 show as claimed, slot 2 is unlocked,
            // and slot 3 onward stays locked.
            if (i<signNum)
            {
                Geteds[i].gameObject.SetActive(true);
                Locked[i].gameObject.SetActive(false);
            }
            else//本次签到后离开控制解锁
            {
                
                Geteds[i].gameObject.SetActive(false);

                //当前可签到索引，则展示；其余锁住
                if (i==signNum&&canSign)
                {
                    Locked[i].gameObject.SetActive(false);
                }
                else
                {
                    Locked[i].gameObject.SetActive(true);
                }

                
            }
   


        }
        if (signNum<7)
        {
            btnSign.gameObject.SetActive(true);
            // With less than a whole day since lastSign, the button stays hidden and UpdateTime
            // decides when to show it.
            if ((DateTime.Now - lastSign).Days >= 1)//如果可以签到，展示签到，否则等待
            {
                btnSign.gameObject.SetActive(true);
            }
            else
            {
                btnSign.gameObject.SetActive(false);
                
                StartCoroutine("UpdateTime");
            }
        }
       

    }

    /// <summary>
    /// Uses the same day test as Init and shows the button once it passes. The loop also ends when
    /// OnBtnCloseClick or ShowSign stops it by name.
    /// </summary>
    IEnumerator UpdateTime()
    {
        while (true)
        {
            TimeSpan ts = DateTime.Now - lastSign;


            if (ts.Days>1 || (DateTime.Now.Day != lastSign.Day || DateTime.Now.Month != lastSign.Month))
            {
                btnSign.gameObject.SetActive(true);
                yield break;
            }

            
            yield return new WaitForSeconds(1);
        }

    }

    /// <summary>
    /// 获得奖励的同时更新上一次签到时间的存储
    /// </summary>
    void GetArardAndUplastSign()
    {
        // A count outside 0..6 matches no case, so nothing is granted, but the time and count
        // still advance below.
        switch (signNum)
        {
            case 0:
                PlayerManager.Instance.AddNos(5);
                MessageWindow.Instance.ShowMessageTusi("+ 5 N2O");
                break;
            case 1:
                PlayerManager.Instance.AddCoins(6000);
                MessageWindow.Instance.ShowMessageTusi("+ 6000 Coins");
                break;
            case 2:
                PlayerManager.Instance.AddTickets(10);
                MessageWindow.Instance.ShowMessageTusi("+ 10 Diamonds");
                break;
            case 3:
                PlayerManager.Instance.AddNos(10);
                MessageWindow.Instance.ShowMessageTusi("+ 10 N2O");
                break;
            case 4:
                PlayerManager.Instance.AddTickets(20);
                MessageWindow.Instance.ShowMessageTusi("+ 20 Diamond");
                break;
            case 5:
                PlayerManager.Instance.AddCoins(24000);
                MessageWindow.Instance.ShowMessageTusi("+ 24000 Coins");
                break;
            case 6:
                // Requires cars to hold at least seven entries.
                CarManager.Instance.cars[6].Locked = false;
                MessageWindow.Instance.ShowMessageTusi("Vortex Unlocked");
                break;


        }

        SoundManager.Instance.PlayAudio("reward");

        lastSign = DateTime.Now;


        signNum++;

        PlayerPrefs.SetInt(SIGNNUM, signNum);


        PlayerPrefs.SetInt(Year, lastSign.Year);
        PlayerPrefs.SetInt(Month, lastSign.Month);
        PlayerPrefs.SetInt(Day, lastSign.Day);
        PlayerPrefs.SetInt(Hour, lastSign.Hour);
        PlayerPrefs.SetInt(Minute, lastSign.Minute);
        PlayerPrefs.SetInt(Second, lastSign.Second);

        // Because lastSign was just set to now, this normally leaves canSign false, so the loop
        // below locks slot signNum until the next day.
        if (signNum < 7)
        {
            if ((DateTime.Now - lastSign).Days > 1 || (DateTime.Now.Day != lastSign.Day || DateTime.Now.Month != lastSign.Month))
            {
                canSign = true;
            }
            else
            {
                canSign = false;
            }
        }
        else
        {
            canSign = false;
        }

        // Applies the same slot rule as ShowSign, using the new count.
        for (int i = 0; i < Geteds.Length; i++)
        {
            if (i < signNum)
            {
                Geteds[i].gameObject.SetActive(true);
                Locked[i].gameObject.SetActive(false);
            }
            else
            {

                Geteds[i].gameObject.SetActive(false);
                
                //当前可签到索引，则展示；其余锁住
                if (i == signNum && canSign)
                {
                    Locked[i].gameObject.SetActive(false);
                }
                else
                {
                    Locked[i].gameObject.SetActive(true);
                }


            }



        }

        btnSign.gameObject.SetActive(false);

        // The panel closes itself after each claim, as its close button does.
        OnBtnCloseClick();
    }


  
  

    

}
