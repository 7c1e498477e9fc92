/*
 * Lets the player pick a target mercenary and fill up to six candidate slots, shows the silver
 * cost and the exp still needed, and sends an InheritRQ that sacrifices the candidates. Show(id)
 * stores _id and must run first: SyncCur reads the target from it, and ResetList and Inherit use
 * it to exclude or address the target. SyncSelect and ResetList fill the slots and call ShowCost,
 * which recomputes AllCost and AddExp. ToInherit reads AllCost for its silver check, may ask for
 * confirmation, and then calls Inherit. Inherit removes the candidates from the client's
 * collection, reorders the mercenary page and sends the request.
 */
namespace Assets.Game.Component.Popup {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Assets.Game.Component.Page;
    using Assets.Game.Message;
    using Assets.Game.Prototype;
    using Assets.Game.Util;
    using UnityEngine;

    /// <summary>
    /// 门客传功
    /// </summary>
    public class InheritPop : Pop {
        //单例
        private static InheritPop _instance;

        /// <summary>
        /// The first access builds the popup under UIRoot.list[0] and runs Initialize, and later
        /// accesses return the same instance.
        /// </summary>
        public static InheritPop Instance {
            get {
                if (_instance != null) return _instance;
                _instance = UIRoot.list[0].gameObject.AddGo("inherit", "POP").AddComponent<InheritPop>();
                _instance.Initialize();
                return _instance;
            }
        }

        //当前门客icon
        private MerIcon _curIcon;
        //当前门客的各种信息
        private UILabel _nameLabel;
        private UILabel _careerLabel;
        private UILabel _qLabel;
        //吸取经验前门客的经验
        private UI2DSprite expBarSprite;
        //吸取经验后门客的经验
        private UILabel CurCost;
        private UILabel Glevel;
        private UILabel NeedExp;
        /// <summary>
        /// The total exp that the filled slots would give. ShowCost resets and recomputes it, and
        /// only ShowCost reads it.
        /// </summary>
        private int AddExp;
        //门客id
        private string _id;

        /// <summary>
        /// Holds the six candidate slots in creation order, so list index 0–5 is both the slot
        /// number and its grid position.
        /// </summary>
        public readonly List<MerIcon> CandMers = new List<MerIcon>();

        /// <summary>
        /// The target mercenary. SyncCur looks it up by _id, and ShowCost and ToInherit compare
        /// against it.
        /// </summary>
        public Mercenary CurMercenary;

        //构造
        public InheritPop() { }

