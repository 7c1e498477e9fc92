/*
 * Shows the local player's profile popup: head portrait, VIP level, a formatted block of personal
 * details and a personal signature. Initialize builds the widgets once and hides them. Show
 * refreshes everything from GameRoot.Instance.CurClient.Self through Sync, then opens the popup
 * with a show effect anchored at the main page's self-intro head sprite; Close plays a close
 * effect toward the same point. Signature edits go through CharInvitePop, whose button is on this
 * popup. Afterwards OnSucess or OnError refresh the label, and only OnSucess copies
 * CharInvitePop.SignValue into the player's Sign.
 */
using UnityEngine;
using Assets.Game.Util;
using Assets.Game.Message;
using Assets.Game.Prototype;
using Assets.Game.Component.Page;

namespace Assets.Game.Component.Popup
{
    public class CharDetailPop:Pop
    {
        private static CharDetailPop _instance;

        private UI2DSprite _bgborder;

        private UI2DSprite _headSprite;

        //VIP 等级
        private UILabel _viplLabel;

        // 底部介绍
        private UI2DSprite _desbgSprite;

        private UILabel _desLabel;

        /// <summary>
        /// Holds the format template assigned in Initialize. Sync formats it into a new string and
        /// never overwrites _des, so the template can be reused on every refresh.
        /// </summary>
        private string _des = "";

        //个性签名底图
        private UI2DSprite _signatureSprite;

        //个性签名
        private UILabel _signatureLabel;

        private string _signature = "";

        //签名字颜色
        private Color _colorSignature;



