/*
 * Turns presses on this UI object into taps on 3D scene objects. A press records its position and
 * starts a timer in Update. On release, Click accepts only a short press that barely moved,
 * raycasts through MainCamera and calls OnClick on any IClick component of the hit object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TouchMap : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler
{

    public Camera MainCamera;
    private Vector2 lastPos;
    /// <summary>
    /// Seconds the pointer has been held; reset after every release.
    /// </summary>
    private float timer;
    private Vector2 downPos;

    private bool isDown;

    void Update()
    {
        if (isDown)
            timer += Time.deltaTime;
    }

    public void OnDrag(PointerEventData eventData)
    {
        lastPos = eventData.position;
    }


    public void OnPointerUp(PointerEventData eventData)
    {
        isDown = false;
        Click(eventData);

    }

    public void OnPointerDown(PointerEventData eventData)
    {
        downPos = eventData.position;
        lastPos = eventData.position;
        isDown = true;
    }


    void Click(PointerEventData eventData)//和点击的区域寻找组件
    {

        // For a tap to count, the press must last under 0.5 s and its squared movement must be
        // below 10. For example, a move of 3 px and 0 px gives 9, which passes, while a move of 3
        // px and 1 px gives 10, which fails.
        if (timer < 0.5f)//不了长按就是单击
        {
            if ((downPos - eventData.position).sqrMagnitude < 10)
            {
                RaycastHit hit;
                var ray = MainCamera.ScreenPointToRay(eventData.position);
                // The return value is ignored; hit.collider stays null on a miss, which the next
                // check handles.
                Physics.Raycast(ray, out hit);
                if (hit.collider)
                {
                    Execute(hit.collider.gameObject);
                }
            }
        }

        timer = 0f;
    }

    void Execute(GameObject go)
    {
        // Only the hit collider's own GameObject is searched, and the click sound plays only when
        // a component is found.
        IClick click = go.GetComponent<IClick>();
        if (click != null)
        {
            SoundManager.Instance.PlayAudio("click");
            click.OnClick();
        }
    }
}
