/*
 * UIMaskWin is the logic for the mask window: a plain WinMonoBase whose Start, run by WinMono,
 * fetches its controller and root transform from UIManager by name and reads the KBEngine player
 * as an Avatar; its event hooks are empty. UIMaskWinController gives that window its level and
 * prefab path through WinController. ButtonListener replaces a GameObject's Button with pointer
 * handlers that call click, double-click, press, up, long-press and submit delegates. Each
 * delegate receives the GameObject plus a stored int and string. For ScaleTint and Both, it also
 * plays a shrink on press and a bounce on release.
 */
using UI.Controller;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIMaskWin : WinMonoBase
{
    #region 自动生成的代码

    private UI.Controller.ControllerBase controller;
    UIMaskWinController ctrl;
    private UnityEngine.Transform root;
    private UnityEngine.UI.Button closeBtn;
    private ButtonListener mask;
    Avatar avatar;
    /// <summary>
    /// Must equal the window's key in ControllerMapping, since it is used both for the controller
    /// lookup and for DestroyWin.
    /// </summary>
    string wName = "UIMaskWin";

    public UIMaskWin(string sname)
        : base(sname)
    {
    }

    /// <summary>
    /// Matches ButtonListener.VoidDelegate so it can be bound as a click handler; its arguments are
    /// ignored.
    /// </summary>
    void CloseWin(GameObject go, int i, string s)
    {
        UIManager.DestroyWin(wName);
    }
   
    private void AutoBind()
    {
    }
    private void InstallEvent()
    {
    }
    private void UnInstallEvent()
    {
    }
  
    private void InitSetting()
    {
        // The cast throws InvalidCastException if the controller registered under this name is of
        // another type.
        controller = UIManager.GetWinController(wName);
        ctrl = (UIMaskWinController)controller;
        root = controller.winObject.transform;

        avatar = (Avatar)KBEngine.KBEngineApp.app.player();
    }
    #endregion

    /// <summary>
    /// InitSetting runs first so controller and root are set before binding and event installation.
    /// </summary>
    public override void Start()
    {
        InitSetting();
        AutoBind();
        InstallEvent();
    }

    public override void OnDestroy()
    {
        UnInstallEvent();
    }

    public override void OnEnable()
    {
    }

    public override void OnDisable()
    {

    }
}


/// <summary>
/// Through the WinController constructor this gets level TOP_TOP and prefab path
/// UI/UIMaskWin/UIMaskWin.
/// </summary>
public class UIMaskWinController : WinController
{
    public UIMaskWinController(string uiName)
        : base(uiName)
    {

    }
}
public class ButtonListener : UnityEngine.MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, ISubmitHandler
{
    /// <summary>
    /// Only ScaleTint and Both trigger anything in DoPressAction, DoUpAction and OnPointerUp; None
    /// and HighLightTint leave the scale alone.
    /// </summary>
    public enum ButtonTransition
    {
        None,
        HighLightTint,
        ScaleTint,
        Both
    }
    public delegate void VoidDelegate(UnityEngine.GameObject go, int iParam, string sParam);

    /// <summary>
    /// Seconds the left button must be held, as measured by longLastTime in Update, for release to
    /// call onLongPressed instead of onPress.
    /// </summary>
    private float longPresseTime = 0.5f; //长按最小时间
    public VoidDelegate onClick;
    public VoidDelegate onDoubleClick;
    public VoidDelegate onPress;
    public VoidDelegate onUp;
    public VoidDelegate onSubmit;
    public VoidDelegate onLongPressed;
    /// <summary>
    /// Real time of the last single click. It is reset to 0 after a double click, so a third quick
    /// click counts as single again.
    /// </summary>
    private float lastRealTime;
    private float longLastTime;
    private bool longPresState;
    private bool longBegin;
    private bool bPressed;

    public int iParam;
    public string sParam;
    public Vector3 clickPosition;
    public bool bGetPos;
    /// <summary>
    /// Cleared on pointer down and set on every OnPointerClick, which lets needClick tell whether
    /// the EventSystem already delivered the click.
    /// </summary>
    private bool bRunClickFunc;


    //缩放到多少
    public float scaleDelta = 0.85f;
    /// <summary>
    /// Resting scale captured in Start; every animation target is computed from it.
    /// </summary>
    private Vector3 originalScale;
    public ButtonTransition actionType;

    //缩放偏移
    public float offset = 0.15f;
    //每次缩放大约耗时
    public float scaleDeltaTime = 0.06f;
    //图片高亮倍数
    public float hightLightValue = 1.3f;

    private void Start()
    {
        originalScale = transform.localScale;
    }

    /// <summary>
    /// Any Button on the object is destroyed, and Destroy takes effect at the end of the frame. An
    /// existing ButtonListener is reused; otherwise one is added.
    /// </summary>
    public static ButtonListener Get(UnityEngine.GameObject go)
    {
        ButtonListener listener = go.GetComponent<ButtonListener>();

        if (go.GetComponent<Button>() != null)
        {
            UnityEngine.Debug.Log(" 发现Button go.name = " + go.name);
            Destroy(go.GetComponent<Button>());
        }

        if (null == listener)
        {
            listener = go.AddComponent<ButtonListener>();
        }
        return listener;
    }

