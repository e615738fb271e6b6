/*
 * Shows chat messages as "bullet" captions that scroll across the screen. When the server fires
 * SendBulletScreen, SendBullet formats the talk entry, takes an inactive cell from a fixed pool
 * and tweens it from right to left. When every cell is busy, the entry waits in talkLeftList; each
 * finished tween frees its cell and sends the earliest waiting entry. Start must run InitSetting,
 * AutoBind and InstallEvent in that order, because binding needs the root taken from the
 * controller and incoming messages need the pool. The whole container can be hidden through the
 * controller, and a saved player preference sets whether it starts visible.
 */
using DG.Tweening;
using KBEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class BulletScreenWin : WinMonoBase
{
    private UI.Controller.ControllerBase controller;
    private BulletScreenWinController ctrl;
    private Transform root;
    private Button closeBtn;
    private ButtonListener mask;
    private string wName = WName.BulletScreenWin;

    private Avatar avatar;

    private GameObject cellTemp;
    private GameObject poolRoot;
    private GameObject runRoot;
    public GameObject container;
    /// <summary>
    /// Fixed pool of 30 cells filled in AutoBind; a cell counts as free exactly when it is
    /// inactive.
    /// </summary>
    private List<GameObject> cellPools = new List<GameObject>();

    /// <summary>
    /// Talk entries that arrived while every cell was in use; one is drained each time a bullet
    /// finishes.
    /// </summary>
    private List<TALK_INFO> talkLeftList = new List<TALK_INFO>();
    public BulletScreenWin(string sname) : base(sname)
    {
    }
    private void CloseWin(GameObject go, int i, string s)
    {
        UI.Controller.UIManager.DestroyWin(this.wName, false);
    }
    /// <summary>
    /// Linear scan for the first inactive cell; returns null when all 30 are running, which
    /// SendBullet treats as the signal to queue.
    /// </summary>
    public GameObject GetAvaliableCell()
    {
        for (int i = 0; i < cellPools.Count; i++)
        {
            if (!cellPools[i].activeSelf)
            {
                return cellPools[i];
            }
        }
        return null;
    }
    public void MoveBullet(GameObject go)
    {
        // Integer Random.Range excludes the upper bound, so ran is 0 to 11 and pos is one of
        // twelve lanes 45 units apart, from 305 down to -190; for example ran = 3 gives 305 - 135
        // = 170.
        int ran = UnityEngine.Random.Range(0, 12);
        int pos = 305 - 45 * ran;
        go.transform.localPosition = new Vector3(685f, pos, 0f);
        // Moves from x = 685 to x = -786 over 15 seconds at constant speed, so every bullet
        // crosses at the same rate whatever its length.
        Tween tw = go.transform.DOLocalMoveX(-686f - 100f, 15f, false);
        tw.SetEase(Ease.Linear);
        tw.onComplete = () =>
        {
            OnBulletMoveComplete(go);
        };
    }
    public void OnBulletMoveComplete(GameObject go)
    {
        // Deactivating the cell returns it to the pool before the queue is checked, so the queued
        // message can reuse this same cell.
        go.SetActive(false);
        this.CheckIsTalkLeft();
    }
    public void CheckIsTalkLeft()
    {
        if (this.talkLeftList.Count > 0)
        {
            // Sorting by time on each call makes the oldest waiting message go first, even if
            // entries were queued out of order.
            this.talkLeftList = this.talkLeftList.OrderBy(info => info.time).ToList();
            TALK_INFO talk = this.talkLeftList[0];
            this.talkLeftList.Remove(talk);
            this.SendBullet(talk);
        }
    }
    public void SendBullet(TALK_INFO content)
    {
        string bulletText = content.name + "(lv" + content.lv + "):" + content.content;
        GameObject avaliableCell = this.GetAvaliableCell();
        if (avaliableCell != null)
        {
            avaliableCell.gameObject.SetActive(true);
            Text bulletLabel = avaliableCell.transform.Find("bg/Text").GetComponent<Text>();
            bulletLabel.text = bulletText;
            // The background width is the measured text width plus 70 units of padding, at a fixed
            // height of 31.
            int textWidth = Helper.CalculateLengthOfText(bulletText, bulletLabel);
            Helper.SetRectTransformSize(avaliableCell.transform.Find("bg").GetComponent<RectTransform>(), new Vector2(textWidth + 70, 31f));
            Debug.LogError("len == " + textWidth);
            this.MoveBullet(avaliableCell);
        }
        else
        {
            // No free cell, so the entry is kept for CheckIsTalkLeft to send when a bullet
            // finishes.
            this.talkLeftList.Add(content);
        }
    }
    private void AutoBind()
    {
        this.container = this.root.Find("Container").gameObject;
        // A missing preference defaults to 1, so the bullet screen starts visible unless the
        // player saved it as off.
        this.container.SetActive(PlayerPrefs.GetInt("FishTank_BulletOn", 1) == 1);
        this.cellTemp = this.root.Find("Container/Cell").gameObject;
        this.poolRoot = this.root.Find("Container/Pool").gameObject;
        this.runRoot = this.root.Find("Container/Running").gameObject;
        // Cells are cloned once from the template, parked off-screen at (999, 999) and deactivated
        // so that GetAvaliableCell sees them as free.
        for (int i = 0; i < 30; i++)
        {
            GameObject cell = UnityEngine.Object.Instantiate(this.cellTemp);
            cell.transform.name = "Cell" + i;
            cell.transform.SetParent(this.poolRoot.transform);
            cell.transform.localPosition = new Vector3(999f, 999f, 0f);
            cell.transform.localScale = Vector3.one;
            cell.SetActive(false);
            this.cellPools.Add(cell);
        }
    }
    //事件
    public void onVersionNotMatch(string v1, string v2)
    {
        Helper.ShowMessageBox("", "版本过低，请到官网下载最新包.", null, null, null, null);
    }

    public void SwitchBulletScreenOnOff(bool ison)
    {
        this.container.gameObject.SetActive(ison);
    }

    public void onDisconnected()
    {
        Helper.ShowMessageBox("", "网络不稳定，已断开连接.", null, null, null, null);
    }

    private void InstallEvent()
    {
        KBEngine.Event.registerOut("onDisconnected", this, "onDisconnected");
        KBEngine.Event.registerOut("onVersionNotMatch", this, "onVersionNotMatch");

        // The string names the method to invoke, so renaming SendBullet would stop bullets without
        // any compile error; its parameter must match the TALK_INFO the event carries.
        KBEngine.Event.registerOut("SendBulletScreen", this, "SendBullet");
    }
    private void UnInstallEvent()
    {
        KBEngine.Event.deregisterOut("onDisconnected", this, "onDisconnected");
        KBEngine.Event.deregisterOut("onVersionNotMatch", this, "onVersionNotMatch");

        KBEngine.Event.deregisterOut("SendBulletScreen", this, "SendBullet");
    }

    private void InitSetting()
    {
        this.controller = UI.Controller.UIManager.GetWinController(WName.BulletScreenWin);
        this.ctrl = (BulletScreenWinController)this.controller;
        this.ctrl.win = this;
        this.root = this.controller.winObject.transform;
        this.avatar = (Avatar)KBEngineApp.app.player();
    }
    public override void Start()
    {
        this.InitSetting();
        this.AutoBind();
        this.InstallEvent();
    }
    /// <summary>
    /// Removes the same three registrations made in InstallEvent, so the event system no longer
    /// calls into this window after it is destroyed.
    /// </summary>
    public override void OnDestroy()
    {
        this.UnInstallEvent();
    }
    public override void OnEnable()
    {
        
    }
    public override void OnDisable()
    {

    }

}