        //初始化
        public override void Initialize() {
            // Returns early when the popup is already initialized, so repeated calls do not build
            // a second set of widgets.
            if (IsInitialize) return;
            base.Initialize();
            gameObject.transform.SetPos(0f, 0.04f);
            gameObject.AddGo("bg").AddUISprite("icon23", 4, Vector2.zero, new Vector4(48, 48, 48, 48), new Vector2(0.98f, 0.68f));
            var bg = gameObject.AddGo("b").AddUISprite("icon20", 2, Vector2.zero, new Vector4(30, 30, 30, 30), new Vector2(0.98f, 0.68f));
            // Shrinks the inner panel by 60×56 pixels, so the outer frame shows around it.
            bg.width -= 60;
            bg.height -= 56;
            var title = gameObject.AddGo("title").AddTTLabel(Res.LiTi, 0.03f, new Vector2(0f, 0.29f));
            title.text = "门客传功";
            title.AddGo("b").AddUISprite("icon58", 4, Vector2.zero, new Vector4(225, 0, 225, 0), new Vector2(0.14f, 0.04f));
            //关闭按钮
            gameObject.AddGo("close").AddUISprite("icon41", 4, new Vector2(0.391f, 0.29f)).AddTrigger<UI2DSprite>(new EventDelegate(Close), new Vector2(100f, 100f)).AddBtnPunchScale();


            CurCost = gameObject.AddGo("cost").AddTTLabel(Res.Msyh, 0.02f, new Vector2(0.09f, -0.225f));
            CurCost.AddGo("costTT").AddUISprite("label122", 10, new Vector2(-0.416f, 0f));
            CurCost.alignment = NGUIText.Alignment.Left;
            CurCost.overflowMethod = UILabel.Overflow.ClampContent;
            CurCost.width = 700;
            CurCost.text = string.Empty;

            Glevel = gameObject.AddGo("Glevel").AddBMLabel("f2", 0.015f, new Vector2(-0.256f, 0.122f));
            Glevel.alignment = NGUIText.Alignment.Left;
            Glevel.overflowMethod = UILabel.Overflow.ClampContent;
            Glevel.width = 200;
            Glevel.AddGo("GlevelTT").AddUISprite("lv", 10, new Vector2(-0.125f, -0.004f));
            Glevel.text = string.Empty;

            NeedExp = gameObject.AddGo("NeedExp").AddTTLabel(Res.Msyh, 0.02f, new Vector2(0.306f, 0.116f));
            NeedExp.alignment = NGUIText.Alignment.Left;
            NeedExp.overflowMethod = UILabel.Overflow.ClampContent;
            NeedExp.width = 300;
            NeedExp.AddGo("NeedExpTT").AddUISprite("label123", 10, new Vector2(-0.221f, 0f));
            NeedExp.text = string.Empty;

            //当前门客信息
            //头像
            _curIcon = gameObject.AddGo("Go").AddComponent<MerIcon>();
            _curIcon.Initialize();
            _curIcon.Simple = true;
            _curIcon.transform.SetPos(-0.3f, 0.2f);
            //名字
            _nameLabel = gameObject.AddGo("Go").AddTTLabel(Res.Msyh, 0.02f, Vector2.left * 0.04f + Vector2.up * 0.23f, UIWidget.Pivot.Left);
            _nameLabel.AddGo("Go").AddUISprite("label121", 12, Vector2.left * 0.06f + Vector2.up * 0.002f);
            //职业
            _careerLabel = gameObject.AddGo("Go").AddTTLabel(Res.Msyh, 0.02f, Vector2.left * 0.04f + Vector2.up * 0.2f, UIWidget.Pivot.Left);
            _careerLabel.AddGo("Go").AddUISprite("label117", 12, Vector2.left * 0.06f + Vector2.up * 0.002f);
            //星级
            _qLabel = gameObject.AddGo("Go").AddTTLabel(Res.Msyh, 0.02f, Vector2.left * 0.04f + Vector2.up * 0.17f, UIWidget.Pivot.Left);
            _qLabel.AddGo("Go").AddUISprite("label120", 12, Vector2.left * 0.06f + Vector2.up * 0.002f);
            //等级条
            var eb = gameObject.AddGo("expbg").AddUISprite("icon130", 10, Vector2.up * 0.08f);
            expBarSprite = eb.AddGo("expbar").AddUISprite("icon131", 11, Vector2.zero, new Vector4(0, 0, 0, 0), new Vector2(0.851f, 0.034f));
            expBarSprite.flip = UIBasicSprite.Flip.Horizontally;
            expBarSprite.fillDirection = UIBasicSprite.FillDirection.Horizontal;
            expBarSprite.type = UIBasicSprite.Type.Filled;
            expBarSprite.fillAmount = 0f;
            gameObject.AddGo("Go").AddUISprite("label114", 10, new Vector2(-0.4f, 0.05f), UIWidget.Pivot.Left);

            //候选门客
            var candgo = gameObject.AddGo("cand");
            // Lays out the six slots as three columns and two rows. For i = 4, x = 1 and y = 1,
            // which places the slot at (0, -0.14).
            for (var i = 0; i < 6; ++i) {
                var x = i % 3;
                var y = i / 3;
                var cmer = candgo.AddGo("Go").AddComponent<MerIcon>();
                cmer.Initialize();
                cmer.Simple = true;
                // The index i passed here is also the range SyncSelect accepts (0–5).
                cmer.SyncToDo("ToInherit", i);
                cmer.AddGo("Go").AddUISprite("icon19", 8, Vector2.up * -0.004f, new Vector4(30, 30, 30, 30), new Vector2(0.21f, 0.11f));
                cmer.transform.SetPos(-0.3f + x * 0.3f, -0.02f - y * 0.12f);
                CandMers.Add(cmer);
            }
            //一键选择
            gameObject.AddGo("Go").AddUISprite("icon16", 6, new Vector2(-0.2f, -0.28f), new Vector4(48, 40, 48, 40), new Vector2(0.22f, 0.05f))
                .AddTrigger<UI2DSprite>(new EventDelegate(ResetList)).AddBtnPunchScale()
                .AddGo("l").AddUISprite("label116", 8).transform.Rotate(0f, 0f, 0f);
            //传功
            gameObject.AddGo("Go").AddUISprite("icon15", 6, new Vector2(0.2f, -0.28f), new Vector4(48, 40, 48, 40), new Vector2(0.22f, 0.05f))
                .AddTrigger<UI2DSprite>(new EventDelegate(ToInherit)).AddBtnPunchScale()
                .AddGo("l").AddUISprite("label115", 8).transform.Rotate(0f, 0f, 0f);
            // Stays hidden until Show calls Showup.
            gameObject.SetActive(false);
        }