    /// <summary>
    /// Each overload replaces onClick; the shorter ones keep the parameters they omit at their
    /// previous values.
    /// </summary>
    public void BindClick(VoidDelegate func, int iparam, string sparam)
    {
        onClick = func;
        this.iParam = iparam;
        this.sParam = sparam;
    }
    
    public void BindClick(VoidDelegate func, int iparam)
    {
        onClick = func;
        this.iParam = iparam;
    }
    public void BindClick(VoidDelegate func)
    {
        onClick = func;
    }

    /// <summary>
    /// Clears onClick, onPress and onLongPressed, then destroys the component at once rather than
    /// at the end of the frame.
    /// </summary>
    public static void Remove(UnityEngine.GameObject go)
    {
        ButtonListener listener = go.GetComponent<ButtonListener>();
        if (listener == null) return;

        listener.onClick = null;
        listener.onPress = null;
        listener.onLongPressed = null;

        UnityEngine.Object.DestroyImmediate(listener);
        listener = null;
    }

    public static void Bind(UnityEngine.GameObject go, string sType, VoidDelegate func, int iParam, string sParam)
    {
        ButtonListener listener = Get(go);
        if (listener == null) return;

        // Unknown names, including "onSubmit", set no delegate, but iParam and sParam below are
        // still overwritten.
        switch (sType)
        {
            case "onClick":
                listener.onClick = func;
                break;

            case "onDoubleClick":
                listener.onDoubleClick = func;
                break;

            case "onPress":
                listener.onPress = func;
                break;

            case "onUp":
                listener.onUp = func;
                break;

            case "longPress":
                listener.onLongPressed = func;
                break;
        }
        listener.iParam = iParam;
        listener.sParam = sParam;
    }

    #region 按下抬起点击事件
    //点击事件
    public void OnPointerClick(PointerEventData eventData)
    {
        bRunClickFunc = true;
        // Left clicks at 10.0 s and 10.2 s of real time are 0.2 apart, within 0.3, so the second
        // one fires onDoubleClick instead of onClick. With no onDoubleClick set, every left click
        // is handled as a single click.
        if (null != onDoubleClick && eventData.button == PointerEventData.InputButton.Left && Time.realtimeSinceStartup - lastRealTime <= 0.3)
        {
            lastRealTime = 0;
            onDoubleClick(gameObject, iParam, sParam);
        }
        else
        {
            if (null != onClick && eventData.button == PointerEventData.InputButton.Left)
            {
                // Objects tagged noClickSound skip the click sound but still get onClick.
                if (gameObject.tag != "noClickSound")
                {
                    Utils.Singleton<BgmMgr>.Instance().PlayOnceSound("Sounds/Pub/click5", 0.5f);
                }
                onClick(gameObject, iParam, sParam);
            }
            lastRealTime = Time.realtimeSinceStartup;
        }
        return;
    }
    //按下事件
    public void OnPointerDown(PointerEventData eventData)
    {
        bRunClickFunc = false;
        bPressed = true;
        DoPressAction();
        // Without a long-press handler, onPress fires on pointer down. With one, the press is
        // deferred to release, where the hold time chooses between onLongPressed and onPress.
        if (null == onLongPressed)
        {
            if (null != onPress && eventData.button == PointerEventData.InputButton.Left)
            {
                onPress(gameObject, iParam, sParam);
            }
        }
        else
        {
            if (onLongPressed != null && eventData.button == PointerEventData.InputButton.Left && longBegin == false)
            {
                longBegin = true;
                longLastTime = 0;
            }
        }
    }
    //抬起事件
    public void OnPointerUp(PointerEventData eventData)
    {
        DoUpAction();
        if (null != onUp && eventData.button == PointerEventData.InputButton.Left)
        {
            onUp(gameObject, iParam, sParam);
        }

        if (onLongPressed != null)
        {
            // Example: a hold of 0.7 s is at least 0.5 and gives onLongPressed, while a hold of
            // 0.3 s gives onPress if it is set.
            if (eventData.button == PointerEventData.InputButton.Left && longBegin == true)
            {
                longBegin = false;
                if (longLastTime >= longPresseTime)
                {
                    onLongPressed(gameObject, iParam, sParam);
                }
                else if (onPress != null)
                {
                    onPress(gameObject, iParam, sParam);
                }
            }
        }
        if (onClick != null)
        {
            if (actionType == ButtonTransition.Both || actionType == ButtonTransition.ScaleTint)
            {
                // A release within 10 pixels of the press point counts as a tap, and needClick
                // then makes sure the click runs.
                if (Vector2.Distance(eventData.pressPosition, eventData.position) <= 10f)
                {
                    //等一帧执行点击事件
                    StartCoroutine(needClick(eventData));
                }
            }
        }
    }

