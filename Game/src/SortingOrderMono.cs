/*
 * Sets the sorting order of renderers under its GameObject to the sorting order of the owning
 * window's Canvas plus an offset, so sprites and effects layer relative to that window. In Awake
 * it registers with the nearest WinMono up the hierarchy, which can later call Reset on every
 * registered instance to reapply the stored offset. An inspector Level supplies the offset at
 * Start, except for SetByCode, where SetOffset provides it.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class SortingOrderMono : MonoBehaviour
{
    public enum Level
    {
        /// <summary>
        /// Each value is used directly as the offset. For example, Up on a window canvas at order
        /// 10 gives 11. Start never applies SetByCode as a number.
        /// </summary>
        Bottom = -2,
        Down = -1,
        Middle = 0,
        Up = 1,
        Top = 2,
        SetByCode = 100
    }

    public Level offset;
    private int iOffset;

    private Canvas wincanvas = null;
    private bool bInit;

    public static SortingOrderMono Get(GameObject go)
    {
        return go.GetComponent<SortingOrderMono>() ?? go.AddComponent<SortingOrderMono>();
    }

    void Init()
    {
        // Guards against registering twice, since both Awake and UpdateOffset call Init. The
        // GameObject needs a WinMono among its parents, otherwise winMono is null and
        // AddSortOrderMono throws NullReferenceException.
        if (!bInit)
        {
            bInit = true;
            WinMono winMono = gameObject.GetComponentInParent<WinMono>();
            winMono.AddSortOrderMono(this);
        }
    }

    void Awake()
    {
        Init();
    }

    void Start()
    {

        if (offset != Level.SetByCode)
        {
            iOffset = (int)offset;
            Reset();
        }
    }

    void OnDestroy()
    {
        wincanvas = null;
    }

    public void Reset()
    {
        UpdateOffset(iOffset, null);
    }

    public void SetOffset(int toOffset, GameObject parent)
    {
        offset = Level.SetByCode;
        UpdateOffset(toOffset, parent);
    }

    /// <summary>
    /// Reset card's sorting layer and order
    /// </summary>
    /// <param name="toOffset">To the preset offset</param>
    private void UpdateOffset(int toOffset, GameObject parent)
    {
        Init();
        if (gameObject == null)
        {
            return;
        }

        iOffset = toOffset;

        int parentOrder = 0;

        // The window canvas is cached after the first successful lookup, so later calls ignore the
        // parent argument. The lookup tries parent's Canvas first, then the Canvas on the
        // enclosing WinMono, and otherwise uses base order 0.
        if (wincanvas)
        {
            parentOrder = wincanvas.sortingOrder;
        }
        else
        {
            if (parent)
            {
                wincanvas = parent.GetComponent<Canvas>();
            }

            if (wincanvas == null)
            {
                WinMono selfWin = gameObject.GetComponentInParent<WinMono>();
                if (selfWin)
                {
                    wincanvas = selfWin.gameObject.GetComponent<Canvas>();
                }
            }
            if (wincanvas)
            {
                parentOrder = wincanvas.sortingOrder;
            }
        }

        SpriteRenderer[] sprites = gameObject.GetComponentsInChildren<SpriteRenderer>(true);
        foreach (var sprite in sprites)
        {
            sprite.sortingOrder = parentOrder + iOffset;
        }
        Canvas canvas = gameObject.GetComponent<Canvas>();
        // When this object has its own Canvas, it overrides sorting and returns here, which leaves
        // child particle and other non-sprite renderers unchanged.
        if (canvas)
        {
            canvas.overrideSorting = true;
            canvas.sortingOrder = parentOrder + iOffset;
            return;
        }
        else
        {
            // 新增的Particle System 代码
            ParticleSystem[] particles = gameObject.GetComponentsInChildren<ParticleSystem>(true);
            foreach (var particle in particles)
            {
                particle.GetComponent<Renderer>().sortingOrder = parentOrder + iOffset;
            }
        }

        Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>(true);
        foreach (var renderer in renderers)
        {
            renderer.sortingOrder = parentOrder + iOffset;
        }
    }

}
