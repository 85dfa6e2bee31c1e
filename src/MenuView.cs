/*
 * Runs the start menu. Awake wires its buttons, initialises the message window and sign, and
 * chooses the canvas scaler's match mode from the screen's aspect ratio. Start shows the menu or
 * forwards to the car or map panel depending on GameMgr.bp, and pulses the tap-to-play label. The
 * play button is wired on the first Update, and it leads to the car panel, after a full-screen ad
 * when play or start counts are positive.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MenuView : PanelBase<MenuView>
{
    /// <summary>
    /// 查看分享界面
    /// </summary>
    public Button btnMore;

    /// <summary>
    /// 进入车库界面
    /// </summary>
    public Button btnPlay;

    /// <summary>
    /// 退出游戏
    /// </summary>
    public Button btnExit;

    /// <summary>
    /// 游戏1
    /// </summary>
    public Button btnGame1;

    /// <summary>
    /// 游戏2
    /// </summary>
    public Button btnGame2;

    /// <summary>
    /// 开发者网页
    /// </summary>
    public Button btnOpenWeb;

    public Text txtTapToPlay;

    /// <summary>
    /// Both are initialised from this Awake, which is where MessageWindow.Instance gets assigned.
    /// </summary>
    public MessageWindow messageWindow;
    public Sign sign;

    /// <summary>
    /// Guards the one-time wiring of btnPlay inside Update.
    /// </summary>
    bool rigister = false;

    public override void Awake()
    {
        base.Awake();
        RegisterBtn(btnMore, OnBtnMoreClick);
        RegisterBtn(btnExit, OnBtnExitClick);
        RegisterBtn(btnOpenWeb, () => { Application.OpenURL("https://studio.example/"); });
        RegisterBtn(btnGame1, OnBtnGameClick, 1);
        RegisterBtn(btnGame2, OnBtnGameClick, 2);
        messageWindow.Init();
        sign.Init();
        float standardWidth = 1280;
        float standardHeight = 720;
        float mWidth = 0;
        float mHeight = 0;
        float mFloat = 0;

        mWidth = Screen.width;
        mHeight = Screen.height;
        // With a 1280x720 reference the ratio is about 1.778. A 1024x768 screen gives 1.333, which
        // is narrower, so mFloat becomes about 1.333 and the scaler matches width. A 1920x1080
        // screen is not narrower, so mFloat stays 0 and the scaler matches height.
        float standard = standardWidth / standardHeight;
        float Wh = mWidth / mHeight;
        if (Wh < standard)
        {
            mFloat = standard / Wh;
        }
        CanvasScaler cs = transform.parent.GetComponent<CanvasScaler>();
        // mFloat only serves as a flag here. Its value beyond zero or non-zero is not used.
        if (mFloat == 0)
        {
            cs.matchWidthOrHeight = 1;
        }
        else
        {
            cs.matchWidthOrHeight = 0;
        }
    }

    private void Start()
    {
        if (!PlayerManager.Instance.GuideEd)
        {
        }
        ShowPanel();
        StartCoroutine(TextAni());
    }

    /// <summary>
    /// 开始按钮
    /// </summary>
    private void OnBtnPlayClick()
    {
        SoundManager.Instance.PlayAudio("start");
        // When either count is positive, the switch to the car panel runs as the callback passed
        // to ShowFullAds instead of running at once.
        if (PlayerManager.Instance.PlayNum > 0 || PlayerManager.Instance.StartNum > 0)
        {
            AdsManager.ShowFullAds(() =>
            {
                HidePanel();
                PanelBase<CarsView>.Instance.ShowPanel();
            });
        }
        else
        {
            HidePanel();
            PanelBase<CarsView>.Instance.ShowPanel();
        }
    }

    /// <summary>
    /// 打开分享界面
    /// </summary>
    private void OnBtnMoreClick()
    {
        PanelBase<ShareView>.Instance.ShowPanelAndMore();
        SoundManager.Instance.PlayAudio("click");
    }

    /// <summary>
    /// 推出游戏
    /// </summary>
    private void OnBtnExitClick()
    {
        SoundManager.Instance.PlayAudio("click");
        GameManager.ExitGame(() => { PanelBase<ShareView>.Instance.ShowPanel(); });
    }

    private void OnBtnGameClick(int i)
    {
        // Only 1 and 2 open a download page, and any other value does nothing.
        switch (i)
        {
            case 1:
                GameManager.OpenDownload("com.example.cardriving");
                break;
            case 2:
                GameManager.OpenDownload("com.example.trafficdrift");
                break;
            default:
                break;
        }
    }

    public void ShowPanel()
    {
        // Time.deltaTime is zero while timeScale is 0, so this reset lets TextAni and other
        // time-based animations move.
        Time.timeScale = 1;
        // Cars, CarUP and Gift all open the car panel, NextCar first switches to the next car, Map
        // reopens the map on the current episode, and values not listed show nothing. GameStart is
        // called in every case.
        switch (GameMgr.bp)
        {
            case BackPanel.Normal:
                UIGameObject.SetActive(true);
                break;
            case BackPanel.Cars:
                StartCoroutine(ShowCars());
                break;
            case BackPanel.NextCar:
                CarManager.Instance.currentCar = CarManager.Instance.GetNextCar();
                StartCoroutine(ShowCars());
                break;
            case BackPanel.CarUP:
                StartCoroutine(ShowCars());
                break;
            case BackPanel.Gift:
                StartCoroutine(ShowCars());
                break;
            case BackPanel.Map:
                StartCoroutine(ShowMap());
                break;
        }
        GameManager.GameStart();
    }

    private void Update()
    {
        if (!rigister)
        {
            // Registered on the first Update rather than in Awake, and only once because of the
            // flag.
            RegisterBtn(btnPlay, OnBtnPlayClick);
            rigister = true;
        }
    }

    IEnumerator ShowCars()
    {
        // Waits one frame before opening the car panel.
        yield return 1f;
        PanelBase<CarsView>.Instance.ShowPanel();
    }

    IEnumerator ShowMap()
    {
        yield return 1f;
        PanelBase<MapView>.Instance.ShowPanelSelectedMap();
    }

    public void HidePanel()
    {
        UIGameObject.SetActive(false);
    }

    IEnumerator TextAni()
    {
        float time = 0f;
        bool add = false;
        txtTapToPlay.fontSize = 25;
        while (true)
        {
            // Turns around at the ends: a size of 25 makes time grow and a size of 35 makes it
            // shrink.
            if (txtTapToPlay.fontSize == 25)
            {
                add = true;
            }
            else if (txtTapToPlay.fontSize == 35)
            {
                add = false;
            }
            if (add)
            {
                time += Time.deltaTime;
            }
            else
            {
                time -= Time.deltaTime;
            }
            // The size follows time over 0.5 s, so a time of 0.25 gives size 30. Mathf.Lerp
            // clamps, so the size stays between 25 and 35, and the loop runs until the coroutine
            // is stopped.
            txtTapToPlay.fontSize = (int)Mathf.Lerp(25, 35, time / 0.5f);
            yield return 1f;
        }
    }
}
