/*
 * Shows a modal award popup with a fixed title, an item image inside a frame and a wrapped
 * description, and keeps it hidden until Show is called. The lazily created singleton builds its
 * widget tree once in Initialize. Show swaps the image and text before calling Showup. Closed, the
 * close button's trigger, both closes the popup and calls ActivityPage.Instance.PointRest, so
 * dismissing the award also reaches the activity page.
 */
using UnityEngine;
using Assets.Game.Util;
using Assets.Game.Message;
using Assets.Game.Component.Page;

namespace Assets.Game.Component.Popup
{
    public class BigWheelAwardPop : Pop
    {
        private static BigWheelAwardPop _instance;

        //Title
        private UILabel _tittle;

        private UI2DSprite _borderSprite;

        private UI2DSprite _imgSprite;

        private UILabel _descLabel;

        private UI2DSprite _closeSprite;

        /// <summary>
        /// Creates the popup under UIRoot.list[0] on first access, so at least one UIRoot must
        /// exist. Later reads return the same component without initializing it again.
        /// </summary>
        public static BigWheelAwardPop Instance
        {
            get
            {
                if (_instance != null)
                {
                    return _instance;
                }
                else
                {
                    _instance = UIRoot.list[0].gameObject.AddGo("Award", "POP").AddComponent<BigWheelAwardPop>();
                    _instance.Initialize();
                    return _instance;
                }
            }
        }

        public override void Initialize()
        {
            //Initialize the inner value
            if (IsInitialize) return;
            base.Initialize();

            //The wrap
            gameObject.transform.SetPos(0f, 0.16f);
            UI2DSprite borderSprite = gameObject.AddGo("b").AddUISprite("icon23", 4, Vector2.zero, new Vector4(48f, 48f, 48f, 48f), new Vector2(0.98f, 0.36f));
            UI2DSprite borderInSprite2 = gameObject.AddGo("b").AddUISprite("icon20", 2, Vector2.zero, new Vector4(30f, 30f, 30f, 30f), new Vector2(0.98f, 0.36f));
            // Shrinks the inner panel by 60 by 56 pixels relative to the outer border so that it
            // sits inside the border's edges.
            borderInSprite2.width -= 60;
            borderInSprite2.height -= 56;

            //Title
            _tittle = gameObject.AddGo("title").AddTTLabel(Res.LiTi, 0.03f, new Vector2(0f, 0.13f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            // The title text means "Congratulations, you got" and never changes; only the image
            // and the description differ per award.
            _tittle.text = "恭喜你获得";
            _tittle.gameObject.AddGo("b").AddUISprite("icon58", 4, Vector2.zero, new Vector4(225f, 0f, 225f, 0f), new Vector2(0.14f, 0.04f));

            gameObject.AddGo("b").AddUISprite("icon19", 4, Vector2.zero, new Vector4(30f, 30f, 30f, 30f), new Vector2(0.86f, 0.18f));

            _borderSprite = gameObject.AddGo("Go").AddUISprite("q0", 20, new Vector2(- 0.32f, 0));
            _imgSprite = gameObject.AddGo("Go").AddUISprite("item1", 18, new Vector2(- 0.32f, 0));
            // The image and its frame share one position and a forced 160 by 160 size, so the
            // frame lines up with the item whatever size the item sprite has.
            _imgSprite.width = _imgSprite.height = _borderSprite.width = _borderSprite.height = 160;

            //Label
            _descLabel = gameObject.AddGo("Go").AddTTLabel(Res.Msyh, 0.024f, new Vector2(- 0.227f, 0.013f), UILabel.Overflow.ResizeHeight, NGUIText.Alignment.Left, UIWidget.Pivot.Left);
            // With ResizeHeight the label keeps this 698-pixel width and grows in height, so long
            // descriptions wrap instead of widening the popup.
            _descLabel.width = 698;

            //Quit
            _closeSprite = gameObject.AddGo("b").AddUISprite("icon16", 6, new Vector2(0.2f, - 0.13f), new Vector4(48f, 40f, 48f, 40f), new Vector2(0.24f, 0.05f)).AddTrigger(new EventDelegate(Closed)).AddBtnPunchScale() as UI2DSprite;
            _closeSprite.gameObject.AddGo("l").AddUISprite("label37", 8, Vector2.zero);

            gameObject.SetActive(false);
        }
        /// <summary>
        /// item is a sprite name resolved through Res.SpriteGet. label is assigned as given, so any
        /// NGUI colour tags in it take effect.
        /// </summary>
        public void Show(string item, string label)
        {
            _imgSprite.sprite2D = Res.SpriteGet(item);
            _descLabel.text = label;
            Showup();
        }
        public void Closed()
        {
            Close();
            ActivityPage.Instance.PointRest();
        }
    }
}
