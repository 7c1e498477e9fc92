/*
 * Base for popup windows, keeping every open popup in a static stack shared by all subclasses.
 * Showup pushes the popup, gives it a panel depth two above the previous top and moves the shared
 * GameRoot mask just beneath it. Close removes it and moves the mask under the new top, or hides
 * the mask and returns to the "UI" layer when none remain. Initialize must run before Showup,
 * since it creates the shared list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Game.Component.Popup
{
    public abstract class Pop : JXComponent
    {
        public delegate void CloseDelegate();

        /// <summary>
        /// Ordered by opening: the last entry is the topmost popup and becomes CurPop.
        /// </summary>
        public static List<Pop> PopList;

        public bool IsInitialize;

        public UIPanel Panel;

        public CloseDelegate DoCloseDelegate;

        #region 初始化

        /// <summary>
        /// Guarded by IsInitialize so subclasses can call base.Initialize from their own guarded
        /// overrides without adding a second panel.
        /// </summary>
        public override void Initialize()
        {
            if (IsInitialize)
            {
                return;
            }

            IsInitialize = true;

            if (PopList == null)
            {
                PopList = new List<Pop>();
            }

            Panel = gameObject.AddComponent<UIPanel>();
            Panel.depth = 10;
        }

        #endregion

        #region 控制界面方法

        public virtual void Showup()
        {
            Showup(true);
        }

        /// <summary>
        /// With autoClose true, every open popup is closed first, so this one opens alone at depth
        /// 10.
        /// </summary>
        public virtual void Showup(bool autoClose)
        {
            if (autoClose && PopList != null)
            {
                if (PopList.Count > 0)
                {
                    // Copied to an array because each Close removes its popup from PopList during
                    // the loop.
                    Pop[] openPops = PopList.ToArray();
                    for (int i = 0; i < openPops.Length; i++)
                    {
                        Pop temp = openPops[i];
                        temp.Close();
                    }
                }
            }

            // Removing it first lets a popup that is already on the stack move to the top instead
            // of being listed twice.
            if (PopList.Contains(this))
            {
                PopList.Remove(this);
            }

            if (PopList.Count > 0)
            {
                // Depth example: the first popup gets 10 with the mask at 9; a second one opened
                // with autoClose false gets 12 with the mask at 11, so the mask covers the first.
                Panel.depth = PopList[PopList.Count - 1].Panel.depth + 2;
                PopList.Add(this);

                GameRoot.Instance.MaskSpriteGo.GetComponent<UIPanel>().depth = PopList[PopList.Count - 1].Panel.depth - 1;
            }
            else
            {
                Panel.depth = 10;
                PopList.Add(this);

                GameRoot.Instance.MaskSpriteGo.GetComponent<UIPanel>().depth = PopList[PopList.Count - 1].Panel.depth - 1;
            }

            GameRoot.Instance.MaskSprite.enabled = true;
            gameObject.SetActive(true);
            GameRoot.Instance.CurLayer = "POP";
            GameRoot.Instance.CurPop = this;

            // Cleared on every show, so a close callback must be assigned after Showup, not
            // before.
            DoCloseDelegate = null;
        }

        public virtual void Close()
        {
            if (PopList.Contains(this))
            {
                PopList.Remove(this);
            }

            gameObject.SetActive(false);
            // The callback runs after this popup is hidden and removed, but before the mask and
            // CurPop are updated.
            if (DoCloseDelegate != null)
            {
                DoCloseDelegate();
            }

            if (PopList.Count > 0)
            {
                GameRoot.Instance.MaskSpriteGo.GetComponent<UIPanel>().depth = PopList[PopList.Count - 1].Panel.depth - 1;
                GameRoot.Instance.MaskSprite.enabled = true;
                GameRoot.Instance.CurLayer = "POP";
                GameRoot.Instance.CurPop = PopList[PopList.Count - 1];
            }
            else
            {
                GameRoot.Instance.MaskSpriteGo.GetComponent<UIPanel>().depth = 9;
                GameRoot.Instance.MaskSprite.enabled = false;
                GameRoot.Instance.CurLayer = "UI";
                GameRoot.Instance.CurPop = null;
            }
        }

        #endregion
    }
}