        /// <summary>
        /// _id must be set before SyncCur reads it. The cost label is cleared by hand because
        /// ClearList does not call ShowCost.
        /// </summary>
        public void Show(string id) {
            Showup();
            _id = id;
            SyncCur();
            ClearList();
            CurCost.text = string.Empty;
        }
        /// <summary>
        /// Reopens the popup without changing the target, the slots or the labels.
        /// </summary>
        public void Show() { Showup(); }

        public void SyncCur() {
            CurMercenary = GameRoot.Instance.CurClient.Mercenaries[_id];
            _curIcon.Mercenary = CurMercenary;
            _nameLabel.text = string.Format("{0}{1}", Res.MColors[MColor.LogNormal], CurMercenary.Name);
            _careerLabel.text = string.Format("{0}{1}", Res.MColors[MColor.LogNormal], ((CAREER)CurMercenary.Career).ToTxt());
            _qLabel.text = string.Format("{0}{1}", CurMercenary.GetQLvColor(), CurMercenary.Quality);
            // Multiplying by 1f forces float division. With LevelExp 200 and NextExp 50 the bar
            // fills to (200 - 50) / 200 = 0.75.
            expBarSprite.fillAmount = 1f * (CurMercenary.LevelExp - CurMercenary.NextExp) / CurMercenary.LevelExp;
            var tempStr = string.Empty;
            // RLevel gets the first color only when it has reached Level, the state ToInherit
            // rejects as already full. The label reads "RLevel/Level".
            if (CurMercenary.RLevel == CurMercenary.Level)
                tempStr = string.Format("[f6c100]{0}", CurMercenary.RLevel);
            else
                tempStr = string.Format("[a0e4c2]{0}", CurMercenary.RLevel);
            Glevel.text = string.Format("{0}/[f6c100]{1}", tempStr, CurMercenary.Level);
            NeedExp.text = string.Format("[510800]{0}", CurMercenary.NextExp);
        }

        /// <summary>
        /// Rejects indexes outside 0–5 and null mercenaries, so this method can fill a slot but
        /// never empty one.
        /// </summary>
        public void SyncSelect(int inIndex, Mercenary inMercenary) {
            if (inIndex < 0 || inIndex > 5 || inMercenary == null)
                return;
            CandMers[inIndex].Mercenary = inMercenary;
            ShowCost();
        }

        /// <summary>
        /// Empties every slot but leaves AllCost, AddExp and the labels as they were.
        /// </summary>
        public void ClearList() {
            foreach (var cand in CandMers) {
                cand.Mercenary = null;
            }
        }

        //选择门客
        public void ResetList() {
            // Walks SortedMers from the last entry backwards and skips MerA, MerB and the target.
            // A skip decrements j without advancing i, so the slot is retried with the next entry.
            // For example, if the list is [X, MerA, Y], slot 0 gets Y, MerA is skipped, slot 1
            // gets X, and slots 2–5 are set to null once j drops below 0.
            int i = 0;
            int j = MercenaryPage.Instance.SortedMers.Count - 1;
            var candA = GameRoot.Instance.CurClient.MerA;
            var candB = GameRoot.Instance.CurClient.MerB;
            while (i < 6) {
                if (j < 0) {
                    CandMers[i].Mercenary = null;
                } else {
                    var cand = MercenaryPage.Instance.SortedMers[j].Mercenary;
                    if (cand.Id == candA || cand.Id == candB || cand.Id == _id) {
                        j--;
                        continue;
                    }
                    CandMers[i].Mercenary = cand;
                }
                ++i;
                j--;
            }
            ShowCost();
        }

