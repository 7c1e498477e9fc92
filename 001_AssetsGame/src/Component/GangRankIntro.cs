/*
 * Shows one row of a gang boss damage ranking. Initialize builds the framed background and four
 * labels, and showRankIntro fills them with a player's level, name, raw damage and share of the
 * total damage passed in. Initialize must run before showRankIntro, which writes to the labels
 * directly.
 */
using Assets.Game.Message;
using Assets.Game.Util;
using DG.Tweening;
using System;
using UnityEngine;

namespace Assets.Game.Component
{
    public class GangRankIntro : JXComponent
    {
        UILabel label1;
        UILabel label2;
        UILabel label3;
        UILabel label4;
        UI2DSprite sprite5;

        public int CID;
        public int hurt;

        public void showRankIntro(GangBossRankVO _gangRankVO, long Sumhurt)
        {
            label1.text = "LV." + _gangRankVO.Level;
            label1.color = Extension.ParseColor("510800");

            label2.text = _gangRankVO.Name;
            label2.color = Extension.ParseColor("003584");

            label3.text = _gangRankVO.Hurt.ToString();
            label3.color = Extension.ParseColor("510800");

            // The share is 100 × Hurt / Sumhurt computed in float, then rounded to one decimal.
            // For example, Hurt 1234 with Sumhurt 5000 gives 24.68, shown as "24.7%".
            label4.text = string.Format("{0}%",Math.Round(((100f * _gangRankVO.Hurt) / Sumhurt), 1).ToString());
            label4.color = Extension.ParseColor("510800");
        }

        public override void Initialize()
        {
            GameObject goBorder = gameObject.AddGo("border");
            UI2DSprite spriteBorder = goBorder.AddUISprite("icon18", 20, Vector2.zero, new Vector4(48, 48, 48, 48), new Vector2(0.811f, 0.066f));
            spriteBorder.gameObject.AddComponent<UIDragScrollView>().AddCollider(Vector3.one);
            UIEventTrigger eventRBorder = spriteBorder.gameObject.AddComponent<UIEventTrigger>();
            eventRBorder.onClick.Add(new EventDelegate());

            GameObject goBg = goBorder.AddGo("bg");
            UI2DSprite spriteBg = goBg.AddUISprite("icon20", 18, Vector2.zero, new Vector4(30, 30, 30, 30), new Vector2(0.811f, 0.066f));
            spriteBg.width -= 26;
            spriteBg.height -= 26;


            GameObject goContentBg = goBorder.AddGo("contentbg");
            UI2DSprite spriteBorder1 = goContentBg.AddUISprite("icon19", 20, new Vector2(0,0), new Vector4(16, 16, 16, 16), new Vector2(0.758f, 0.038f));
            label1 = spriteBorder1.gameObject.AddGo("label1").AddTTLabel(Res.Msyh, 0.02f, new Vector2(-0.358f, -0.001f), UIWidget.Pivot.Left);
            label2 = spriteBorder1.gameObject.AddGo("label2").AddTTLabel(Res.Msyh, 0.02f, new Vector2(-0.139f,-0.001f));
            label3 = spriteBorder1.gameObject.AddGo("label3").AddTTLabel(Res.Msyh, 0.02f, new Vector2(0.073f, -0.001f));
            // label4 is right-pivoted at the row's right edge so the percentage sits flush right,
            // mirroring the left-pivoted label1.
            label4 = spriteBorder1.gameObject.AddGo("label4").AddTTLabel(Res.Msyh, 0.02f, new Vector2(0.358f, -0.001f), UIWidget.Pivot.Right);
        }
    }
}
