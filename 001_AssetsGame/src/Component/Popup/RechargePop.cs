/*
 * Displays the recharge popup: a VIP progress bar with the current and next level, a tip saying
 * how much more is needed, and a three-column grid of purchasable items. Show sends a GetPayItemRQ
 * and opens the popup. The data comes in through the GetPayItemRP property, whose setter calls
 * Sync to refill the bar and rebuild the grid. The two bottom buttons pass the same response on to
 * RechargeVipIntroPop. Close plays a close effect toward the main page's recharge button and, when
 * the activity page is current, asks that page to show its pay red bag container.
 */
using Assets.Game.Component.Page;
using Assets.Game.Message;
using Assets.Game.Util;
using Assets.Game.Prototype;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Game.Component.Popup
{
    public class RechargePop : Pop
    {
        private UI2DSprite bgborderSprite;
        private UI2DSprite bgSprite;
        private UI2DSprite vipBarBgSprite;
        private UI2DSprite vipBarSprite;
        private UILabel vipLLabel;
        private UILabel vipRLabel;
        private UILabel vipTipLabel;
        /// <summary>
        /// Total amount for the next VIP level, used as the bar's denominator. It keeps its
        /// previous value, starting at 60, when NextVipLevel is not in Sync's table.
        /// </summary>
        private int NeedCur=60;
        /// <summary>
        /// {0} is the amount still needed and {1} is the target VIP label.
        /// </summary>
        private const string vipTipString = "[500800]再充值 [fee600]{0}[-]元宝 即可成为 [fee600]{1}[-][-]";
        private GetPayItemRP _getPayItemRP;
        private UILabel _itemdes;
        private UIPanel _panel;
        /// <summary>
        /// RechargeIntro cells currently in the grid, cleared and refilled by each Sync.
        /// </summary>
        public List<RechargeIntro> rechargeIntroList;

        public GetPayItemRP GetPayItemRP
        {
            get { return _getPayItemRP; }
            // Assigning a response redraws at once; Sync reads it immediately, so the value must
            // not be null.
            set { _getPayItemRP = value; 
                Sync();
            }
        }

        private static RechargePop _instance;
        /// <summary>
        /// Lazily creates the popup under the first UIRoot and initializes it on first access;
        /// later reads reuse it.
        /// </summary>
        public static RechargePop Instance
        {
            get
            {
                if (_instance != null)
                    return _instance;
                _instance = UIRoot.list[0].gameObject.AddGo("rechargePop", "POP").AddComponent<RechargePop>();
                _instance.Initialize();
                return _instance;
            }
        }

        public void Intial()
        {

        }

        /// <summary>
        /// Guarded by IsInitialize so the tree is built once. The popup is left inactive until
        /// Show.
        /// </summary>
        public override void Initialize()
        {
            if (IsInitialize)
                return;
            base.Initialize();
            this.gameObject.transform.SetPos(0, 0.049f);
            this.bgborderSprite = this.gameObject.AddGo("b").AddUISprite("icon23", 4, new Vector2(0, 0), new Vector4(48f, 48f, 48f, 48f), new Vector2(0.961f, 0.715f));
            this.bgSprite = this.gameObject.AddGo("b").AddUISprite("icon20", 2, new Vector2(0, 0), new Vector4(30f, 30f, 30f, 30f), new Vector2(0.961f, 0.715f));
            this.bgSprite.width -= 60;
            this.bgSprite.height -= 56;
            var title = this.gameObject.AddGo("title").AddTTLabel(Res.LiTi, 0.03f, new Vector2(0, 0.306f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            title.text = "充值";
            title.gameObject.AddGo("b").AddUISprite("icon58", 4, new Vector2(), new Vector4(225f, 0f, 225f, 0f), new Vector2(0.14f, 0.04f));

            this.gameObject.AddGo("close")
                .AddUISprite("icon41", 4, new Vector2(0.407f, 0.318f))
                .AddTrigger<UI2DSprite>(new EventDelegate(Close), new Vector2(100, 100))
                .AddBtnPunchScale();

            //vip提示栏
            this.vipBarBgSprite = this.gameObject.AddGo("vipbarbg").AddUISprite("icon130", 4, new Vector2(0, 0.228f), new Vector4(0f, 0f, 0f, 0f), new Vector2(0.8f, 0.036f));
            // The bar is a horizontally filled sprite starting at zero; Sync sets its fillAmount
            // from the response.
            this.vipBarSprite = this.vipBarBgSprite.gameObject.AddGo("vipbar").AddUISprite("icon131", 4, new Vector2(0, 0f), new Vector4(0f, 0f, 0f, 0f), new Vector2(0.8f, 0.036f));
            this.vipBarSprite.flip = UIBasicSprite.Flip.Horizontally;
            this.vipBarSprite.fillDirection = UIBasicSprite.FillDirection.Horizontal;
            this.vipBarSprite.type = UIBasicSprite.Type.Filled;
            this.vipBarSprite.fillAmount = 0;

            this.vipLLabel = this.vipBarBgSprite.gameObject.AddGo("vipl").AddBMLabel("f6", 0.02f, new Vector2(-0.312f, 0.038f), UIWidget.Pivot.Left);
            this.vipLLabel.gameObject.AddGo("Go").AddUISprite("icon56", 10, new Vector2(-0.05f, -0.002f));
            this.vipLLabel.text = "1";

            this.vipRLabel = this.vipBarBgSprite.gameObject.AddGo("vipr").AddBMLabel("f6", 0.02f, new Vector2(0.361f, 0.038f), UIWidget.Pivot.Left);
            this.vipRLabel.gameObject.AddGo("Go").AddUISprite("icon56", 10, new Vector2(-0.05f, -0.002f));
            this.vipRLabel.text = "2";

            this.vipTipLabel = this.vipBarBgSprite.gameObject.AddGo("vipTip").AddTTLabel(Res.Msyh, 0.018f, new Vector2(0, 0.026f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Center, UIWidget.Pivot.Center);
            this.vipTipLabel.text = string.Format(vipTipString, "100", "VIP2");
            this.vipTipLabel.fontStyle = FontStyle.Bold;

            //充值说明
            this.gameObject.AddGo("b").AddUISprite("icon19", 4, new Vector2(0, -0.031f), new Vector4(30f, 30f, 30f, 30f), new Vector2(0.833f, 0.479f));

            // The banner uses depth 60 and its label depth 62, so the text draws above the banner.
            var itemdesbg = this.gameObject.AddGo("itemdesbg").AddUISprite("recharge_itemdes", 60, new Vector2(-0.407f, 0.158f), new Vector4(172f, 0f, 20f, 0f), new Vector2(0.794f,0.043f),UIWidget.Pivot.BottomLeft);
            this._itemdes = itemdesbg.gameObject.AddGo("itemdes").AddTTLabel(Res.Msyh, 0.013f, new Vector2(0.06f, 0.029f), UIWidget.Pivot.Left);
            this._itemdes.text = " 月卡：立即获得300元宝，30天内每天邮件领取100元宝！直升Vip2!";
            this._itemdes.color = Extension.ParseColor("cbbc9d");
            this._itemdes.fontStyle = FontStyle.Bold;
            this._itemdes.depth = 62;

            // Scroll view that holds the item grid, shifted slightly down inside the popup.
            this._panel = this.gameObject.AddGo("g").AddScrollView(new Vector2(0.815f, 0.438f), 11);
            this._panel.transform.SetPos(0, -0.05f);
            rechargeIntroList = new List<RechargeIntro>();

            this.gameObject.AddGo("vipdetail")
               .AddUISprite("icon17", 6, new Vector2(0, -0.306f), new Vector4(48f, 40f, 48f, 40f), new Vector2(0.24f, 0.05f))
               .AddTrigger<UI2DSprite>(new EventDelegate(() =>
               {
                   ShowVipIntro();
               }))
               .AddBtnPunchScale()
               .gameObject.AddGo("l")
               .AddUISprite("recharge_vipprivilege", 8, Vector2.zero);
            // Gift button: it first opens the VIP intro popup with the current response and then
            // switches that popup to its gift view.
            this.gameObject.AddGo("vipGift")
                .AddUISprite("icon17", 6, new Vector2(-0.28f, -0.306f), new Vector4(48f, 40f, 48f, 40f), new Vector2(0.26f, 0.05f))
                .AddTrigger<UI2DSprite>(new EventDelegate(() =>
                {
                    ShowVipIntro();
                    RechargeVipIntroPop.Instance.ShowGift();
                }))
                .AddBtnPunchScale()
                .gameObject.AddGo("l")
                .AddUISprite("recharge_vippackage", 8, Vector2.zero);
            this.gameObject.SetActive(false);
        }

        public void Sync()
        {
            // Maps the next VIP level to its total. Levels outside 2 to 15 match no case and reuse
            // the previous NeedCur.
            switch (_getPayItemRP.NextVipLevel)
            {

                case 2:
                   NeedCur= 240;
                    break;

                case 3:
                   NeedCur = 200;
                    break;
                case 4:
                  NeedCur = 400;
                    break;

                case 5:
                   NeedCur = 800;
                    break;
                case 6:
                   NeedCur = 1400;
                    break;

                case 7:
                  NeedCur = 2600;
                    break;
                case 8:
                   NeedCur = 4800;
                    break;
                case 9:
                  NeedCur = 8800;
                    break;
                case 10:
                  NeedCur = 16200;
                    break;
                case 11:
                   NeedCur = 29800;
                    break;
                case 12:
                   NeedCur = 54800;
                    break;
                case 13:
                   NeedCur = 100800;
                    break;
                case 14:
                   NeedCur = 185400;
                    break;
                case 15:
                   NeedCur = 341000;
                    break;
            }
            // The fill is the fraction already covered. For NextVipLevel 4, NeedCur is 400; with
            // NextNeed 100 the fill is (400-100)/400 = 0.75.
            this.vipBarSprite.fillAmount = ((float)(this.NeedCur - _getPayItemRP.NextNeed)) / this.NeedCur;
            this.vipLLabel.gameObject.SetActive(true);
            this.vipLLabel.text = _getPayItemRP.VipLevel.ToString();
            this.vipRLabel.text = _getPayItemRP.NextVipLevel.ToString();
            this.vipTipLabel.text = string.Format(vipTipString, _getPayItemRP.NextNeed, "VIP" + _getPayItemRP.NextVipLevel);
            rechargeIntroList.Clear();
           // Unity's Object.Destroy takes effect at the end of the frame, so the children stay in
           // place while this loop indexes them by position.
           for (int i=0;i<_panel.transform.childCount;i++)
           {
               var c = _panel.transform.GetChild(i).gameObject;
               Object.Destroy(c);
           }
            var items = _getPayItemRP.Items;
            {
                for (int i = 0;i<items.Count;i++)
                {
                    var item = _panel.gameObject.AddGo(string.Format("item{0}", (i + 1).ToString())).
                      AddComponent<RechargeIntro>();
                    item.Initialize();
                    // Three cells per row. For example, i = 4 gives row 1 and column 1, which is
                    // position (0, -0.11).
                    int row = i / 3;
                    int collumn = i % 3;
                    item.transform.SetPos(-0.275f + collumn * 0.275f, 0.109f - row * 0.219f);
                    rechargeIntroList.Add(item);

                    // A null entry still gets a cell in the grid and the list, but no data is
                    // assigned to it.
                    var itempVO = items[i];
                    if (itempVO == null)
                        continue;
                    // Items found in Buys, and the item with Id 1, are flagged; this loop only
                    // sets the flag and never clears it.
                    if(_getPayItemRP.Buys.Contains(itempVO.Id))
                        itempVO.MorePresentFlag = true;
                    if (itempVO.Id == 1)
                        itempVO.MorePresentFlag = true;
                    item.ConfPayVO = itempVO;

                }
             
            }
        }

        /// <summary>
        /// The request is sent before the popup opens, and the grid refreshes once GetPayItemRP is
        /// assigned. The show effect starts from the recharge button's position.
        /// </summary>
        public void Show()
        {
            new GetPayItemRQ().Send(true);
            Showup();
            Util.EffectsUtil.AddShowEffect<RechargePop>(this, MainPage.Instance.gORecharge.transform.position);
        }

        /// <summary>
        /// Hands the current response to the intro popup before showing it, so the intro popup
        /// shows the same data.
        /// </summary>
        public void ShowVipIntro()
        {
            RechargeVipIntroPop.Instance.GetPayItemRP = this.GetPayItemRP;
            RechargeVipIntroPop.Instance.Show();
        }

        public override void Close()
        {
            base.Close();

            if (BottomBar.Instance.CurPage == ActivityPage.Instance)
            {
                ActivityPage.Instance.ShowPayRedBagCon();
            }
            // The popup is made active again after base.Close, and the close effect then runs
            // toward the recharge button's position.
            this.gameObject.SetActive(true);
            Util.EffectsUtil.AddCloseEffect<RechargePop>(this, MainPage.Instance.gORecharge.transform.position);
        }

    }
}
