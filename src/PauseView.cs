using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The pause panel: resume (after a 3-2-1), back to the menu, the control and camera choices,
/// and the offer of nos for a video.
/// </summary>
public class PauseView : PanelBase<PauseView>
{
    public Button btnResume;
    public Button btnMenu;
    /// <summary>
    /// 操控方式, by SetManager.ControlType
    /// </summary>
    public Button[] btnControls;
    /// <summary>
    /// 摄像机视角, by SetManager.CameraType
    /// </summary>
    public Button[] btnCameras;
    public GameObject getNos;
    public Button btnGetNos;
    public Button btnCloseGetNos;
    public PauseAni pauseAni;

    public override void Awake()
    {
        base.Awake();
        RegisterBtn(btnResume, OnBtnResumeClick);
        RegisterBtn(btnMenu, OnBtnMenuClick);
        RegisterBtn(btnGetNos, OnBtnGetNosClick);
        RegisterBtn(btnCloseGetNos, HideGetNos);
        for (int i = 0; i < btnControls.Length; i++)
        {
            RegisterBtn(btnControls[i], OnBtnControlClick, i);
        }
        for (int i = 0; i < btnCameras.Length; i++)
        {
            RegisterBtn(btnCameras[i], OnBtnCameraClick, i);
        }
    }

    public void Init()
    {
        UIGameObject.SetActive(false);
        getNos.SetActive(false);
        pauseAni.gameObject.SetActive(false);
    }

    public void ShowPanel()
    {
        Time.timeScale = 0;
        UIGameObject.SetActive(true);
        GameManager.GamePause(null);
    }

    private void OnBtnResumeClick()
    {
        SoundManager.Instance.PlayAudio("click");
        UIGameObject.SetActive(false);
        pauseAni.Show(() => { Time.timeScale = 1; });
    }

    private void OnBtnMenuClick()
    {
        SoundManager.Instance.PlayAudio("click");
        Time.timeScale = 1;
        GameMgr.bp = BackPanel.Normal;
        GameManager.BackMenu(() => { SceneManager.LoadScene("Garage"); });
    }

    private void OnBtnControlClick(int i)
    {
        SoundManager.Instance.PlayAudio("click");
        SetManager.Instance.ControlType = i;
        SetController();
    }

    private void OnBtnCameraClick(int i)
    {
        SoundManager.Instance.PlayAudio("click");
        SetManager.Instance.CameraType = i;
        SetCamera();
    }

    /// <summary>
    /// Applies the stored control type; the chosen button is the one that cannot be tapped.
    /// </summary>
    public void SetController()
    {
        InputSystem.Instance.controlType = SetManager.Instance.ControlType;
        for (int i = 0; i < btnControls.Length; i++)
        {
            btnControls[i].interactable = i != SetManager.Instance.ControlType;
        }
    }

    public void SetCamera()
    {
        RCC_Camera.Instance.InitCameraType(SetManager.Instance.CameraType);
        for (int i = 0; i < btnCameras.Length; i++)
        {
            btnCameras[i].interactable = i != SetManager.Instance.CameraType;
        }
    }

    /// <summary>
    /// No nos left: offers three for a video.
    /// </summary>
    public void ShowGetNos()
    {
        getNos.SetActive(true);
    }

    private void OnBtnGetNosClick()
    {
        getNos.SetActive(false);
        GameMgr.gt = AdGetType.Nos;
        GameManager.GetFreeCoint();
    }

    private void HideGetNos()
    {
        SoundManager.Instance.PlayAudio("click");
        getNos.SetActive(false);
    }
}
