/*
 * Runs the gang member popup as a lazily created singleton. Initialize builds the header labels,
 * column titles, a scroll view and the quit and manage buttons once, then hides the object. Show
 * reveals it, fills the level and member count from GangPage's GangVo, and sends a member-list
 * GangRQ. OnGetMembers takes a member list reply, sorts it with GangMemberSort, records the
 * current client's own entry in MeGangMemberVO and rebuilds one GangItemIntro row per member. The
 * quit button asks for confirmation, sends the quit request and closes the popup.
 */
namespace Assets.Game.Component.Popup
{
    using Assets.Game.Component.Page;
    using Assets.Game.Message;
    using Assets.Game.Util;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    public class GangMemberPop : Pop
    {
        private UILabel _lvLabel;
        private UILabel _membercountLabel;
        private UIPanel _memberPanel;
        /// <summary>
        /// Own entry from the last non-empty member list that held the client's Id. It keeps its
        /// old value when a later list does not contain the Id, and is null before any match.
        /// </summary>
        public GangMemberVO MeGangMemberVO;
        private List<GangMemberVO> _memberItems;
        private UI2DSprite _operateSprite;
        private UI2DSprite _operateLSprite;
        private UI2DSprite _manageSprite;
        private UI2DSprite _manageLSprite;
        private static GangMemberPop _instance;
        /// <summary>
        /// Set once in the constructor. It orders by Right ascending, then Power descending, then
        /// Level descending.
        /// </summary>
        public readonly Comparison<GangMemberVO> GangMemberSort;

        public static GangMemberPop Instance
        {
            get
            {
                if (_instance)
                {
                    return _instance;
                }
                _instance = UIRoot.list[0].gameObject.AddGo("gangmemberpop", "POP").AddComponent<GangMemberPop>();
                _instance.Initialize();
                return _instance;
            }
        }

        public GangMemberPop()
        {
            this.GangMemberSort = delegate (GangMemberVO e1, GangMemberVO e2)
            {
                // Example: Right 1 sorts before Right 2. With equal Right, Power 900 comes before
                // Power 500. With equal Power too, Level 30 comes before Level 20.
                if (e1.Right != e2.Right)
                {
                    return (e1.Right >= e2.Right) ? 1 : -1;
                }
                if (e1.Power != e2.Power)
                {
                    return (e1.Power > e2.Power) ? -1 : 1;
                }
                if (e1.Level == e2.Level)
                {
                    return 0;
                }
                return (e1.Level <= e2.Level) ? 1 : -1;
            };
        }

        public override void Initialize()
        {
            if (this.IsInitialize)
            {
                return;
            }
            base.Initialize();
            UI2DSprite target = base.gameObject.AddGo("bg", string.Empty).AddUISprite("gnag_memberbg", 2, new Vector2(0f, 0.06f));
            base.gameObject.AddGo("close", string.Empty).AddUISprite("icon41", 10, new Vector2(0.419f, 0.426f)).AddTrigger<UI2DSprite>(new EventDelegate(new EventDelegate.Callback(this.Close)), new Vector2(100f, 100f)).AddBtnPunchScale<UI2DSprite>();
            this._lvLabel = base.gameObject.AddGo("lv", string.Empty).AddTTLabel(Res.Msyh, 0.019f, new Vector2(-0.442f, 0.373f), UIWidget.Pivot.Left);
            this._lvLabel.color = "00fd5f".ParseColor();
            this._lvLabel.text = "帮会等级：0";
            this._membercountLabel = base.gameObject.AddGo("membercount", string.Empty).AddTTLabel(Res.Msyh, 0.019f, new Vector2(0.438f, 0.373f), UIWidget.Pivot.Right);
            this._membercountLabel.color = "00fd5f".ParseColor();
            // Starting texts, shown until OnGetGangVo overwrites them.
            this._membercountLabel.text = "帮会人数：0/200";
            // Header strip with one title sprite per column: level, name, combat power, position,
            // state.
            UI2DSprite sprite2 = base.gameObject.AddGo("itemstopborder", string.Empty).AddUISprite("icon21", 9, new Vector2(0f, 0.323f), new Vector4(60f, 60f, 60f, 60f), new Vector2(0.898f, 0.06f));
            UI2DSprite sprite3 = sprite2.gameObject.AddGo("itemstopbg", string.Empty).AddUISprite("icon22", 6, Vector2.zero, new Vector4(8f, 8f, 8f, 8f), new Vector2(0.898f, 0.06f));
            sprite3.width -= 2;
            sprite3.height -= 2;
            sprite2.gameObject.AddGo("1", string.Empty).AddUISprite("gang_level_ly", 10, new Vector2(-0.312f, 0f));
            sprite2.gameObject.AddGo("2", string.Empty).AddUISprite("gang_charname_ly", 10, new Vector2(-0.139f, 0f));
            sprite2.gameObject.AddGo("3", string.Empty).AddUISprite("gang_combateffectiveness_ly", 10, new Vector2(0.036f, 0f));
            sprite2.gameObject.AddGo("4", string.Empty).AddUISprite("gang_position_ly", 10, new Vector2(0.177f, 0f));
            sprite2.gameObject.AddGo("5", string.Empty).AddUISprite("gang_state_ly", 10, new Vector2(0.322f, 0f));
            UI2DSprite sprite4 = base.gameObject.AddGo("center", string.Empty).AddUISprite("white", 5, new Vector2(0f, 0.03f), new Vector4(6f, 6f, 6f, 6f), new Vector2(0.856f, 0.587f));
            sprite4.color = new Color(0f, 0f, 0f, 0.5f);
            this._memberPanel = base.gameObject.AddGo("memberpanel", string.Empty).AddScrollView(new Vector2(0.83f, 0.533f), 11);
            this._memberPanel.transform.SetPos(0, 0.018f);
            this._memberPanel.gameObject.SetActive(true);
            this._memberItems = new List<GangMemberVO>();
            this._operateSprite = base.gameObject.gameObject.AddGo("gang_quit", string.Empty).AddUISprite("icon16", 20, new Vector2(-0.204f, -0.295f), new Vector4(0x30, 40, 0x30, 40), new Vector2(0.24f, 0.05f));
            // The quit button only opens a confirmation; GangQuit runs from its confirm callback.
            this._operateSprite.AddTrigger<UI2DSprite>(new EventDelegate(delegate {
                MessagePop.Instance.Show("退出帮会", "确认要退出帮会？", new EventDelegate(new EventDelegate.Callback(this.GangQuit)), null, false, true);
            })).AddBtnPunchScale<UI2DSprite>();
            this._operateLSprite = this._operateSprite.gameObject.AddGo("gang_quitl", string.Empty).AddUISprite("gang_quit_l", 0x15, Vector2.zero);
            this._manageSprite = base.gameObject.gameObject.AddGo("gang_manage", string.Empty).AddUISprite("icon15", 20, new Vector2(0.204f, -0.295f), new Vector4(0x30, 40, 0x30, 40), new Vector2(0.24f, 0.05f));
            this._manageSprite.AddTrigger<UI2DSprite>(new EventDelegate(new EventDelegate.Callback(this.GangManage))).AddBtnPunchScale<UI2DSprite>();
            this._manageLSprite = this._manageSprite.gameObject.AddGo("gang_managel", string.Empty).AddUISprite("gang_manage_l", 0x15, Vector2.zero);
            base.gameObject.SetActive(false);
        }

        public void Show()
        {
            base.Showup();
            // The request and header update run only if Showup left the object active.
            if (base.gameObject.activeSelf)
            {
                this.GetMembers();
                this.OnGetGangVo();
            }
        }

        private void OnGetGangVo()
        {
            // When GangVo is null, the header labels keep their earlier text.
            if (GangPage.Instance.GangVo != null)
            {
                this._lvLabel.text = "帮会等级:" + GangPage.Instance.GangVo.Level.ToString();
                this._membercountLabel.text = string.Concat(new object[] { "帮会人数：", GangPage.Instance.GangVo.MemberCount, @"/", GangPage.Instance.GangVo.MaxCount });
            }
        }

        public void GetMembers()
        {
            GangRQ rq = new GangRQ();
            // Sends Action 11 with Id 0. Nothing is read back here; rows change only when
            // OnGetMembers is called.
            rq.Action = 11;
            rq.Name = string.Empty;
            rq.Notice = string.Empty;
            rq.Id = 0;
            rq.Send(true);
        }

        public void OnGetMembers(GangMemberListRP inGangMemberListRP)
        {
            // Stores the reply's own Members list and sorts it in place, so the reply object sees
            // the new order too.
            this._memberItems = inGangMemberListRP.Members;
            if (this._memberItems != null)
            {
                this._memberItems.Sort(this.GangMemberSort);
            }
            // A null or empty list returns before clearing, so the previous rows and
            // MeGangMemberVO stay.
            if (this._memberItems == null || this._memberItems.Count <= 0)
            {
                return;
            }
            // With no current client, id stays -1 and is matched against each member Id in the
            // query below.
            int id = -1;
            if (GameRoot.Instance.CurClient != null)
            {
                id = GameRoot.Instance.CurClient.Id;
            }
            GangMemberVO item = (from p in this._memberItems
                where p.Id == id
                select p).FirstOrDefault<GangMemberVO>();
            if (item != null)
            {
                this.MeGangMemberVO = item;
            }
            // Destroy is deferred to frame end, so childCount does not shrink during this loop.
            for (int i = 0; i < this._memberPanel.transform.childCount; i++)
            {
                GameObject gameObject = this._memberPanel.transform.GetChild(i).gameObject;
                UnityEngine.Object.Destroy(gameObject);
            }
            // Rows step down 0.074 from 0.225: item1 at 0.225, item2 at 0.151, item3 at 0.077.
            float rowY = 0.225f;
            for (int j = 0; j < this._memberItems.Count; j++)
            {
                GangMemberVO vo2 = this._memberItems[j];
                GangItemIntro introByObj = this._memberPanel.gameObject.AddGo(string.Format("item{0}", (j + 1).ToString()), string.Empty).AddComponent<GangItemIntro>();
                introByObj.Initialize();
                introByObj.GangMemberVO = vo2;
                introByObj.gameObject.transform.SetPos(0, rowY);
                rowY -= 0.074f;
            }
        }

        private void GangQuit()
        {
            GangRQ rq = new GangRQ();
            // Action 3. The popup closes right after sending, without waiting for any reply.
            rq.Action = 3;
            rq.Name = string.Empty;
            rq.Notice = string.Empty;
            rq.Id = 0;
            rq.Send(true);
            this.Close();
        }

        public void OnGangQuit()
        {
            // Closes the popup, which GangQuit may already have done, and moves the bottom bar to
            // GangPrePage.
            this.Close();
            BottomBar.Instance.SwitchPage(GangPrePage.Instance);
        }

        public void GangManage()
        {
            // Opens GangPop with the "manage" key and null as the second argument.
            GangPop.Instance.Show("manage", null);
        }
    }
}