        //显示花费信息
        public void ShowCost() {
            // Returns early only when no slots exist yet, which is the case before Initialize.
            if (CandMers.Count == 0)
                return;
            // For each filled slot, quality level adds a fixed cost and exp: 0 gives 1500/5, 1
            // gives 3000/10, 2 gives 9000/30, 3 gives 30000/100 and 4 gives 60000/200. Any other
            // level adds only the slot's RExp. Two level-1 slots with RExp 4 and 0 give AllCost
            // 6000 and AddExp 24.
            AddExp = 0;
            AllCost = 0;
            for (int i = 0; i < CandMers.Count; i++) {
                if (CandMers[i].Mercenary != null) {
                    if (CandMers[i].Mercenary.QLv == 0) {
                        AllCost += 1500;
                        AddExp += 5;
                    }
                    if (CandMers[i].Mercenary.QLv == 1) {
                        AllCost += 3000;
                        AddExp += 10;
                    }
                    if (CandMers[i].Mercenary.QLv == 2) {
                        AllCost += 9000;
                        AddExp += 30;
                    }
                    if (CandMers[i].Mercenary.QLv == 3) {
                        AllCost += 30000;
                        AddExp += 100;
                    }
                    if (CandMers[i].Mercenary.QLv == 4) {
                        AllCost += 60000;
                        AddExp += 200;
                    }
                    AddExp += CandMers[i].Mercenary.RExp;
                }
            }
            // Shows the total cost next to the client's current gold.
            CurCost.text = string.Format("[510800]{0}(当前拥有{1})", AllCost, GameRoot.Instance.CurClient.Gold);
            // The remaining exp is clamped at 0. With NextExp 50 and AddExp 24 the label shows 26,
            // and with AddExp 60 it shows 0.
            int result =CurMercenary.NextExp-AddExp;
            if (result <= 0)
                result = 0;
            NeedExp.text = string.Format("[510800]{0}", result);
        }

        /// <summary>
        /// ShowCost is the only method that sets this, and ToInherit uses it for the silver check,
        /// so the check uses the last cost ShowCost computed.
        /// </summary>
        private int AllCost;

        //传功
        private void ToInherit() {
            if (_curIcon == null || _curIcon.Mercenary == null) {
                GameRoot.Instance.ErrorInfo = "请选择门客";
                return;
            }

            // Stops when the inherit level has already reached the mercenary's level, because
            // there is nothing left to gain.
            if (_curIcon.Mercenary.RLevel >= _curIcon.Mercenary.Level) {
                GameRoot.Instance.ErrorInfo = "当前功力等级已满";
                return;
            }
            if (GameRoot.Instance.CurClient.Gold < AllCost) {
                GameRoot.Instance.ErrorInfo = "银两不足";
                return;
            }
            // The hand items of all the heroes together need as many free bag slots. This is
            // checked before the confirmations, because confirming calls Inherit directly.
            int count = 0;
            foreach (var cand in CandMers) {
                if (cand.Mercenary != null) {
                    if (cand.Mercenary.ESlots[EQUIP_TYPE.MAIN_HAND].Equip.MA != null) {
                        count++;
                    }
                    if (cand.Mercenary.ESlots[EQUIP_TYPE.OFF_HAND].Equip.MA != null) {
                        count++;
                    }
                    // The running total is checked after each candidate, so the loop stops at the
                    // first overflow. For example, with three hand items and two free slots it
                    // stops at the candidate that brings the count to 3.
                    if (count > GameRoot.Instance.CurClient.FreeESlots.Count) {
                        GameRoot.Instance.ErrorInfo = "背包已满";
                        return;
                    }
                }
            }
            // The two confirmations are checked in order, and only the first match is shown.
            // Confirming calls Inherit directly, which does not clear the cost label.
            bool higher = CandMers.Where(c => c.Mercenary != null && c.Mercenary.Quality > CurMercenary.Quality).Any();
            if (higher) {
                ConfirmPop.Instance.ShowConfirmBox("传功提示", string.Format("有传功门客品质高于传功者是否继续传功"), null, null, null, null, Inherit);
                return;
            }
            // Quality level 4 and above counts here. This check is reached only when no candidate
            // outranks the target.
            bool orange = CandMers.Where(c => c.Mercenary != null && c.Mercenary.QLv >= 4).Any();
            if (orange) {
                ConfirmPop.Instance.ShowConfirmBox("传功提示", string.Format("是否消耗橙色品质门客进行传功"), null, null, null, null, Inherit);
                return;
            }
            // Only this direct path clears the cost label after inheriting.
            Inherit();
            CurCost.text = string.Empty;
        }

        //真正的传功
        public void Inherit() {
            // Collects the Ids of the filled slots. An empty selection returns before anything is
            // removed or sent.
            var candM = CandMers.Where(c => c.Mercenary != null).Select(c => c.Mercenary.Id).ToList();
            if (candM.Count == 0)
                return;
            //移除候选门客
            foreach (var cand in candM) {
                // The sacrificed mercenaries leave the client's collection before the request is
                // sent, so ReorderMers rebuilds the page without them.
                GameRoot.Instance.CurClient.Mercenaries.Remove(cand);
            }
            //刷新门客列表
            MercenaryPage.Instance.ReorderMers();
            InheritRQ send = new InheritRQ();
            send.Target = _id;
            send.Sacrifices = candM;
            send.Send(true);
            // Empties the slots after sending. AllCost and the target labels keep their last
            // values.
            ClearList();
        }
    }
}
