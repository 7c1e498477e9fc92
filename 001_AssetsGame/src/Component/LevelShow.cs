/*
 * Shows a level as an icon followed by a number, centred as a pair on the parent. Initialize
 * creates both parts and records the icon's width once. SetLevelText sets the number, reads the
 * label's width and repositions both parts horizontally, or hides them for empty or "0" input.
 */
using UnityEngine;
using Assets.Game.Component;
using Assets.Game.Util;
using Assets.Game.Message;

namespace Assets.Game.Component
{
    public class LevelShow : JXComponent
    {
        public GameObject goLevelL;
        public UI2DSprite usLevelL;
        public GameObject goLevelR;
        public UILabel ulLevelR;

        public float usLevelL_Width;
        public float ulLevelR_Width;
        public float width;
        public float x_Left;
        public float x_right;

        public override void Initialize()
        {
            //约定大小写为 lvl、lvr

            //左：等级图标
            goLevelL = gameObject.AddGo("lvl");
            usLevelL = goLevelL.AddUISprite("lv", 30, new Vector2(0, -0.054f));
            usLevelL.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            usLevelL_Width = usLevelL.localSize.x;

            //右：数值
            goLevelR = gameObject.AddGo("lvr");
            ulLevelR = goLevelR.AddBMLabel("f2", 0.014f, new Vector2(0, -0.052f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            ulLevelR.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            ulLevelR_Width = ulLevelR.localSize.x;
        }

        public void SetLevelText(string InText)
        {
            //为空不显示任何东西
            if (string.IsNullOrEmpty(InText) || InText =="0")
            {
                goLevelL.SetActive(false);
                goLevelR.SetActive(false);
                return;
            }
            goLevelL.SetActive(true);
            goLevelR.SetActive(true);

            //设置等级
            ulLevelR.text = InText;
            // Read after setting the text, because the layout below depends on the label's current
            // width.
            ulLevelR_Width = ulLevelR.localSize.x;

            //设置位置
            width = usLevelL_Width + ulLevelR_Width;
            // Half the combined width is the offset of the pair's left edge. For example, icon 40
            // and text 20 give width 30, so the icon centre lands at -10 and the text centre at
            // 20, and the pair spans -30 to 30.
            width = width * 0.5f;
            x_Left = -width + usLevelL_Width * 0.5f;
            x_right = -width + usLevelL_Width + ulLevelR_Width * 0.5f;

            usLevelL.transform.localPosition = new Vector3(x_Left, usLevelL.transform.localPosition.y, usLevelL.transform.localPosition.z);
            ulLevelR.transform.localPosition = new Vector3(x_right, ulLevelR.transform.localPosition.y, ulLevelR.transform.localPosition.z);
        }
    }
}
