/*
 * Generic base for UI panels that each keep one static instance. Awake stores the panel's
 * component of type T in Instance, and Show and Hide switch UIGameObject on or off. The
 * RegisterBtn overloads wrap handlers of several delegate shapes into parameterless onClick
 * listeners, with any extra arguments fixed at registration time.
 */
using UnityEngine;
using UnityEngine.UI;

public delegate void RegisterGameObj(GameObject go);
public delegate void RegisterName(string str);
public delegate void RegisterNull();
public delegate void RegisterBool(bool b);
public delegate void RegisterNum(int num);
public delegate void RegisterButton(Button btn);
public delegate void RegisterButtonInt(Button btn,int i);
public delegate void RegisterTwoBool(bool b1,bool b2);
public class PanelBase<T> : MonoBehaviour
{
    public GameObject UIGameObject;

	/// <summary>
	/// There is one static field per closed type, so OverView and PopularizeView each keep their
	/// own Instance. A later Awake of the same T replaces it.
	/// </summary>
	public static T Instance;

    /// <summary>
    /// Subclasses that override Awake must call base.Awake so that Instance is set.
    /// </summary>
    public virtual void Awake()
    {
        Instance = GetComponent<T>();
    }

    public virtual void Show()
    {
        UIGameObject.SetActive(true);
    }

    public virtual void Hide()
    {
        UIGameObject.SetActive(false);
    }

    /// <summary>
    /// Each call adds a new listener, so registering the same button twice runs the handler twice
    /// per click.
    /// </summary>
    public void RegisterBtn(Button btn,RegisterGameObj register,GameObject go)
    {
        btn.onClick.AddListener(() => { register(go); });
    }

    public void RegisterBtn(Button btn, RegisterNull register)
    {
        btn.onClick.AddListener(() => { register(); });
    }

    public void RegisterBtn(Button btn, RegisterName register)
    {
        // btn.name is read at click time, so a rename after registration is passed on.
        btn.onClick.AddListener(() => { register(btn.name); });
    }

    public void RegisterBtn(Button btn, RegisterNum register,int num)
    {
        btn.onClick.AddListener(() => { register(num); });
    }

    public void RegisterBtn(Button btn, RegisterBool register,bool b)
    {
        btn.onClick.AddListener(() => { register(b); });
    }

    public void RegisterBtn(Button btn, RegisterButton register)
    {
        btn.onClick.AddListener(() => { register(btn); });
    }

    public void RegisterBtn(Button btn, RegisterButtonInt register,int i)
    {
        btn.onClick.AddListener(() => { register(btn,i); });
    }

    public void RegisterBtn(Button btn, RegisterTwoBool reg, bool b1,bool b2)
    {
        btn.onClick.AddListener(()=> { reg(b1, b2); });
    }
}
