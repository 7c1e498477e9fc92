/*
 * Shows a plus sign followed by a number, laid out so the pair extends leftward from where
 * Initialize placed it. Initialize creates both parts and records their starting positions and the
 * sign's width. SetLevelPlusText_Right sets the number, reads its width and moves both parts, or
 * hides them for empty or "0" input.
 */
using UnityEngine;
using Assets.Game.Component;
using Assets.Game.Util;
using Assets.Game.Message;

namespace Assets.Game.Component
{
    public class LevelShow_Plus : JXComponent
    {
        public GameObject goLevelL;
        public UI2DSprite usLevelL;
        public GameObject goLevelR;
        public UILabel ulLevelR;

        public Vector3 usLevelL_Localposition;
        public Vector3 ulLevelR_Localposition;

        public float usLevelL_Width;
        public float ulLevelR_Width;
        public float width;
        public float x_Left;
        public float x_right;


        public override void Initialize()
        {
            //约定大小写为 lvl、lvr

            //左： 小加号
            goLevelL = gameObject.AddGo("lvl");
            usLevelL = goLevelL.AddUISprite("plus", 30, new Vector2(0.062f, 0.028f));
            usLevelL.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
            usLevelL.pivot = UIWidget.Pivot.TopRight;
            // Starting positions are kept so each SetLevelPlusText_Right call offsets from them
            // rather than from the last shifted position, so repeated calls do not drift.
            usLevelL_Localposition = usLevelL.transform.localPosition;
            usLevelL_Width = usLevelL.localSize.x;

            //右：数值
            goLevelR = gameObject.AddGo("lvr");
            ulLevelR = goLevelR.AddBMLabel("f2", 0.014f, new Vector2(0.068f, 0.0299f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            ulLevelR.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            ulLevelR.pivot = UIWidget.Pivot.TopRight;
            ulLevelR_Localposition = ulLevelR.transform.localPosition;
            ulLevelR_Width = ulLevelR.localSize.x;
        }

        public void SetLevelPlusText_Right(string InText)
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
            ulLevelR_Width = ulLevelR.localSize.x;

            //设置位置
            width = usLevelL_Width + ulLevelR_Width;

            // Unlike LevelShow, the full combined width is subtracted. For example, sign width 20,
            // text width 30 and starting x values of 10 and 12 give width 50, x_Left = 10 - 50 +
            // 10 = -30 and x_right = 12 - 50 + 20 + 15 = -3.
            x_Left = usLevelL_Localposition.x - width + usLevelL_Width * 0.5f;
            x_right = ulLevelR_Localposition.x - width + usLevelL_Width + ulLevelR_Width * 0.5f;

            usLevelL.transform.localPosition = new Vector3(x_Left, usLevelL.transform.localPosition.y, usLevelL.transform.localPosition.z);
            ulLevelR.transform.localPosition = new Vector3(x_right, ulLevelR.transform.localPosition.y, ulLevelR.transform.localPosition.z);
        }
    }
}