        public static CharDetailPop Instance
        {
            get
            {
                if (_instance != null) return _instance;
                else
                {
                    _instance = UIRoot.list[0].gameObject.AddGo("chardetail", "POP").AddComponent<CharDetailPop>();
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

            //Position
            gameObject.transform.SetPos(0, 0.04F);

            //The Border
            _bgborder = gameObject.AddGo("bgborder").AddUISprite("icon23", 4, Vector2.zero, new Vector4(48f, 48f, 48f, 48f), new Vector2(0.98f, 0.44f));
            UI2DSprite _bg = _bgborder.gameObject.AddGo("bg").AddUISprite("icon20", 2, Vector2.zero, new Vector4(30f, 30f, 30f, 30f), new Vector2(0.98f, 0.44f));
            _bg.width -= 60;
            _bg.height -= 56;
            //Title
            UILabel _titleLabel = _bgborder.gameObject.AddGo("title").AddTTLabel(Res.LiTi, 0.03f, new Vector2(0f, 0.17f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            _titleLabel.text = "个人信息";
            _titleLabel.gameObject.AddGo("b").AddUISprite("icon58", 4, Vector2.zero, new Vector4(225f, 0f, 225f, 0f), new Vector2(0.14f, 0.04f));

            //Close
            UI2DSprite closeBtn = gameObject.AddGo("close").AddUISprite("icon41", 4, new Vector2(0.409f, 0.168f)).AddTrigger(new EventDelegate(Close), new Vector2(100, 100)).AddBtnPunchScale() as UI2DSprite;

            //头像
            _headSprite = _bgborder.gameObject.AddGo("head").AddUISprite("head11", 8, new Vector2(-0.312f, 0.057f));
            _viplLabel = _headSprite.gameObject.AddGo("viplevel").AddBMLabel("f6", 0.02f, new Vector2(0.0223f, -0.089f), UIWidget.Pivot.Left);
            _viplLabel.gameObject.AddGo("Go").AddUISprite("icon56", 10, new Vector2(-0.05f, -0.002f));
            _viplLabel.text = "0";
            _desbgSprite = _headSprite.gameObject.AddGo("desbg").AddUISprite("icon19", 4, new Vector2(0.431f, -0.026f), new Vector4(30f, 30f, 30f, 30f), new Vector2(0.619f, 0.196f));

            // In NGUI markup, [510800] colours the text until the closing [-], [2daac5] colours
            // only the title value and [b] marks bold. Slots {0} to {5} receive name, level,
            // title, sect, reputation and experience, in Sync's argument order.
            _des = "[510800][b]{0}[/b]\r\n[b]等级：[/b]{1}级\r\n[b]称号：[/b][2daac5]{2}[-]\r\n[b]门派：[/b]{3}\r\n[b]声望：[/b]{4}\r\n[b]经验：[/b]{5}[-]";

            _desLabel = _desbgSprite.gameObject.AddGo("des").AddTTLabel(Res.Msyh, 0.022f, new Vector2(- 0.287f, 0.081f), UIWidget.Pivot.TopLeft);
            // ResizeHeight keeps the 626-pixel width and lets the block grow downward from its
            // top-left pivot as lines wrap.
            _desLabel.overflowMethod = UILabel.Overflow.ResizeHeight;
            _desLabel.width = 626;
            _desLabel.text = _des;
            _desLabel.spacingX = 4;
            _desLabel.spacingY = 12;
            //个性签名
            _signatureSprite = _bgborder.gameObject.AddGo("signaturebg").AddUISprite("icon19", 4, new Vector2(0f, -0.104f), new Vector4(30f, 30f, 30f, 30f), new Vector2(0.854f, 0.057f));
            _colorSignature = "510800".ParseColor();
            _signature = "";
            _signatureLabel = _signatureSprite.gameObject.AddGo("des").AddTTLabel(Res.Msyh, 0.021f, new Vector2(- 0.409f, 0.019f), UIWidget.Pivot.TopLeft);
            // ClampContent cuts any text that does not fit the 880 by 80 box instead of enlarging
            // the box.
            _signatureLabel.overflowMethod = UILabel.Overflow.ClampContent;
            _signatureLabel.width = 880;
            _signatureLabel.height = 80;
            _signatureLabel.color = _colorSignature;
            _signatureLabel.text = _signature;

            //修改签名按键
            UI2DSprite btnCoin = gameObject.AddGo("changesignature").AddUISprite("icon15", 6, new Vector2(-0.286f, -0.17f), new Vector4(48f, 40f, 48f, 40f), new Vector2(0.24f, 0.05f))
                .AddTrigger(new EventDelegate(() => { CharInvitePop.Instance.Showup(); })).AddBtnPunchScale() as UI2DSprite;
            // This button's trigger opens CharInvitePop to edit the signature. The btnCoin
            // variable is then reused for the recharge button below, which opens RechargePop.
            btnCoin.gameObject.AddGo("l").AddUISprite("charinfo_changeaccount", 8, Vector2.zero);

            //充值按键
            btnCoin = gameObject.AddGo("vipdetail").AddUISprite("icon17", 6, new Vector2(0f, -0.17f), new Vector4(48f, 40f, 48f, 40f), new Vector2(0.24f, 0.05f))
                .AddTrigger(new EventDelegate(() => { RechargePop.Instance.Show(); })).AddBtnPunchScale() as UI2DSprite;
            btnCoin.gameObject.AddGo("l").AddUISprite("recharge_vipprivilege", 8, Vector2.zero);

            //最后隐藏掉物体
            gameObject.SetActive(false);
        }
        /// <summary>
        /// Calls Sync before Showup so the labels are current when the popup appears. The effect
        /// needs MainPage.Instance and its self-intro head sprite to exist.
        /// </summary>
        public void Show()
        {
            //同步更新
            Instance.Sync();
            Showup();
            EffectsUtil.AddShowEffect(this, MainPage.Instance._selfIntro._headSprite.transform.position);
        }
        public override void Close()
        {
            base.Close();
            // base.Close runs first and the object is then set active again before AddCloseEffect
            // starts toward the main page head sprite. This order decides the object's active
            // state when the effect begins.
            gameObject.SetActive(true);
            EffectsUtil.AddCloseEffect(this, MainPage.Instance._selfIntro._headSprite.transform.position);
        }

        //同步头像和属性
        public void Sync()
        {
            Player player = GameRoot.Instance.CurClient.Self;
            // The portrait sprite name is "head" followed by career and gender; for example,
            // Career 2 and Gender 1 give "head21".
            string texName = string.Format("head{0}{1}", player.Career, player.Gender);
            _headSprite.sprite2D = Res.SpriteGet(texName);
            _viplLabel.text = player.VipLevel.ToString();

            // The title slot always gets "无" ("none"). Experience is shown as (LevelExp - NextExp)
            // over LevelExp; for example, LevelExp 1000 and NextExp 300 give "700/1000".
            string des = string.Format(_des, player.Name, player.Level, "无", ((CAREER)player.Career).ToTxt(), player.Popularity, (player.LevelExp - player.NextExp) + "/" + player.LevelExp);

            _desLabel.text = des;

            //同步个性签名
            //个性签名
            if (!string.IsNullOrEmpty(player.Sign))
            {
                // A non-empty Sign is shown as it is. A null or empty one falls through to the
                // placeholder meaning "no signature set yet".
                _signatureLabel.text = player.Sign;
            }
            else
            {
                _signatureLabel.text = "还未设置签名";
            }
            _signatureLabel.color = _colorSignature;
        }
        /// <summary>
        /// Refreshes only the signature text from the player and leaves the colour alone. OnSucess
        /// and OnError reset the colour after calling it.
        /// </summary>
        public void SyncSign()
        {
            Player player = GameRoot.Instance.CurClient.Self;
            //同步个性签名
            if (!string.IsNullOrEmpty(player.Sign))
            {
                _signatureLabel.text = player.Sign;
            }
            else
            {
                _signatureLabel.text = "还未设置签名";
            }
        }
        public void OnSucess()
        {
            // Copies into the local player the value that CharInvitePop stored when the request
            // was sent, refreshes the label and then drops the input's focus.
            GameRoot.Instance.CurClient.Self.Sign = CharInvitePop.Instance.SignValue;
            SyncSign();
            CharInvitePop.Instance.SignClear();
            _signatureLabel.color = _colorSignature;
        }
        public void OnError()
        {
            // Leaves the player's Sign untouched, so the label falls back to the previous
            // signature or the placeholder.
            SyncSign();
            CharInvitePop.Instance.SignClear();
            _signatureLabel.color = _colorSignature;
        }
    }
}