    private System.Collections.IEnumerator needClick(PointerEventData eventData)
    {
        yield return new WaitForEndOfFrame();
        // Runs OnPointerClick only if the EventSystem did not already call it this frame, so a tap
        // fires one click, not two.
        if (gameObject != null && bRunClickFunc == false)
        {
            OnPointerClick(eventData);
        }
    }

    //选中事件
    public void OnSubmit(BaseEventData eventData)
    {
        if (null != onSubmit)
        {
            onSubmit(gameObject, iParam, sParam);
        }
    }
    #endregion

    #region 缩放动画
    private void DoPressAction()
    {
        switch (actionType)
        {
            case ButtonTransition.ScaleTint:
            case ButtonTransition.Both:
                // Press shrink: snaps to originalScale, then eases to scaleDelta times it (0.85
                // for unit scale) over scaleDeltaTime.
                Scale(originalScale, originalScale * scaleDelta, scaleDeltaTime);
                break;
        }
    }

    //按钮抬起缩放动画
    private void DoUpAction()
    {
        switch (actionType)
        {
            case ButtonTransition.ScaleTint:
            case ButtonTransition.Both:
                // The press shrink stops, so only the release bounce drives the scale.
                if (scale_coroutine != null)
                {
                    StopCoroutine(scale_coroutine);
                }
                scale_coroutine = StartCoroutine(ScaleAnimation(scaleDeltaTime, scaleDeltaTime));
                break;
        }
    }
    private void Update()
    {
        if (onLongPressed != null)
        {
            if (longBegin == true)
            {
                // Accumulates only while a left press with a long-press handler is in progress;
                // OnPointerUp reads and clears longBegin.
                longLastTime += Time.deltaTime;
            }
        }
    }
    //缩放动画
    Coroutine scale_coroutine;
    /// <summary>
    /// Stops a release bounce still running and snaps to start_scale first, so a press always
    /// begins from the resting size.
    /// </summary>
    private void Scale(Vector3 start_scale, Vector3 to_scale, float time)
    {
        if (scale_coroutine != null)
        {
            StopCoroutine(scale_coroutine);
        }
        transform.localScale = start_scale;
        scale_coroutine = StartCoroutine(ScaleTo(to_scale, time));
    }
    IEnumerator ScaleTo(Vector3 to_scale, float time)
    {
        float timer = 0;
        Vector3 cur_scale = transform.localScale;

        // Each frame moves fraction p of the remaining distance from the current scale. Lerp
        // clamps p at 1, so the final pass lands exactly on to_scale.
        while (timer <= time)
        {
            timer += Time.deltaTime;
            float p = timer / time;
            Vector3 result = Vector3.Lerp(transform.localScale, to_scale, p);
            transform.localScale = result;
            yield return null;
        }
    }
    IEnumerator ScaleAnimation(float scaleDeltaTimeAB, float scaleDeltaTimeBC)
    {
        //decrease get to point B
        Vector3 toScaleB = originalScale + new Vector3(offset, offset, offset);
        Vector3 tointA = originalScale * scaleDelta;
        float timer = 0;
        // Phase one eases from the current, shrunk scale up to originalScale plus offset on every
        // axis, e.g. 1 + 0.15 = 1.15.
        while (timer <= scaleDeltaTimeAB)
        {
            timer += Time.deltaTime;
            float p = timer / scaleDeltaTimeAB;
            Vector3 result = Vector3.Lerp(transform.localScale, toScaleB, p);
            transform.localScale = result;
            yield return null;
        }

        //increase get to point C
        float highLightValueC = (scaleDelta + 1.0f) / 2f;
        // The phase two target on each axis is the mean of scaleDelta and originalScale, e.g.
        // (0.85 + 1) / 2 = 0.925 for unit scale.
        Vector3 toScaleC = new Vector3((scaleDelta + originalScale.x) / 2f, (scaleDelta + originalScale.y) / 2f, (scaleDelta + originalScale.z) / 2f);
        timer = 0;
        Vector3 tointB = originalScale + new Vector3(offset, offset, offset);
        while (timer <= scaleDeltaTimeBC)
        {
            timer += Time.deltaTime;
            float p = timer / scaleDeltaTimeBC;
            Vector3 result = Vector3.Lerp(transform.localScale, toScaleC, p);
            transform.localScale = result;
            yield return null;
        }

        //get back to point A
        toScaleC = originalScale;
        timer = 0;
        Vector3 fromC = new Vector3(scaleDelta, scaleDelta, scaleDelta);
        // Phase three eases back to originalScale. The three phases of scaleDeltaTime each take
        // about 0.18 s at the defaults.
        while (timer <= scaleDeltaTimeBC)
        {
            timer += Time.deltaTime;
            float p = timer / scaleDeltaTimeBC;
            Vector3 result = Vector3.Lerp(transform.localScale, toScaleC, p);
            transform.localScale = result;
            yield return null;
        }
    }
    #endregion

}
