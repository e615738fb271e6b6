using System;
using System.Collections.Generic;
using UnityEngine;

namespace UI.Controller
{
    /// <summary>
    /// Opens and closes the windows named in ControllerMapping. Each window is a copy of its controller's
    /// prefab under uiRoot; its Canvas order comes from its layer, so later layers draw on top.
    /// </summary>
    public static class UIManager
    {
        public static GameObject uiRoot;

        static Dictionary<string, ControllerBase> controllers = new Dictionary<string, ControllerBase>();

        // Room between two windows of one layer for the SortingOrderMono offsets (-2..2).
        const int DepthStep = 10;
        const int LevelStep = 1000;

        /// <summary>
        /// The same controller for a name on every call, made on first use whether or not the window is open;
        /// null for a name ControllerMapping doesn't know.
        /// </summary>
        public static ControllerBase GetWinController(string name)
        {
            ControllerBase ctrl;
            if (!controllers.TryGetValue(name, out ctrl))
            {
                Type type;
                if (!ControllerMapping.GetMap().TryGetValue(name, out type))
                {
                    return null;
                }
                ctrl = (ControllerBase)Activator.CreateInstance(type, name);
                controllers.Add(name, ctrl);
            }
            return ctrl;
        }

        public static void CreateWin(string name)
        {
            CreateWin(name, true);
        }

        /// <summary>
        /// reopen: if the window is already open, true closes it and opens a fresh one that reads the
        /// controller again (message box, reward); false leaves the open one as it is (the HUD's panels).
        /// </summary>
        public static void CreateWin(string name, bool reopen)
        {
            ControllerBase ctrl = GetWinController(name);
            if (ctrl == null)
            {
                Debug.LogError("UIManager: no window named " + name);
                return;
            }
            if (ctrl.winObject != null)
            {
                if (!reopen)
                {
                    return;
                }
                DestroyWin(name, true);
            }
            GameObject prefab = Resources.Load<GameObject>(ctrl.prefabsPath);
            if (prefab == null)
            {
                Debug.LogError("UIManager: no prefab " + ctrl.prefabsPath);
                return;
            }
            GameObject win = UnityEngine.Object.Instantiate(prefab);
            win.name = name;
            if (uiRoot != null)
            {
                win.transform.SetParent(uiRoot.transform, false);
            }
            ctrl.winObject = win;

            WinMono mono = win.GetComponent<WinMono>() ?? win.AddComponent<WinMono>();
            mono.BindMonoBase((WinMonoBase)Activator.CreateInstance(ControllerMapping.GetWinMono()[name], name));
            SetDepth(ctrl);
            ctrl.OnCreated();
        }

        public static void DestroyWin(string name)
        {
            DestroyWin(name, true);
        }

        /// <summary>
        /// immediate: true destroys the window at once, so a callback run right after can open it again
        /// (TwoSelectWin); false destroys it at the end of the frame (ChatWin closes from its own tween).
        /// </summary>
        public static void DestroyWin(string name, bool immediate)
        {
            ControllerBase ctrl = GetWinController(name);
            if (ctrl == null || ctrl.winObject == null)
            {
                return;
            }
            GameObject win = ctrl.winObject;
            ctrl.OnDestroying();
            ctrl.winObject = null;
            if (immediate)
            {
                UnityEngine.Object.DestroyImmediate(win);
            }
            else
            {
                UnityEngine.Object.Destroy(win);
            }
        }

        /// <summary>
        /// The window's Canvas gets its layer's base plus room above the open windows of that layer, and
        /// the window goes after them under uiRoot.
        /// </summary>
        static void SetDepth(ControllerBase ctrl)
        {
            int order = (int)ctrl.ELevel * LevelStep;
            foreach (ControllerBase other in controllers.Values)
            {
                if (other != ctrl && other.winObject != null && other.ELevel == ctrl.ELevel)
                {
                    Canvas c = other.winObject.GetComponent<Canvas>();
                    if (c != null && c.sortingOrder + DepthStep > order)
                    {
                        order = c.sortingOrder + DepthStep;
                    }
                }
            }
            Canvas canvas = ctrl.winObject.GetComponent<Canvas>() ?? ctrl.winObject.AddComponent<Canvas>();
            canvas.sortingOrder = order;

            Transform t = ctrl.winObject.transform;
            if (t.parent != null)
            {
                t.SetAsLastSibling();
                for (int i = 0; i < t.parent.childCount; i++)
                {
                    Canvas c = t.parent.GetChild(i).GetComponent<Canvas>();
                    if (c != null && c.sortingOrder > order)
                    {
                        t.SetSiblingIndex(i);
                        break;
                    }
                }
            }
            ctrl.ChangeWindowDepth();
        }

        /// <summary>
        /// The windows here have no Lua side, so nothing more is run when one opens.
        /// </summary>
        public static void CallWinOnCreateFunc(string name, GameObject win)
        {
        }

        public static void CallWinOnDestroyFunc(string name, GameObject win)
        {
        }

        /// <summary>
        /// Reapplies the window's SortingOrderMono offsets against its Canvas order.
        /// </summary>
        public static void CallChangeDepthLuaFunc(string name, GameObject win)
        {
            WinMono mono = win == null ? null : win.GetComponent<WinMono>();
            if (mono != null)
            {
                mono.ResetWinSortingOrder();
            }
        }
    }
}
