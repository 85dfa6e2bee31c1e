/*
 * Keeps the game settings (mute, view, control type, camera, music and sound volume) as fields
 * loaded once from PreviewLabs.PlayerPrefs. Each property setter saves its new value right away
 * under a private key.
 */
using UnityEngine;

public class Set {

	//存储变量
	private const string STR_MUTE = "Mute";//静音按钮
	private const string STR_BLUR = "STR_BLUR";//第三人称视角
	private const string STR_CONTROL = "STR_CONTROL";//操控类型
	private const string STR_CAMERA = "STR_CAMERA";//摄像机视角
	private const string STR_MUSIC_VOLUME = "STR_MUSIC_VOLUME";//音乐音量
	private const string STR_SOUND_VOLUME = "STR_SOUND_VOLUME";//音效音量

	/// <summary>
	/// Mute 静音
	/// </summary>
	private bool mute;
	/// <summary>
	/// Blur 第三人称视角
	/// </summary>
	private bool blur;
	/// <summary>
	/// ControlType  操控类型
	/// </summary>
	private int controlType;
	/// <summary>
	/// CameraPoint 摄像机视角
	/// </summary>
	private int cameraPoint;
	/// <summary>
	/// MusicVolume 音乐音量
	/// </summary>
	private float musicVolume;
	/// <summary>
	/// SoundVolume 音效音量
	/// </summary>
	private float soundVolume;


	/// <summary>
	/// Defaults when nothing is saved: mute off, Blur true, control and camera 0, music at 0.5 and
	/// effects at 1.
	/// </summary>
	public Set(){
		// The mute key is the plain string Mute rather than an STR_-prefixed name, and only that
		// exact key finds the saved value.
		this.mute = PreviewLabs.PlayerPrefs.GetBool (STR_MUTE, false);
		this.blur = PreviewLabs.PlayerPrefs.GetBool (STR_BLUR, true);
		this.controlType = PreviewLabs.PlayerPrefs.GetInt (STR_CONTROL, 0);
		this.cameraPoint = PreviewLabs.PlayerPrefs.GetInt (STR_CAMERA, 0);
		this.musicVolume = PreviewLabs.PlayerPrefs.GetFloat (STR_MUSIC_VOLUME, 0.5f);
		this.soundVolume = PreviewLabs.PlayerPrefs.GetFloat (STR_SOUND_VOLUME, 1f);


	}

	public bool Mute{
		get{
			return mute;
		}
		set {
			mute = value;
			PreviewLabs.PlayerPrefs.SetBool (STR_MUTE, value);
		}
	}

	/// <summary>
	/// ControlType and CameraPoint are stored as raw ints with no check against a valid range.
	/// </summary>
	public int ControlType{
		get{
			return controlType;
		}
		set {
			controlType = value;
			PreviewLabs.PlayerPrefs.SetInt (STR_CONTROL, value);
		}
	}

	public int CameraPoint{
		get{
			return cameraPoint;
		}
		set {
			cameraPoint = value;
			PreviewLabs.PlayerPrefs.SetInt (STR_CAMERA, value);
		}
	}

	/// <summary>
	/// Volumes are saved exactly as given, with no clamp to 0..1.
	/// </summary>
	public float MusicVolume{
		get{
			return musicVolume;
		}
		set {
			musicVolume = value;
			PreviewLabs.PlayerPrefs.SetFloat (STR_MUSIC_VOLUME, value);
		}
	}

	public float SoundVolume{
		get{
			return soundVolume;
		}
		set {
			soundVolume = value;
			PreviewLabs.PlayerPrefs.SetFloat (STR_SOUND_VOLUME, value);
		}
	}

	public bool Blur{
		get{
			return blur;
		}
		set {
			blur = value;
			PreviewLabs.PlayerPrefs.SetBool (STR_BLUR, value);
		}
	}

}
