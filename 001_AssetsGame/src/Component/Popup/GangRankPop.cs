/*
 * A lazily created popup lists gang boss damage rankings, one GangRankIntro row per entry in a
 * scroll panel, and shows the current client's rank and damage in two header labels. OnGetRanks
 * sorts the incoming entries by Rank, rebuilds the rows and keeps the shown entries in
 * _gangBossRankVO. GetRankSync then copies fresh Hurt values onto those kept entries, re-sorts
 * them by Hurt descending and rebuilds the rows. Both take boss HP from GangPage, or use the sum
 * of all Hurt values when it is zero. Initialize must run first because it creates the labels,
 * panel and lists.
 */
using System.Linq;
using UnityEngine;
using System;
using System.Collections.Generic;
using Assets.Game.Component.Page;
using Assets.Game.Message;
using Assets.Game.Util;
using UnityEngine.Events;

namespace Assets.Game.Component.Popup
{
    public class GangRankPop : Pop
    {
        // 我的排名
        private UILabel _myRank;

        // 我的伤害
        private UILabel _myHurt;

        // 成员界面
        private UIPanel _memberPanel;

        public GangMemberVO MeGangMemberVO;

        /// <summary>
        /// Latest full list ordered by Rank, replaced on every OnGetRanks call.
        /// </summary>
        private List<GangBossRankVO> GangRanks;

        // 操作界面
        private UI2DSprite _operateSprite;
        // 操作内部
        private UI2DSprite _operateLSprite;

        // 管理界面
        private UI2DSprite _manageSprite;
        // 管理内部
        private UI2DSprite _manageLSprite;

        /// <summary>
        /// Entries currently shown as rows. GetRankSync only updates these, so players missing from
        /// the last OnGetRanks list never appear after a sync.
        /// </summary>
        private List<GangBossRankVO> _gangBossRankVO;

        private static GangRankPop _instance;

        public static GangRankPop Instance
        {
            get
            {
                if (_instance != null)
                {
                    return _instance;
                }

                // On first access the popup object is created under the first UIRoot and
                // initialized. Initialize leaves it inactive until Show.
                var go = UIRoot.list[0].gameObject.AddGo("gangRankPop", "POP");
                _instance = go.AddComponent<GangRankPop>();
                _instance.Initialize();
                return _instance;
            }
        }

        public override void Initialize()
        {
            // Guards against building a second set of widgets when Initialize is called again.
            if (IsInitialize)
            {
                return;
            }

            base.Initialize();

            var bg = gameObject.AddGo("bg").AddUISprite("gnag_memberbg", 2,
                new Vector2(0, 0.06f));
            var close = gameObject.AddGo("Closed").AddUISprite("icon16", 5, new Vector2(0, -0.299f), new Vector4(48, 40, 48, 40),
               new Vector2(0.24f, 0.05f));
            close.AddTrigger(new EventDelegate(Close), new Vector2(0, 0)).AddBtnPunchScale();
            //提示
            close.gameObject.AddGo("tip").AddUISprite("label58", 6, Vector2.zero);

            // 我的排名与伤害
            _myRank = gameObject.AddGo("lv").AddTTLabel(Res.Msyh, 0.019f,
                new Vector2(-0.442f, 0.373f),
                UIWidget.Pivot.Left);
            _myRank.color = "00fd5f".ParseColor();
            _myRank.text = "我的排名：0";

            _myHurt = gameObject.AddGo("membercount").AddTTLabel(Res.Msyh, 0.019f,
                new Vector2(0.438f, 0.373f),
                UIWidget.Pivot.Right);
            _myHurt.color = "00fd5f".ParseColor();
            _myHurt.text = "我的伤害：0";

            // 标题
            var itemStopBorder = gameObject.AddGo("itemstopborder").AddUISprite("icon21", 9,
                new Vector2(0, 0.323f), new Vector4(60, 60, 60, 60),
                new Vector2(0.898f, 0.06f));

            var itemstopbg = itemStopBorder.gameObject.AddGo("itemstopbg").AddUISprite("icon22", 6,
                Vector2.zero, new Vector4(8, 8, 8, 8), new Vector2(0.898f, 0.06f));
            // The inner background is given the same size as the border sprite, then shrunk by two
            // pixels in each dimension.
            itemstopbg.width -= 2;
            itemstopbg.height -= 2;

            itemStopBorder.gameObject.AddGo("1").AddUISprite("gang_level_ly", 10,
                new Vector2(-0.312f, 0));

            itemStopBorder.gameObject.AddGo("2").AddUISprite("gang_charname_ly", 10,
                new Vector2(-0.139f, 0));

            itemStopBorder.gameObject.AddGo("3").AddUISprite("gang_hurts", 10,
                new Vector2(0.074f, 0));

            itemStopBorder.gameObject.AddGo("4").AddUISprite("gang_scale", 10,
                new Vector2(0.298f, 0));

            // 中间
            var center = gameObject.AddGo("center")
                .AddUISprite("white", 5, new Vector2(0, 0.03f), new Vector4(6, 6, 6, 6),
                new Vector2(0.856f, 0.587f));
            center.color = new Color(0, 0, 0, 0.5f);

            // 成员界面
            _memberPanel = gameObject.AddGo("memberpanel").AddScrollView(new Vector2(0.83f, 0.533f), 11);
            _memberPanel.transform.SetPos(0, 0.018f);
            _memberPanel.gameObject.SetActive(true);

            GangRanks = new List<GangBossRankVO>();
            _gangBossRankVO = new List<GangBossRankVO>();

            // The popup stays hidden until Show calls Showup.
            gameObject.SetActive(false);
        }

