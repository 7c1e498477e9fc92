/*
 * Renders one list row that shows either a gang, for browsing and joining, or a member of a gang,
 * using the same five label slots plus a join button. Initialize must run first, since both
 * setters write straight into the labels and sprite it creates. The GangVO setter fills level,
 * name, headcount and power requirement, and decides whether the join button replaces the
 * requirement text. The GangMemberVO setter fills level, name, power, rank title and contribution,
 * and clears the stored gang. Clicks on the row border and on the join button both go to Click,
 * which picks its action from whichever record is set.
 */
using Assets.Game.Component.Popup;
using Assets.Game.Message;
using Assets.Game.Util;
using DG.Tweening;
using System;
using UnityEngine;

namespace Assets.Game.Component
{
    public class GangItemIntro : JXComponent
    {
        /// <summary>
        /// Set only by the GangVO setter. A non-null value with a positive Id makes Click offer a
        /// join, and JoinConfirm reads its Id.
        /// </summary>
        Message.GangVO _gangVO;
        Message.GangMemberVO _gangMemberVO;

        UILabel label1;
        UILabel label2;
        UILabel label3;
        UILabel label4;
        UILabel label5;
        UI2DSprite sprite5;

        /// <summary>
        /// Rank colours for member rows: the first is for Right 1 or 2, and the second is for every
        /// other Right value.
        /// </summary>
        UnityEngine.Color ColorMember0 = Extension.ParseColor("6e0085");
        UnityEngine.Color ColorMember1 = Extension.ParseColor("812206");

        public Message.GangVO GangVO
        {
            get
            {
                return _gangVO;
            }
            set
            {
                _gangVO = value;

                label1.text = "LV." + _gangVO.Level;
                label1.color = Extension.ParseColor("510800");

                label2.text = _gangVO.GangName;
                label2.color = Extension.ParseColor("003584");

                // Headcount as current over maximum; for example, 12 and 30 give "12/30".
                label3.text = _gangVO.MemberCount.ToString() + "/" + _gangVO.MaxCount.ToString();
                label3.color = Extension.ParseColor("510800");

                // Gang rows have no rank column, so label4 is blanked and hidden; the member
                // setter shows it again.
                label4.text = string.Empty;
                label4.color = Extension.ParseColor("510800");
                label4.gameObject.SetActive(false);

                label5.text = "战斗力>" + _gangVO.Power.ToString();
                label5.color = Extension.ParseColor("005f14");

                // The join button replaces the power requirement only when the client is in no
                // gang (GangId zero or below) and its own power meets the gang's. For example, own
                // power 5000 against a gang's 3000 shows the button, while against 8000 it shows
                // the requirement text.
                if (GameRoot.Instance.CurClient.GangId <= 0 && GameRoot.Instance.CurClient.Self.Power >= _gangVO.Power)
                {
                    label5.gameObject.SetActive(false);
                    sprite5.gameObject.SetActive(true);
                }
                else
                {
                    label5.gameObject.SetActive(true);
                    sprite5.gameObject.SetActive(false);
                }
            }
        }

        public Message.GangMemberVO GangMemberVO
        {
            get
            {
                return _gangMemberVO;
            }
            set
            {
                _gangMemberVO = value;
                // Clearing the gang record keeps Click from offering a join when the row is reused
                // for a member.
                _gangVO = null;

                label1.text = "LV." + _gangMemberVO.Level;

                // Right 1 and 2 share the first colour across the level, name, power and rank
                // labels; any other value, including 0, falls to the second.
                if (_gangMemberVO.Right == 1 || _gangMemberVO.Right == 2)
                {
                    label1.color = ColorMember0;
                }
                else
                {
                    label1.color = ColorMember1;
                }
                

                label2.text = _gangMemberVO.Name;

                if (_gangMemberVO.Right == 1 || _gangMemberVO.Right == 2)
                {
                    label2.color = ColorMember0;
                }
                else
                {
                    label2.color = ColorMember1;
                }

                label3.text = _gangMemberVO.Power.ToString();

                if (_gangMemberVO.Right == 1 || _gangMemberVO.Right == 2)
                {
                    label3.color = ColorMember0;
                }
                else
                {
                    label3.color = ColorMember1;
                }

                label4.text = _gangMemberVO.Right.ToString();

                // Right 1 gets the leader title, 2 the deputy title and anything else the ordinary
                // member title, replacing the numeric text set just above.
                if (_gangMemberVO.Right == 1)
                {
                    label4.text = "帮主";
                    label4.color = ColorMember0;
                }
                else if (_gangMemberVO.Right == 2)
                {
                    label4.text = "副帮主";
                    label4.color = ColorMember0;
                }
                else
                {
                    label4.text = "帮众";
                    label4.color = ColorMember1;
                }
                label4.gameObject.SetActive(true);

                // Member rows always show label5 with the contribution value and hide the join
                // button, whatever the client's gang state.
                label5.text = _gangMemberVO.GangValue.ToString();
                label5.color = Extension.ParseColor("005783");
                label5.gameObject.SetActive(true);
                sprite5.gameObject.SetActive(false);
            }
        }

