/*
 * Moves this object's local position from `from` to `to` with DOTween and reports progress through
 * callbacks. Awake records the starting local transform and publishes the object in the static
 * `current` field. Each play call snaps the object to `from` and builds a sequence: first a
 * `delay`-second wait, then a `duration`-second move. PlayForward eases linearly, while
 * PlayDefinedCurve uses `curve` and hands the sequence back to the caller. While the sequence
 * runs, `onUpdateCallback` and `onFinished` receive this GameObject.
 */
using UnityEngine;
using System.Collections;
using  DG.Tweening;

/// <summary>
/// Tween position.
/// 曲线移动的动画
/// </summary>
public class ITweenPosition : MonoBehaviour {
    /// <summary>
    /// Ease shape used only by PlayDefinedCurve, because PlayForward always uses Ease.Linear.
    /// </summary>
    public AnimationCurve curve ;
    /// <summary>
    /// Gets or sets the duration.
    /// </summary>
    /// <value>The duration.</value>
    public float duration = 1f;

    /// <summary>
    /// Gets or sets the from.
    /// </summary>
    /// <value>From.</value>
    public Vector3 from;

    /// <summary>
    /// Target local position that both play methods move toward.
    /// </summary>
    public Vector3 to ;
    /// <summary>
    /// Gets or sets the delay.
    /// </summary>
    /// <value>The delay.</value>
    public float delay;

    /// <summary>
    /// The current.
    /// </summary>
    public static GameObject current = null;
    /// <summary>
    /// 不经过C#的复杂回调处理，直接使用委托来回调
    /// </summary>
    /// <value>The on update callback.</value>
    [HideInInspector]
    public onLuaFuncDelegateWithParam onUpdateCallback;
    /// <summary>
    /// Called once the whole sequence, delay included, has finished; it can only be set by
    /// assigning the field, since there is no setter method.
    /// </summary>
    [HideInInspector]
    public onLuaFuncDelegateWithParam onFinished;

    /// <summary>
    /// 帮助脚本记录当前对象的初始状态，方便数据的重置
    /// </summary>
    public Vector3 m_beginPos = Vector3.zero;
    public Vector3 m_beginRot = Vector3.zero;
    public Vector3 m_beginScale = Vector3.zero;

    public delegate void onLuaFuncDelegate();
    public delegate void onLuaFuncDelegateWithParam(GameObject go);

    public void SetOnUpdate(onLuaFuncDelegateWithParam del)
    {
        onUpdateCallback = del;
    }

    /// <summary>
    /// Every instance that wakes overwrites `current`, so it holds the most recently awakened
    /// object.
    /// </summary>
    void Awake()
    {
        current = gameObject;

        // Records the transform as it is at Awake, which is the state ResetToBeginning goes back
        // to.
        m_beginPos = this.transform.localPosition;
        m_beginRot = this.transform.localEulerAngles;
        m_beginScale = this.transform.localScale;
    
    }

    /// <summary>
    /// Restores position, rotation and scale but does not stop any running sequence, so an active
    /// tween keeps moving the object afterwards.
    /// </summary>
    public void ResetToBeginning()
    {
        this.transform.localPosition = m_beginPos;
        this.transform.localEulerAngles = m_beginRot;
        this.transform.localScale = m_beginScale;
    }

    public void PlayForward()
    {
        // The jump to `from` happens at once, before the delay interval starts.
        transform.localPosition = from;
        // A UI element is moved through its RectTransform overload; any other object is moved
        // through its plain Transform.
        var rect = GetComponent<RectTransform>();
        Tweener tween = rect == null ?
           transform.DOLocalMove(to, duration, false) :
           rect.DOLocalMove(to, duration, false);
        // The sequence lasts delay plus duration; for example, delay 0.5 and duration 1 finish at
        // 1.5 s, and that is when onComplete fires.
        Sequence seq = DOTween.Sequence();
            seq.AppendInterval(delay);
            seq.Append(tween.SetEase(Ease.Linear));
            // Update callbacks also fire while the delay interval is running, not only during the
            // move.
            seq.onUpdate = OnLuaSetUpdate;
            seq.onComplete = OnAnimationEnd;
            seq.Play();
    }

    /// <summary>
    /// Returns the sequence so the caller can kill or chain it, which PlayForward does not allow.
    /// </summary>
    public Sequence PlayDefinedCurve()
    {
        transform.localPosition = from;
        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(delay);
        var rect = GetComponent<RectTransform>();
        Tweener tween = rect == null ?
           transform.DOLocalMove(to, duration, false) :
           rect.DOLocalMove(to, duration, false);
        // The AnimationCurve sets how progress unfolds over the tween's time in place of a fixed
        // ease.
        seq.Append(tween.SetEase(curve));
        seq.onUpdate = OnLuaSetUpdate;
        seq.onComplete = OnAnimationEnd;
        seq.Play();
        return seq;
    }


    public void PlayForwardInWorldSpace()
    {
    }

    public void PlayForward(Hashtable tb)
    {
    }

    void OnAnimationEnd()
    {
        if (onFinished != null)
        {
            onFinished.Invoke(this.gameObject);
        }
    }

    void OnLuaSetUpdate()
    {
        if (onUpdateCallback != null)
        {
            onUpdateCallback.Invoke(this.gameObject);
        }
    }
}
