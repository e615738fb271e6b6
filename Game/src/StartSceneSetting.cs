// 加载第一个场景时的启动设置

using UnityEngine;
using UI.Controller;

public class StartSceneSetting : MonoBehaviour{

    public bool IsAutoLogin = true;

    /// <summary>
    /// Finds or creates each persistent root object by name and marks it DontDestroyOnLoad so it
    /// survives scene loads; GameObject.Find only matches active objects. An existing Listener is
    /// kept as found, and only a newly created one gets an AudioListener.
    /// </summary>
    void Start()
    {
        //------------ 设置主场景相关东西  -------------------
        GameObject Listener = GameObject.Find("Listener");
        if (Listener == null)
        {
            Listener = new GameObject("Listener");
            Listener.AddComponent<AudioListener>();
            DontDestroyOnLoad(Listener);
        }
        else
        {
            DontDestroyOnLoad(Listener);
        }

        GameObject Singleton = GameObject.Find("Singleton");
        if (Singleton == null)
        {
            Singleton = new GameObject("Singleton");
            Singleton.transform.position = Vector3.zero;
        }
        DontDestroyOnLoad(Singleton);
        UMengMgr.Instance().Init();

        GameObject Sounds = GameObject.Find("Sounds");
        if (Sounds == null)
        {
            Sounds = new GameObject("Sounds");
            Sounds.transform.position = Vector3.zero;
        }
        DontDestroyOnLoad(Sounds);

        UIManager.uiRoot = GameObject.Find("UIRoot");
        if (UIManager.uiRoot == null)
        {
            UIManager.uiRoot = new GameObject("UIRoot");
            UIManager.uiRoot.transform.position = Vector3.zero;
        }
        DontDestroyOnLoad(UIManager.uiRoot);

        GameObject GameWorld = GameObject.Find("GameWorld");
        if (GameWorld == null)
        {
            GameWorld = new GameObject("GameWorld");
            GameWorld.transform.position = Vector3.zero;
        }
        DontDestroyOnLoad(GameWorld);

        // Windows are created in this order; their levels in ControllerMapping are TOP_TOP, HIGHT
        // and NORMAL respectively.
        UIManager.CreateWin("UIMaskWin");
        UIManager.CreateWin("BulletScreenWin");
        UIManager.CreateWin("MainWin");
        // Invoke finds the method by its name string after 0.2 seconds, so renaming AutoLogin
        // silently stops auto-login.
        Invoke("AutoLogin", 0.2f);
    }

    /// <summary>
    /// 自动登录
    /// </summary>
    public void AutoLogin()
    {
        string account = Utils.Singleton<ADSDK>.Instance().GetSystemAccount();
        string passwrod ="";
        // A device without a saved password gets a random one of its own, so that knowing an
        // account name is not enough to sign in as that player.
        if (!PlayerPrefs.HasKey("tmpPassword"))
        {
            PlayerPrefs.SetString("tmpPassword", System.Guid.NewGuid().ToString("N"));
        }
        // Saved credentials take precedence; the system account is only the default.
        account = PlayerPrefs.GetString("tmpAccount", account);
        passwrod = PlayerPrefs.GetString("tmpPassword", passwrod);
        // tmpPassword always exists by this point, set just above as a 32-digit hex GUID if it was
        // absent. The LoginWin branch is therefore reached when the account is empty or a stored
        // password is empty.
        if (account != "" && passwrod != "")
        {
            Debug.LogError("account =" + account);
            // The third login argument is the platform name, for example Android, encoded as UTF-8
            // bytes.
            KBEngine.Event.fireIn("login", account, passwrod, System.Text.Encoding.UTF8.GetBytes(Application.platform.ToString()));
        }
        else
        {
            UIManager.CreateWin("LoginWin");
        }
        // Cancels any further pending Invoke calls on this behaviour.
        CancelInvoke();
    }


    private void OnDestroy()
    {
        // Removes the KBEngine out-event handlers registered for this object.
        KBEngine.Event.deregisterOut(this);
    }

}