        public override void Initialize()
        {
            GameObject goBorder = gameObject.AddGo("border");
            UI2DSprite spriteBorder = goBorder.AddUISprite("icon18", 20, Vector2.zero, new Vector4(48, 48, 48, 48), new Vector2(0.811f, 0.066f));
            spriteBorder.gameObject.AddComponent<UIDragScrollView>().AddCollider(Vector3.one);
            UIEventTrigger eventRBorder = spriteBorder.gameObject.AddComponent<UIEventTrigger>();
            eventRBorder.onClick.Add(new EventDelegate(Click));

            GameObject goBg = goBorder.AddGo("bg");
            UI2DSprite spriteBg = goBg.AddUISprite("icon20", 18, Vector2.zero, new Vector4(30, 30, 30, 30), new Vector2(0.811f, 0.066f));
            spriteBg.width -= 26;
            spriteBg.height -= 26;


            GameObject goContentBg = goBorder.AddGo("contentbg");
            UI2DSprite spriteBorder1 = goContentBg.AddUISprite("icon19", 20, new Vector2(0, 0), new Vector4(16, 16, 16, 16), new Vector2(0.758f, 0.038f));
            label1 = spriteBorder1.gameObject.AddGo("label1").AddTTLabel(Res.Msyh, 0.02f, new Vector2(-0.358f, -0.001f), UIWidget.Pivot.Left);
            label2 = spriteBorder1.gameObject.AddGo("label2").AddTTLabel(Res.Msyh, 0.02f, new Vector2(-0.139f, -0.001f));
            label3 = spriteBorder1.gameObject.AddGo("label3").AddTTLabel(Res.Msyh, 0.02f, new Vector2(0.035f, -0.001f));
            label4 = spriteBorder1.gameObject.AddGo("label4").AddTTLabel(Res.Msyh, 0.02f, new Vector2(0.181f, -0.001f));
            label5 = spriteBorder1.gameObject.AddGo("label5").AddTTLabel(Res.Msyh, 0.02f, new Vector2(0.358f, -0.001f), UIWidget.Pivot.Right);
            // The join button sits at label5's position and triggers the same Click as the border;
            // its collider is then given a fixed 132 by 54 size.
            sprite5 = spriteBorder1.gameObject.AddGo("gang_join").AddUISprite("gang_join", 26, new Vector2(0.358f, -0.001f), UIWidget.Pivot.Right).AddTrigger(new EventDelegate(Click)).AddBtnPunchScale();
            BoxCollider2D bc = sprite5.gameObject.GetComponent<BoxCollider2D>();
            bc.size = new Vector2(132, 54);
        }

        void Click()
        {
            // For a gang row, a client already in a gang (GangId above zero) gets no dialog;
            // otherwise a confirm box names the gang and calls JoinConfirm on acceptance.
            if (_gangVO != null && _gangVO.Id > 0)
            {
                if (GameRoot.Instance.CurClient != null && GameRoot.Instance.CurClient.GangId > 0) return;
                ConfirmPop.Instance.ShowConfirmBox("加入帮会", string.Format("是否要加入 {0} ", _gangVO.GangName), Res.SpriteGet("icon16"), Res.SpriteGet("label25"), Res.SpriteGet("icon15"), Res.SpriteGet("label13"), JoinConfirm);
            }

            // For a member row, this opens the member popup for anyone but the client itself,
            // compared by Id.
            if (_gangMemberVO != null && _gangMemberVO.Id > 0 && GameRoot.Instance.CurClient != null && GameRoot.Instance.CurClient.Id != GangMemberVO.Id)
            {
                GangPop.Instance.Show("member", GangMemberVO);
            }
        }

        void JoinConfirm()
        {
            // Action 2 with an empty name and notice plus the target gang's Id forms the join
            // request. It reads _gangVO at confirm time, so the gang joined is the one the row
            // holds at that moment.
            GangRQ rq = new GangRQ();
            rq.Action = 2;
            rq.Name = string.Empty;
            rq.Notice = string.Empty;
            rq.Id = _gangVO.Id;
            rq.Send();
        }
    }
}