        public void Show()
        {
            Showup();
        }

        public void OnGetRankVo(List<GangBossRankVO> gangBossRankVO, int myRank)
        {
            if (gangBossRankVO == null)
            {
                return;
            }

            // Looks up the current client's entry in the whole list. If the client is absent, both
            // header labels keep their previous text.
            var item = gangBossRankVO.Where(p => p.Cid == GameRoot.Instance.CurClient.Id).FirstOrDefault();
            if (item != null)
            {
                _myRank.text = "我的排名:" + myRank;
                _myHurt.text = "我的伤害：" + item.Hurt;
            }
        }

        public void OnGetRanks(List<GangBossRankVO> gangBossRankVO)
        {
            if (gangBossRankVO == null)
            {
                return;
            }

            // Rows are ordered by the server-supplied Rank field, not by Hurt.
            GangRanks = gangBossRankVO.OrderBy(p => p.Rank).ToList();

            var hp = GangPage.Instance.HpBoss;
            // Fallback example: hurts of 300 and 200 with a boss HP of 0 give hp = 500, so each
            // row is measured against the total damage.
            if (hp == 0)
            {
                for (var i = 0; i < GangRanks.Count; i++)
                {
                    hp += GangRanks[i].Hurt;
                }
            }

            // Unity's Destroy is deferred to the end of the frame, so childCount and the child
            // indices stay stable during this loop.
            for (var i = 0; i < _memberPanel.transform.childCount; i++)
            {
                var delete = _memberPanel.transform.GetChild(i).gameObject;
                Destroy(delete);
            }

            // Cleared so the stored entries match exactly the rows built below.
            _gangBossRankVO.Clear();

            float posY = 0.225f;
            var myRank = 0;
            for (var i = 0; i < GangRanks.Count; i++)
            {
                var gangBossRank = GangRanks[i];
                if (GangRanks[i].Cid == GameRoot.Instance.CurClient.Id)
                {
                    // Rank is the 1-based position in the sorted list. It stays 0 until the
                    // client's row is reached.
                    myRank = i + 1;
                }

                var item =
                    _memberPanel.gameObject.AddGo(string.Format("item{0}", (i + 1).ToString())).
                        AddComponent<GangRankIntro>();
                item.Initialize();
                item.showRankIntro(gangBossRank, hp);

                // Runs once per row, so the header shows 0 on early rows and settles on the
                // client's rank after the loop, provided the client is in the list.
                OnGetRankVo(gangBossRankVO, myRank);

                item.gameObject.transform.SetPos(0, posY);
                // Rows stack downward in steps of 0.074 from 0.225, so the third row sits at
                // 0.077.
                posY -= 0.074f;

                _gangBossRankVO.Add(gangBossRank);
            }
        }

        /// <summary>
        /// There is no null check here, and the method relies on OnGetRanks having filled
        /// _gangBossRankVO first.
        /// </summary>
        public void GetRankSync(List<GangBossRankVO> gangBossRankVO)
        {
            var hp = GangPage.Instance.HpBoss;
            if (hp == 0)
            {
                for (var i = 0; i < gangBossRankVO.Count; i++)
                {
                    hp += gangBossRankVO[i].Hurt;
                }
            }

            // Matches on Cid. If the sync list holds the same Cid twice, the later value wins.
            // Cids not already shown are ignored.
            for (var i = 0; i < _gangBossRankVO.Count; i++)
            {
                for (var j = 0; j < gangBossRankVO.Count; j++)
                {
                    if (_gangBossRankVO[i].Cid == gangBossRankVO[j].Cid)
                    {
                        _gangBossRankVO[i].Hurt = gangBossRankVO[j].Hurt;
                    }
                }
            }

            // OrderBy is a stable ascending sort, and the Reverse below makes it descending.
            // Players with equal Hurt end up in reverse of their previous order.
            var temp = _gangBossRankVO.OrderBy(p => p.Hurt).ToList();

            temp.Reverse();

            for (var i = 0; i < _memberPanel.transform.childCount; i++)
            {
                var delete = _memberPanel.transform.GetChild(i).gameObject;
                Destroy(delete);
            }

            float posY = 0.225f;
            var myRank = 0;
            for (var i = 0; i < temp.Count; i++)
            {
                var gangBossRank = temp[i];
                if (temp[i].Cid == GameRoot.Instance.CurClient.Id)
                {
                    myRank = i + 1;
                }

                var item =
                    _memberPanel.gameObject.AddGo(string.Format("item{0}", (i + 1).ToString())).
                        AddComponent<GangRankIntro>();
                item.Initialize();
                item.showRankIntro(gangBossRank, hp);

                // Passes the sync list, so header damage comes from the new data, while the rank
                // comes from the re-sorted rows.
                OnGetRankVo(gangBossRankVO, myRank);

                item.gameObject.transform.SetPos(0, posY);
                posY -= 0.074f;
            }
        }
    }
}
