/*
 * Promotion panel that shows a randomly chosen entry. ShowPanel counts its calls in
 * GameMgr.Instance.tgcount and shows nothing once the count passes 3. One random index is used for
 * icons, xcs and tgNane, so all three arrays must be at least icons.Length long. The game button
 * opens a download for index 0, 1 or 2, and any other index does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopularizeView : PanelBase<PopularizeView> {

    public Button btnClose;
    public Button btnGame3;
    public Text txtTgName;
    public Image TGIcon;
    public Image TGXc;
    public int index;
    public Sprite[] icons;
    public Sprite[] xcs;
    public string[] tgNane;
    public override void Awake()
    {
        base.Awake();
        // Hide is overridden below, so closing also plays the click sound.
        RegisterBtn(btnClose, Hide);

        RegisterBtn(btnGame3, OnBtnGame3Click);

    }

    public override void Hide()
    {
        base.Hide();
        SoundManager.Instance.PlayAudio("click");

    }
    private void OnBtnGame3Click()
    {
        switch (index)
        {
            case 0:
                GameManager.OpenDownload("com.racing.car.driving.city.obdelin");
                    break;
            case 1:
                GameManager.OpenDownload("com.racing.city.traffic.drift.car.obdelin");
                break;
            case 2:
                GameManager.OpenDownload("com.racing.moto.fever.obdelin");
                break;
        }
    }

    public void ShowPanel()
    {
        GameMgr.Instance.tgcount++;
        // The count rises before the check, so the fourth call sets it to 4 and returns without
        // showing the panel.
        if(GameMgr.Instance.tgcount>3)
        {
            return;
        }
        UIGameObject.SetActive(true);
        // The upper bound is excluded, so index ranges from 0 to icons.Length - 1.
        index = UnityEngine.Random.Range(0, icons.Length);
        TGIcon.sprite = icons[index];
        TGXc.sprite = xcs[index];
        txtTgName.text = tgNane[index];
    }
}
