using UnityEngine;

namespace UI.Controller
{
    /// <summary>
    /// One per window name, kept by UIManager for the whole run; winObject is the open window, or null.
    /// </summary>
    public class ControllerBase
    {
        public string sName;
        public UILevel ELevel;
        public string prefabsPath;
        public GameObject winObject;

        protected virtual void UICreateCallback()
        {
        }

        protected virtual void UIDestroyCallback()
        {
        }

        public virtual void ChangeWindowDepth()
        {
        }

        internal void OnCreated()
        {
            UICreateCallback();
        }

        internal void OnDestroying()
        {
            UIDestroyCallback();
        }
    }
}
