/*
 * Static helpers for a Unity game: DOTween timers used only for their callbacks, timestamps, text
 * width and RectTransform sizing, floating messages, and shortcuts that fetch window controllers
 * from UIManager. ConvertJsonToSave gathers fish and pet living times into a LiveTimeDic, and
 * SetLocalFishData writes it as LitJson text under one PlayerPrefs key. GetLocalFishData reads
 * that key back, and GetFishLivingTime looks up one uuid in the result. The coin and diamond
 * prompts open a two-choice box whose confirm callback calls ADSDK.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Text;
using LitJson;
using UI.Controller;

public static class Helper
{
    public static bool PlayWasOver(this Animator animator)
    {
        // Checks layer 0 only; normalizedTime keeps growing past 1 on a looping state, so this is
        // true once the first full pass ends.
        if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
            return true;

        return false;
    }
    #region 时间

    public delegate void DoTweenTimerCallBack(object obj);

    public static Tweener DoTweenTimer(float duration, object obj,
        DoTweenTimerCallBack completCb = null,
        DoTweenTimerCallBack updateCb = null,
        DoTweenTimerCallBack killCb = null,
        DoTweenTimerCallBack pauseCb = null,
        DoTweenTimerCallBack playCb = null
        )
    {
        float myValue = 0;
        // Tweens a throwaway int from 0 to 1 so the tween runs for duration seconds; the value is
        // unused and only the callbacks below matter, each getting obj.
        var tweener = DOTween.To(() => 0,
            (int x) => myValue = x,
            1,
            duration);

        tweener.onComplete = () =>
        {

            if (completCb != null)
                completCb(obj);
        };
        tweener.onUpdate = () =>
            {
                if (updateCb != null)
                    updateCb(obj);
            };
        tweener.onKill = () =>
            {
                if (killCb != null)
                    killCb(obj);
            };
        tweener.onPause = () =>
            {
                if (pauseCb != null)
                    pauseCb(obj);
            };
        tweener.onPlay = () =>
            {
                if (playCb != null)
                    playCb(obj);
            };

        // The caller owns the returned tweener and can Kill, Pause or Play it, which fires the
        // matching callback.
        return tweener;
    }


    public static Tweener RepeatTimer(float duration, object obj,
        DoTweenTimerCallBack completCb = null,
        DoTweenTimerCallBack updateCb = null,
        DoTweenTimerCallBack killCb = null,
        DoTweenTimerCallBack pauseCb = null,
        DoTweenTimerCallBack playCb = null)
    {
        float myValue = 0;
        var tweener = DOTween.To(() => 0,
            (int x) => myValue = x,
            1,
            duration);
        // onStepComplete fires at the end of every loop, whereas onComplete would never fire with
        // infinite loops.
        tweener.onStepComplete = () =>
        {
            if (completCb != null)
                completCb(obj);
        };
        tweener.onUpdate = () =>
        {
            if (updateCb != null)
                updateCb(obj);
        };

        tweener.onKill = () =>
        {
            if (killCb != null)
                killCb(obj);
        };
        tweener.onPause = () =>
        {
            if (pauseCb != null)
                pauseCb(obj);
        };
        tweener.onPlay = () =>
        {
            if (playCb != null)
                playCb(obj);
        };
        // -1 means loop forever, so completCb runs every duration seconds until the tween is
        // killed.
        tweener.SetLoops(-1);
        return tweener;
    }
    public static Tweener RepeatTimerCountDown(float duration, int time, object obj,
        DoTweenTimerCallBack completCb = null,
        DoTweenTimerCallBack updateCb = null
        )
    {
        float myValue = 0;
        var tweener = DOTween.To(() => 0,
            (int x) => myValue = x,
            1,
            duration);
        // With duration 2 and time 3, completCb fires at 2, 4 and 6 seconds.
        tweener.onStepComplete = () =>
        {
            if (completCb != null)
                completCb(obj);
        };


        tweener.SetLoops(time);
        return tweener;
    }

    public static void ShowMessage(Transform uiroot, Transform tmp, string content, float duration)
    {
        // The text is set on the template before cloning so the copy carries the content, which
        // also leaves the template holding it.
        var tex = tmp.Find("Text").GetComponent<Text>();

        tex.text = content;
        var go = UnityEngine.Object.Instantiate(tmp.gameObject);
        go.gameObject.SetActive(true);
        go.transform.parent = uiroot;
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        // Floats the copy to local Y 150 over duration seconds, then destroys it so copies don't
        // pile up.
        go.transform.DOLocalMoveY(150, duration).onComplete = () =>
            {
                UnityEngine.Object.Destroy(go);
            };
    }

    //得到毫秒
    public static long GetTimeStamp()
    {
        return Convert.ToInt64((DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalMilliseconds);
    }
    public static int GetTimeStampSeconds()
    {
        // Convert.ToInt32 on a double rounds rather than truncates, so 1700000000.6 seconds gives
        // 1700000001.
        return Convert.ToInt32((DateTime.Now - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalMilliseconds / 1000);
    }
    #endregion 

    //计算字符串长度 用来计算text宽度
    public static int CalculateLengthOfText(string message, Text tex)
    {
        int totalLength = 0;

        Font myFont = tex.font;
        // Glyphs must be in the font texture before GetCharacterInfo can return their advance.
        myFont.RequestCharactersInTexture(message, tex.fontSize, tex.fontStyle);
        CharacterInfo characterInfo = new CharacterInfo();

        char[] arr = message.ToCharArray();

        foreach (char c in arr)
        {
            myFont.GetCharacterInfo(c, out characterInfo, tex.fontSize);
            // Advance is the horizontal pixel step per glyph at this size and style; an empty
            // message gives 0.
            totalLength += characterInfo.advance;
        }

        return totalLength;
    }

    public static void SetRectTransformSize(RectTransform trans, Vector2 newSize)
    {
        Vector2 oldSize = trans.rect.size;
        Vector2 deltaSize = newSize - oldSize;
        // Spreads the size change around the pivot: pivot 0.5, width 100 to 200, moves offsetMin.x
        // by -50 and offsetMax.x by +50; pivot 0 leaves the left edge fixed and moves the right
        // edge by +100.
        trans.offsetMin = trans.offsetMin - new Vector2(deltaSize.x * trans.pivot.x, deltaSize.y * trans.pivot.y);
        trans.offsetMax = trans.offsetMax + new Vector2(deltaSize.x * (1f - trans.pivot.x), deltaSize.y * (1f - trans.pivot.y));
    }

    public static uint GetRandomUUID()
    {
        // Seeding from a new Guid's hash gives each call its own generator.
        System.Random rd = new System.Random(System.Guid.NewGuid().GetHashCode());
        // The upper bound is exclusive, so results lie in 0 to 1999999999.
        return (uint)rd.Next(0, 2000000000);
    }

    public static void SetLocalFishData(LiveTimeDic liveDic)
    {
        string json = LitJson.JsonMapper.ToJson(liveDic);
        Debug.LogError("SetLocalFishData:" + json);
        // Overwrites the whole saved list under this one key each time.
        PlayerPrefs.SetString("LocalFishLivingData", json);
    }

    public static uint GetFishLivingTime(LiveTimeDic liveDic, uint uuid)
    {
        if (liveDic == null)
        {
            return 0;
        }
        // Linear scan that returns the first match; a null dictionary and a missing uuid both give
        // 0.
        for (int i = 0; i < liveDic.kvplist.Count; ++i)
        {
            if (liveDic.kvplist[i].uuid == uuid)
            {
                return liveDic.kvplist[i].livetime;
            }
        }
        return 0;
    }

    public static LiveTimeDic GetLocalFishData()
    {
        string json = PlayerPrefs.GetString("LocalFishLivingData", "");
        Debug.LogError("GetLocalFishData:" + json);
        // The empty default means nothing was saved, so callers get null, which GetFishLivingTime
        // accepts.
        if (json == "")
        {
            return null;
        }

        return LitJson.JsonMapper.ToObject<LiveTimeDic>(json);
    }
    public static void ConvertJsonToSave(List<FishBaseEntity> fishes, List<PetBaseEntity> pets)
    {
        LiveTimeDic liveDic = new LiveTimeDic();
        liveDic.kvplist = new List<KeyValue>();

        for (int i = 0; i < fishes.Count; ++i)
        {
            KeyValue kv = new KeyValue();
            var uuid = fishes[i].uuid;
            // Fish with uuid 0 are left out of the save.
            if (uuid == 0)
            {
                continue;
            }
            var livingtime = fishes[i].livingTime.Num;
            kv.uuid = uuid;
            kv.livetime = livingtime;

            liveDic.kvplist.Add(kv);
        }

        // Pets are appended to the same list with no uuid filter, so a uuid shared with a fish is
        // kept twice and lookups return the fish's entry.
        for (int i = 0; i < pets.Count; ++i)
        {
            KeyValue kv = new KeyValue();
            var uuid = pets[i].uuid;
            var livingtime = pets[i].livingTime.Num;
            kv.uuid = uuid;
            kv.livetime = livingtime;

            liveDic.kvplist.Add(kv);
        }

        SetLocalFishData(liveDic);
    }

    public delegate void EventCallBack(object obj);
    public static void ShowMessageBox(string title, string content, object param = null, EventCallBack confrimAction = null, object param2 = null, EventCallBack cancelAction = null)
    {
        // Does nothing if the window isn't found or isn't a TwoSelectWinController.
        var twoselectwin = UIManager.GetWinController("TwoSelectWin") as TwoSelectWinController;
        if (twoselectwin != null)
            twoselectwin.OpenWin(title, content, param, confrimAction, param2, cancelAction);
    }

    public static void ShowGetSupportMoney()
    {
        // Only a confirm action is given, so cancel just closes the box with no callback.
        ShowMessageBox("", "金币不足是否前往观看视频领取10000补助金币?", null, OnClickGetSupportCoin);
    }

    public static void GoWatchLimitTimeAd()
    {
        ADSDK.Instance().OnShowCommonReward();
    }

    public static void OnClickGetSupportCoin(object obj)
    {
        ADSDK.Instance().OnShowUnlimitReward();
    }

    public static void ShowGetDimond()
    {
        // Confirming leads to the same ADSDK call as GoWatchLimitTimeAd.
        ShowMessageBox("", "钻石不足是否前往观看视频领取钻石?", null, OnClickGetDimond);
    }

    public static void OnClickGetDimond(object obj)
    {
        ADSDK.Instance().OnShowCommonReward();
    }

    public static void ShowRewardDimondWin(int num)
    {
        // The as-cast gives null when the window isn't a RewardWinController, and the next call
        // then throws.
        var wincontroller = UIManager.GetWinController("RewardWin") as RewardWinController;
        wincontroller.ShowDimondReward(num);
    }

    public static void ShowRewardFishWin(int id)
    {
        var wincontroller = UIManager.GetWinController("RewardWin") as RewardWinController;
        wincontroller.ShowFishReward(id);
    }
    public static void ShowRewardFoodWin(int idx)
    {
        var wincontroller = UIManager.GetWinController("RewardWin") as RewardWinController;
        wincontroller.ShowFoodReward(idx);
    }

    public static void ShowRewardWeaponWin(int idx)
    {
        var wincontroller = UIManager.GetWinController("RewardWin") as RewardWinController;
        wincontroller.ShowWeaponReward(idx);
    }

    public static void SwitchBulletOnOff(bool isOn)
    {
        // isOn is passed straight to the bullet screen controller's own switch.
        var bulletcontroller = UIManager.GetWinController("BulletScreenWin") as BulletScreenWinController;
        bulletcontroller.SwitchBulletOnOff(isOn);
    }
}
/// <summary>
/// Wrapper so LitJson can map the list as a named field of an object.
/// </summary>
public class LiveTimeDic
{
    public List<KeyValue> kvplist;
}
public class KeyValue
{
    /// <summary>
    /// uuid and livetime are uint and read through ToObject, so saved values must be non-negative
    /// integers.
    /// </summary>
    public uint uuid;
    public uint livetime;
}
