/*
 * Base for pages built on RootSprite, which a subclass assigns. IsActive reads RootSprite's active
 * flag. Show both toggles it and moves it between y=112 and y=-2000, far off-screen.
 */
using UnityEngine;

namespace Assets.Game.Component.Page
{
    public abstract class PageBase : JXComponent
    {
        protected UI2DSprite RootSprite { get; set; }
        public UI2DSprite TabSprite { get; set; }
        /// <summary>
        /// Returns this so the call can be chained.
        /// </summary>
        public PageBase SetTab(UI2DSprite tab)
        {
            this.TabSprite = tab;
            return this;
        }
        public bool IsActive()
        {
            return RootSprite.gameObject.activeSelf;
        }
        public virtual void Show(bool dispaly)
        {
            if (dispaly)
            {
                RootSprite.transform.localPosition = new Vector3(0f, 112f);
                RootSprite.gameObject.SetActive(true);
            }
            else
            {
                RootSprite.transform.localPosition = new Vector3(0f, -2000f);
                RootSprite.gameObject.SetActive(false);
            }
        }
    }
}
