/*
 * Each button's handler writes the new value through SetManager.Instance and then calls Changed,
 * which rewrites all six labels and plays the click. ShowSeting opens the panel and fills the
 * labels first, so they show the stored values before any tap. The labels are always read back
 * from SetManager, not kept in this panel.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Settings panel: one button per setting, each change stored through SetManager at once. Mute,
/// blur, control (0 buttons, 1 tilt) and camera (0 behind, 1 inside) switch; each volume steps
/// by a quarter from 0 to 1, then back to 0.
/// </summary>
public class SetView : PanelBase<SetView>
{
    public Button btnMute;
    public Button btnBlur;
    public Button btnControl;
    public Button btnCamera;
    public Button btnMusic;
    public Button btnSound;
    public Button btnClose;

    public Text txtMute;
    public Text txtBlur;
    public Text txtControl;
    public Text txtCamera;
    public Text txtMusic;
    public Text txtSound;

    public override void Awake()
    {
        base.Awake();
        RegisterBtn(btnMute, () => { SetManager.Instance.Mute = !SetManager.Instance.Mute; Changed(); });
        RegisterBtn(btnBlur, () => { SetManager.Instance.Blur = !SetManager.Instance.Blur; Changed(); });
        // The modulo keeps the value at 0 or 1; a stored 2 becomes (2+1)%2 = 1.
        RegisterBtn(btnControl, () => { SetManager.Instance.ControlType = (SetManager.Instance.ControlType + 1) % 2; Changed(); });
        RegisterBtn(btnCamera, () => { SetManager.Instance.CameraType = (SetManager.Instance.CameraType + 1) % 2; Changed(); });
        RegisterBtn(btnMusic, () => { SetManager.Instance.MusicVolume = NextVolume(SetManager.Instance.MusicVolume); Changed(); });
        RegisterBtn(btnSound, () => { SetManager.Instance.SoundVolume = NextVolume(SetManager.Instance.SoundVolume); Changed(); });
        // Close plays the click itself, where the other buttons play it through Changed.
        RegisterBtn(btnClose, () => { SoundManager.Instance.PlayAudio("click"); Hide(); });
    }

    public void ShowSeting()
    {
        UIGameObject.SetActive(true);
        // The labels are refreshed on opening, since PauseView can change the control and camera
        // types elsewhere.
        UpdateTexts();
    }

    float NextVolume(float v)
    {
        // A value of 0.9 goes to 1 through Min, then to 0 on the next tap.
        return v >= 1 ? 0 : Mathf.Min(1, v + 0.25f);
    }

    void Changed()
    {
        UpdateTexts();
        SoundManager.Instance.PlayAudio("click");
    }

    void UpdateTexts()
    {
        txtMute.text = SetManager.Instance.Mute ? "ON" : "OFF";
        txtBlur.text = SetManager.Instance.Blur ? "ON" : "OFF";
        // Any control type other than 0 shows TILT.
        txtControl.text = SetManager.Instance.ControlType == 0 ? "BUTTONS" : "TILT";
        txtCamera.text = SetManager.Instance.CameraType == 0 ? "BEHIND" : "INSIDE";
        // A volume of 0.75 shows "75%".
        txtMusic.text = Mathf.RoundToInt(SetManager.Instance.MusicVolume * 100) + "%";
        txtSound.text = Mathf.RoundToInt(SetManager.Instance.SoundVolume * 100) + "%";
    }
}
