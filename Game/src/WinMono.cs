/*
 * WinMono is the MonoBehaviour on a window that forwards Unity's lifecycle callbacks to a bound
 * plain WinMonoBase object. It also keeps the SortingOrderMono instances that register with it, so
 * their offsets can be reapplied together.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class WinMonoBase
{
    public string name = null;

    public WinMonoBase(string sname)
    {
        this.name = sname;
    }
    public virtual void Start()
    {
    }
    public virtual void DelayStart()
    {
    }
    public virtual void Update()
    {
    }
    public virtual void OnDestroy()
    {
    }

    public virtual void OnEnable()
    {

    }

    public virtual void OnDisable()
    {

    }
}

public class WinMono : MonoBehaviour
{

    WinMonoBase winMonoBase = null;

    WinController _controller;
    const string _container = "Container";
        List<SortingOrderMono> _listSortOrderMono = new List<SortingOrderMono>();
    int curFrame = 0;

    /// <summary>
    /// Bind before the first frame: callbacks that arrive while nothing is bound are skipped, so a
    /// late bind misses Start.
    /// </summary>
    public void BindMonoBase(WinMonoBase type)
    {
        this.winMonoBase = type;
    }

    void Awake()
    {
    }



    void Start()
    {
        if (winMonoBase != null)
        {
            winMonoBase.Start();
        }
    }
    void Update()
    {
        // curFrame moves from 0 to 1 on the first Update, so DelayStart runs once, after Start and
        // before the bound object's first Update.
        if (curFrame == 0)
        {
            curFrame++;
            if (winMonoBase != null)
            {
                winMonoBase.DelayStart();
            }
        }
        if (winMonoBase != null)
        {
            winMonoBase.Update();
        }
    }
    void OnDestroy()
    {
        if (winMonoBase != null)
        {
            winMonoBase.OnDestroy();
        }
    }

    void OnEnable()
    {
        if (winMonoBase != null)
        {
            winMonoBase.OnEnable();
        }
    }

    void OnDisable()
    {
        if (winMonoBase != null)
        {
            winMonoBase.OnDisable();
        }
    }


    #region 页面层级sort order

        public void AddSortOrderMono(SortingOrderMono mono)
        {
            _listSortOrderMono.Add(mono);
        }

        /// <summary>
        /// Each registered instance reapplies its stored offset against the current order of its
        /// window canvas.
        /// </summary>
        public void ResetWinSortingOrder()
        {
            for (int i = 0; i < _listSortOrderMono.Count; i++)
            {
                _listSortOrderMono[i].Reset();
            }
        }

        #endregion
}
