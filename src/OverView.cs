/*
 * Shows the end-of-race result panel. ShowSuccess plays the win or lose banner animation, and
 * ShowSomeThing fills the panel from an OverArgs. That panel holds the rank rows, stars, lap
 * times, total and best-time delta. On a win, ShowSomeThing also credits coins and, after a 0.5
 * second coroutine, ShowGetPrize animates the award rows and adds either a rating prompt or a
 * reward panel. ShowSomeThing stores overargs, starNum and currentmapid, which ShowGetPrize and
 * the continue and run-again handlers read later, so it must run before any of them.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public delegate void JustNull();
public class OverView : PanelBase<OverView> {

    public MessageWindow messageWindow;
    public GameObject Rate;
    public GameObject Reward;
    public GameObject Prize;
    public Button btnRunAgain;
    public Button btnGetFreeCoins;
    public Button btnContinue;
    public Text txtRank;
    public Text txtTime;
    public Text txtFirstPass;
    public Text txtToatl;

    public Text txtRecord;
    public Text txtBestTime;
    public Text txttime;
    public Text txtAllRecond;
    public Text txtFirstPassPrize;
    public Text txtStarPrize;
    public Text txtRecondPrize;
    public Text txtForStar;
    public Image imgWinOrLose;
    public Image imgSettlement;
    public Image imgRank;
    public RectTransform bottom;
    public Image[] stars;

    public OverRankInfo CarsInfoOver;
    public RectTransform CarsInfoOverPos;
    public OverLapInfo overLapInfo;
    public RectTransform overLapInfoPos;
    public SettleAni settleAni;
    public MoveAni moveAni;
    public Sprite[] successorfail;
    public Sprite[] ranksprites;
    /// <summary>
    /// Star count copied from OverArgs.star in ShowSomeThing. The continue handler unlocks the
    /// episode only when it is 3, and ShowGetPrize writes it into the star prize label.
    /// </summary>
    int starNum;
    /// <summary>
    /// Index into MapManager.mapList, used by run-again to select the same map before the scene
    /// reloads.
    /// </summary>
    private int currentmapid;
    /// <summary>
    /// Kept so that ShowGetPrize, which runs later from a coroutine, can read the award values and
    /// lap data.
    /// </summary>
    OverArgs overargs;

    /// <summary>
    /// base.Awake sets the static Instance. The free-coins button and the Prize group stay hidden
    /// until ShowGetPrize turns them on.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        this.RegisterBtn(btnRunAgain, OnBtnRunAgainClick);
        this.RegisterBtn(btnGetFreeCoins, GameManager.GetFreeCoint);
        this.RegisterBtn(btnContinue, OnBtnContinueClick);
        messageWindow.Init();
        btnGetFreeCoins.gameObject.SetActive(false);
        Prize.gameObject.SetActive(false);
    }

    private void OnBtnContinueClick()
    {
        // starNum is 0 until ShowSomeThing runs, so the episode is unlocked only after a shown
        // exam result with three stars.
        if (MapManager.Instance.currentMap.isexam && starNum == 3)
        {
            MapManager.Instance.UnLockedEpisode(MapManager.Instance.currentMap.episodeid);
        }

        SoundManager.Instance.PlayAudio("click");
        // bp is set on the GameMgr type itself, so the value is still there after the scene load
        // that follows.
        GameMgr.bp = BackPanel.Map;
        SceneManager.LoadScene("Garage");
    }
    private void OnBtnGameClick(int i)
    {
        switch(i){
        case 1:
            GameManager.OpenDownload("com.racing.car.driving.city.obdelin");
            break;
        case 2:
            GameManager.OpenDownload("com.racing.city.traffic.drift.car.obdelin");
            break;
        }
    }
    private void OnBtnRunAgainClick()
    {
        SoundManager.Instance.PlayAudio("confirm");
        // The current map is reset from the stored index before the active scene reloads, so the
        // same map is played again.
        MapManager.Instance.currentMap = MapManager.Instance.mapList[currentmapid];
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// successorfail is read as a fixed layout: indices 0 and 2 for a win, 1 and 3 for a loss.
    /// OnComplete is replaced on each call, so only the sound of the latest result plays. The
    /// settlement image is hidden here, and ShowSomeThing later hides the banner and shows it.
    /// </summary>
    public void ShowSuccess(bool b)
    {
        if(b)
        {
            settleAni.img.sprite = successorfail[0];
            moveAni.img.sprite = successorfail[2];
            settleAni.OnComplete = () =>
            {
                SoundManager.Instance.PlayAudio("upgrade");
            };
        }
        else
        {
            settleAni.img.sprite = successorfail[1];
            moveAni.img.sprite = successorfail[3];
            settleAni.OnComplete = () =>
            {
                SoundManager.Instance.PlayAudio("fail");
            };
        }
        settleAni.ShowAni();
        moveAni.ShowAni();

        imgWinOrLose.gameObject.SetActive(true);
        imgSettlement.gameObject.SetActive(false);
        UIGameObject.SetActive(true);
        
    }

    public void ShowSomeThing(OverArgs oa)
    {
        imgWinOrLose.gameObject.SetActive(false);
        overLapInfoPos.gameObject.SetActive(false);
        overargs = oa;
        UIGameObject.SetActive(true);
        currentmapid = oa.currentmapid;
        starNum = oa.star;
        // All stars are hidden first, then the first starNum are revealed. oa.star must not exceed
        // stars.Length.
        foreach (var star in stars)
        {
            star.gameObject.SetActive(false);
        }

        // Ranks 1 to 3 map to ranksprites 0 to 2. Rank 0 or below would index out of range.
        if(oa.rank<=3)
        {
            imgRank.sprite = ranksprites[oa.rank - 1];
            imgRank.GetComponent<SettleAni>().ShowAni();
        }
        else
        {
            imgRank.gameObject.SetActive(false);
        }

        // Star i appears after 0.5*i seconds and shrinks from 3x to normal size over 0.5 s. With
        // three stars, they appear at 0, 0.5 and 1.0 s.
        for (int i = 0; i < starNum; i++)
        {
            UIAnimation.Instance.ShowOrHideGameObject(stars[i].gameObject, 0.5f * i, true);
            UIAnimation.Instance.TransfromScale(stars[i].rectTransform, Vector3.one * 3, Vector3.one, 0.5f, 0.5f * i);
        }
        float height = CarsInfoOverPos.sizeDelta.y;
        int playerindex = 0;
        Color color = Color.white;
        color.a = 0;
        // Each row slides from x -480 to 0 at y = -height*i, starting 0.2*i seconds in. Even rows
        // get a fully transparent image colour, which alternates the row backgrounds. If no row is
        // flagged as the player, playerindex stays 0.
        for (int i = 0; i < oa.carsArgs.Length; i++)
        {
            OverRankInfo _orInfo = Instantiate(CarsInfoOver, CarsInfoOverPos);
            _orInfo.Show(oa.carsArgs[i]);
            if (i % 2 == 0)
            {
                _orInfo.img.color = color;
            }
            UIAnimation.Instance.TransfromPosition(_orInfo.GetComponent<RectTransform>(), new Vector3(-480, -(height * i), 0),
                new Vector3(0, -(height * i), 0), 0.3f, 0.2f * i);
            if(oa.carsArgs[i].isPlayer)
            {
                playerindex = i;
            }
        }

        // This is 0.2 s after the last row lands: with 5 cars that row lands at 1.1 s and this gives
        // 5*0.2+0.3 = 1.3 s. The lap list and bottom bar are scheduled after it.
        float animationTime = oa.carsArgs.Length * 0.2f + 0.3f;
        UIAnimation.Instance.ShowOrHideGameObject(overLapInfoPos.gameObject, animationTime, true);
        // The bottom bar is moved 300 units down and animated back to its original place, starting
        // 0.2 s after the lap list appears.
        Vector3 startp = new Vector3(bottom.localPosition.x, bottom.localPosition.y - 300, bottom.localPosition.z);
        Vector3 endp = bottom.localPosition;
        bottom.localPosition = startp;
        UIAnimation.Instance.TransfromPosition(bottom, startp, endp, 0.3f, animationTime +0.2f);
        SoundManager.Instance.PlayAudio("click", animationTime + 0.2f);
        // height is reused here as the lap row height.
        height = overLapInfoPos.sizeDelta.y;
        // With several laps, one row is added per lap. With a single lap, that row shows the
        // player's total time instead of the lap's own time.
        if (oa.lapdates.Length > 1)
        {
            for (int i = 0; i < oa.lapdates.Length; i++)
            {
                OverLapInfo ol = GameObject.Instantiate(overLapInfo, overLapInfoPos);
                ol.transform.localPosition = new Vector3(0, -(height * i), 0);
                ol.Show(oa.lapdates[i]);
            }
        }
        else if(oa.lapdates.Length > 0)
        {
            OverLapInfo ol = GameObject.Instantiate(overLapInfo, overLapInfoPos);
            ol.transform.localPosition = new Vector3(0, -(height * 0), 0);
            ol.Show(oa.lapdates[0]);
            ol.time.text = oa.carsArgs[playerindex].time;
        }

        txtToatl.text = "Total   " + oa.carsArgs[playerindex].time;
        // The total line sits directly under the last lap row. With 3 laps it goes to y =
        // -3*height.
        txtToatl.transform.localPosition = new Vector3(0, -(height * (oa.lapdates.Length)), 0);
        txtRank.text = oa.carsArgs[playerindex].rank.ToString();
        txtTime.text = oa.carsArgs[playerindex].time;
        txtRecord.gameObject.SetActive(oa.hasBestTime);

        txtBestTime.text = Help.FormatSeconds(oa.besttime);

        // A negative oa.time shows in green as its absolute value, and zero or positive shows in
        // red. For example, -2.5 becomes green 2.5 after formatting.
        if (oa.time < 0)
        {
            txttime.text = "<color=green>" + Help.FormatSeconds(Mathf.Abs(oa.time)) + "</color>";
        }
        else
        {
            txttime.text = "<color=red>" + Help.FormatSeconds(oa.time) + "</color>";
        }
        if (oa.winorlose)
        {
            if (oa.isExam)
            {
                MessageWindow.Instance.ShowMessageTusi("You've passed the Exam and unlocked the Episode");
            }
            // The coins credited are the sum of the three awards. For example, first pass 100 +
            // pass 50 + record 0 gives 150, and that sum is also stored in
            // GameInterfaceImp.allRecond.
            int show = oa.fristPassAward + oa.passAward + oa.record;
            btnContinue.gameObject.SetActive(false);
            // With no first-pass award, its row is hidden and the rows below move up one slot. The
            // record row must take the star row's position before the star row moves into the
            // first-pass slot, or both would read the moved value.
            if (oa.fristPassAward == 0)
            {
                txtFirstPass.text = "Pass";
                txtFirstPass.color = Color.white;
                txtFirstPassPrize.transform.parent.gameObject.SetActive(false);
                txtRecondPrize.transform.parent.position = txtStarPrize.transform.parent.position;
                txtStarPrize.transform.parent.position = txtFirstPassPrize.transform.parent.position;
            }
            else
            {
                txtFirstPass.gameObject.SetActive(true);
            }
            if (oa.record == 0)
            {
                txtRecondPrize.transform.parent.gameObject.SetActive(false);
            }
             
            GameInterfaceImp.allRecond = show;
            PlayerManager.Instance.AddCoins( show );

            // ShowWin hides both buttons first. ShowGetPrize brings them back after the delay,
            // with run-again only for non-exam maps.
            this.ShowWin();
            StartCoroutine(this.ShowPrize(0.5f, !oa.isExam));
            

        }
        else
        {
            
            // On a loss the best time is hidden and the label reads Fail in red. Exams also lose
            // the run-again button that ShowLose just enabled.
            txtBestTime.gameObject.SetActive(false);
            txtFirstPass.text = "Fail";
            txtFirstPass.color = new Color(221 / 255f, 49 / 255f, 49 / 255f);
            this.ShowLose();
            if(oa.isExam)
            {
                btnRunAgain.gameObject.SetActive(false);
            }
        }
        imgSettlement.gameObject.SetActive(true);
        RCC_Camera.Instance.AutoChange();
    }

    private void ShowWin()
    {
        btnContinue.gameObject.SetActive(false);
        btnRunAgain.gameObject.SetActive(false);
    }

    private void ShowLose()
    {
        btnContinue.gameObject.SetActive(true);
        btnRunAgain.gameObject.SetActive(true);
    }

    /// <summary>
    /// Waits the given seconds, then calls ShowGetPrize with the same flag.
    /// </summary>
    IEnumerator ShowPrize(float time, bool showRunAgain)
    {
        yield return new WaitForSeconds(time);
        ShowGetPrize(showRunAgain);
    }

    /// <summary>
    /// Each nonzero award row slides in from one screen width to the right, 0.3 seconds after the
    /// previous one. The counter shownRows tracks how many rows were shown, and that count delays
    /// the total row: with all three rows, the total starts at 0.9 s and lands at 1.2 s.
    /// </summary>
    void ShowGetPrize(bool showRunAgain)
    {
        ShowbtnGetFreeCoins();
        Prize.gameObject.SetActive(true);
        int show = overargs.fristPassAward + overargs.passAward + overargs.record;

        float timed = 0.3f;
        int shownRows = 0;
        
        if (overargs.fristPassAward != 0)
        {
            txtFirstPassPrize.text = overargs.fristPassAward.ToString();
            RectTransform fpp = txtFirstPassPrize.transform.parent.GetComponent<RectTransform>();
            // The row starts one screen width to the right of its laid-out position, and the tween
            // returns it to the saved position.
            Vector3 target = new Vector3(fpp.localPosition.x + Screen.width, fpp.localPosition.y, 0);
            Vector3 res = fpp.localPosition;
            fpp.localPosition = target;
            SoundManager.Instance.PlayAudio("open");
            UIAnimation.Instance.TransfromPosition(fpp, target, res, timed, 0);
            shownRows++;
        }

        if (overargs.passAward != 0)
        {
            txtStarPrize.text = overargs.passAward.ToString();
            RectTransform ssp = txtStarPrize.transform.parent.GetComponent<RectTransform>();
            Vector3 target1 = new Vector3(ssp.localPosition.x + Screen.width, ssp.localPosition.y, 0);
            Vector3 res1 = ssp.localPosition;
            ssp.localPosition = target1;
            txtForStar.text = string.Format("For {0} Star", starNum);
            float t1 = shownRows * timed;
            SoundManager.Instance.PlayAudio("open", t1);
            UIAnimation.Instance.TransfromPosition(ssp, target1, res1, timed, t1);
            shownRows++;
        }

        if (overargs.record != 0)
        {
            float t2 = shownRows * timed;
            txtRecondPrize.text = overargs.record.ToString();
            RectTransform srp = txtRecondPrize.transform.parent.GetComponent<RectTransform>();
            Vector3 target2 = new Vector3(srp.localPosition.x + Screen.width, srp.localPosition.y, 0);
            Vector3 res2 = srp.localPosition;
            srp.localPosition = target2;
            SoundManager.Instance.PlayAudio("open", t2);
            UIAnimation.Instance.TransfromPosition(srp, target2, res2, timed, t2);
            shownRows++;
        }

        // The total row always slides in, after every nonzero award row. With one award row it
        // starts at 0.3 s.
        float t3 = shownRows * timed;
        RectTransform atrp = txtAllRecond.transform.parent.GetComponent<RectTransform>();
        Vector3 target3 = new Vector3(atrp.localPosition.x + Screen.width, atrp.localPosition.y, 0);
        Vector3 res3 = atrp.localPosition;
        atrp.localPosition = target3;
        SoundManager.Instance.PlayAudio("open", t3);
        UIAnimation.Instance.TransfromPosition(atrp, target3, res3, timed, t3);
        txtAllRecond.text = show.ToString();

        // The bottom bar again starts 300 units lower and slides back from 1 s to 1.3 s, and the
        // sound plays as it lands.
        Vector3 startp = new Vector3(bottom.localPosition.x, bottom.localPosition.y - 300, bottom.localPosition.z);
        Vector3 endp = bottom.localPosition;
        bottom.localPosition = startp;
        UIAnimation.Instance.TransfromPosition(bottom, startp, endp, 0.3f, 1);
        SoundManager.Instance.PlayAudio("open", 1.3f);
        // The rating prompt is shown at most once for each trigger, because the flag is set right
        // away. Otherwise the reward panel appears 1.2 seconds after the total row starts.
        if (MapManager.Instance.OneMapThreeStar() == 3 && !PlayerManager.Instance.Frist_three_star)
        {
            GameObject obj = Instantiate(Rate, imgSettlement.transform);
            obj.transform.localPosition = Vector3.one;
            obj.transform.localScale = Vector3.one;
            PlayerManager.Instance.Frist_three_star = true;
        }
        else if(starNum > 0 && System.Linq.Enumerable.Sum(overargs.lapdates, l => l.useNosNum) > 5 && !PlayerManager.Instance.Frist_used_nos)
        {
            GameObject obj = Instantiate(Rate, imgSettlement.transform);
            obj.transform.localPosition = Vector3.one;
            obj.transform.localScale = Vector3.one;
            PlayerManager.Instance.Frist_used_nos = true;
        }
        else
        {
            // The reward panel is stored in GameInterfaceImp.RewardPanel, and its waitTime is set
            // to 1.2 s after the total row starts. With three rows that is 0.9 + 1.2 = 2.1 s.
            GameObject obj = Instantiate(Reward, imgSettlement.transform);
            obj.transform.localPosition = Vector3.one;
            obj.transform.localScale = Vector3.one;
            GameInterfaceImp.RewardPanel = obj;
            obj.GetComponent<RewardPanel>().waitTime = t3 + 1.2f;
        }



        btnContinue.gameObject.SetActive(true);
        if(showRunAgain)
        {
            btnRunAgain.gameObject.SetActive(true);
        }

       
    }

    void ShowbtnGetFreeCoins()
    {
        btnGetFreeCoins.gameObject.SetActive(true);
        // Random.Range with int bounds excludes the upper bound, so it returns 0 or 1 with equal
        // chance, and the label matches the chosen type.
        GameMgr.gt = UnityEngine.Random.Range(0, 2) == 1 ? AdGetType.Coins : AdGetType.Nos;
        btnGetFreeCoins.transform.FindChild("txt").GetComponent<Text>().text = GameMgr.gt == AdGetType.Coins ? "FREE COINS" : "FREE NOS";

    }
} 
