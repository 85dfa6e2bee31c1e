using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// One window object holding the buy prompt (tanchang), the reward page (Props) and the toast
/// (tusi). Hiding any of them hides the whole object.
/// </summary>
public class MessageWindow : MonoBehaviour
{
    /// <summary>
    /// 实例
    /// </summary>
    public static MessageWindow Instance;

    /// <summary>
    /// 弹窗页面
    /// </summary>
    [Header("弹窗")]
    public GameObject tanchang;

    /// <summary>
    /// 弹窗内容
    /// </summary>
    public Text txtMessageTanKuang;

    /// <summary>
    /// 弹窗的确认按钮
    /// </summary>
    public Button btnBuy;

    /// <summary>
    /// 弹窗取消按钮
    /// </summary>
    public Button btnCanel;

    /// <summary>
    /// 奖励页面
    /// </summary>
    [Header("图片")]
    public GameObject Props;

    /// <summary>
    /// 奖励图片
    /// </summary>
    public Image gift;

    /// <summary>
    /// 奖励名称
    /// </summary>
    public Text giftnum;

    /// <summary>
    /// 奖励关闭按钮
    /// </summary>
    public Button btnClose;

    /// <summary>
    /// 吐丝
    /// </summary>
    [Header("吐丝")]  
    public GameObject tusi;

    /// <summary>
    /// 吐丝内容
    /// </summary>
    public Text txtMessageTuSi;


    public float timeA = 0.3f;
    public float wait = 2;
    public float timerV = 0.3f;

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // The toast starts at scale zero, so it stays unseen until a show grows it.
        Instance = this;
        gameObject.SetActive(false);
        tusi.transform.localScale = Vector3.zero;
        btnCanel.onClick.AddListener(Hide);
        if (btnClose)
        {
            btnClose.onClick.AddListener(Hide);
        }
    }

    /// <summary>
    /// 展示弹窗
    /// </summary>
    /// <param name="msg"></param>
    /// <param name="action"></param>
    public void ShowMessageTangKuang(string msg, UnityAction action)
    {
        gameObject.SetActive(true);
        tusi.gameObject.SetActive(false);
        tanchang.gameObject.SetActive(true);
        // A running toast would hide the whole window, and this prompt with it, when it ends.
        StopCoroutine("ShowTusi");
        // Clears the previous prompt's runtime listeners so only the new action fires. Then the
        // action runs before Hide.
        btnBuy.onClick.RemoveAllListeners();
        btnBuy.onClick.AddListener(action);
        btnBuy.onClick.AddListener(Hide);
        txtMessageTanKuang.text = msg;
    }

    /// <summary>
    /// 展示吐丝
    /// </summary>
    /// <param name="mes"></param>
    public void ShowMessageTusi(string mes)
    {
        gameObject.SetActive(true);
        tusi.gameObject.SetActive(true);
        tanchang.gameObject.SetActive(false);
        txtMessageTuSi.text = mes;
        // Restarting by name resets the timing when a new toast arrives during one already
        // showing. The string form matches the StartCoroutine call below.
        StopCoroutine("ShowTusi");
        gameObject.SetActive(true);
        StartCoroutine("ShowTusi");
    }

    /// <summary>
    /// 吐丝的生成消失动画
    /// </summary>
    /// <returns></returns>
    IEnumerator ShowTusi()
    {
        // With the defaults: grow for 0.3 s, hold 2 s, shrink for 0.3 s, then hide the window.
        float t = 0;
        while (t < timeA)
        {
            t += TimeWJ.DeltaTime;
            tusi.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, t / timeA);
            yield return 1f;
        }
        yield return new WaitForSeconds(wait);
        float t1 = 0;
        while (t1 < timerV)
        {
            t1 += TimeWJ.DeltaTime;
            tusi.transform.localScale = Vector3.Lerp(transform.localScale, Vector3.zero, t1 / timerV);
            yield return 1f;
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 隐藏窗口
    /// </summary>
    private void Hide()
    {
        SoundManager.Instance.PlayAudio("confirm");
        tanchang.SetActive(false);
        Props.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 展示奖励弹窗
    /// </summary>
    /// <param name="sp"></param>
    /// <param name="str"></param>
    public void ShowGiftOrAward(Sprite sp, string str)
    {
        // Does not hide the prompt or the toast, so the reward page shows alongside whatever is
        // already up.
        gameObject.SetActive(true);
        StopCoroutine("ShowTusi");
        Props.gameObject.SetActive(true);
        gift.sprite = sp;
        giftnum.text = str;
    }
}
