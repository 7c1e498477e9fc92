using System;
using Assets.Game.Prototype;
using UnityEngine;

namespace Assets.Game.Util
{
    /// <summary>
    /// Builders for the NGUI screens. Positions and sizes are fractions of the design size
    /// UIRoot.list[0].manualWidth x manualHeight; pixel values are named as such.
    /// </summary>
    public static class Extension
    {
        private static int DesignWidth
        {
            get { return UIRoot.list[0].manualWidth; }
        }

        private static int DesignHeight
        {
            get { return UIRoot.list[0].manualHeight; }
        }

        #region 对象

        /// <summary>
        /// A layer name sets the new object's layer; an empty one keeps the parent's.
        /// </summary>
        public static GameObject AddGo(this GameObject parent, string name, string layer = "")
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.layer = string.IsNullOrEmpty(layer) ? parent.layer : LayerMask.NameToLayer(layer);
            return go;
        }

        public static GameObject AddGo(this UnityEngine.Component parent, string name, string layer = "")
        {
            return parent.gameObject.AddGo(name, layer);
        }

        public static GameObject AddGo(this string name, GameObject parent)
        {
            return parent.AddGo(name);
        }

        public static T SetPos<T>(this T c, float x, float y = 0) where T : UnityEngine.Component
        {
            c.transform.localPosition = new Vector3(x * DesignWidth, y * DesignHeight);
            return c;
        }

        public static T Self<T>(this T t, Action<T> action)
        {
            action(t);
            return t;
        }

        #endregion

        #region 精灵

        /// <summary>
        /// border is the sliced border in pixels; scale is the size as a fraction of the design
        /// size, and without it the sprite keeps its own size.
        /// </summary>
        public static UI2DSprite AddUISprite(this GameObject go, string sprite, int depth = 0, Vector2 pos = default(Vector2),
            Vector4 border = default(Vector4), Vector2 scale = default(Vector2), UIWidget.Pivot pivot = UIWidget.Pivot.Center)
        {
            UI2DSprite s = go.AddComponent<UI2DSprite>();
            s.sprite2D = Res.SpriteGet(sprite);
            s.border = border;
            s.pivot = pivot;
            s.depth = depth;
            if (scale.x == 0 && scale.y == 0)
            {
                s.MakePixelPerfect();
            }
            else
            {
                s.width = Mathf.RoundToInt(scale.x * DesignWidth);
                s.height = Mathf.RoundToInt(scale.y * DesignHeight);
            }
            go.transform.SetPos(pos.x, pos.y);
            return s;
        }

        public static UI2DSprite AddUISprite(this GameObject go, string sprite, int depth, Vector2 pos, UIWidget.Pivot pivot)
        {
            return go.AddUISprite(sprite, depth, pos, default(Vector4), default(Vector2), pivot);
        }

        /// <summary>
        /// GangPop's names: size is the border and offset the position.
        /// </summary>
        public static UI2DSprite AddUISprite(this GameObject go, string sprite, int depth, Vector4 size, Vector2 scale, Vector2 offset = default(Vector2))
        {
            return go.AddUISprite(sprite, depth, offset, size, scale);
        }

        /// <summary>
        /// TreasurePop's form: position, border and scale written out as numbers.
        /// </summary>
        public static UI2DSprite AddUISprite(this GameObject go, string sprite, int depth, float x, float y,
            float left = 0, float top = 0, float right = 0, float bottom = 0, float scaleX = 0, float scaleY = 0)
        {
            return go.AddUISprite(sprite, depth, new Vector2(x, y), new Vector4(left, top, right, bottom), new Vector2(scaleX, scaleY));
        }

        /// <summary>
        /// A background at its own size; the backgrounds are sprites like the others.
        /// </summary>
        public static UI2DSprite AddBGSprite(this GameObject go, string sprite, int depth = 0, Vector2 pos = default(Vector2))
        {
            return go.AddUISprite(sprite, depth, pos);
        }

        public static UI2DSprite AddMapSprite(this GameObject go, string mapId, int depth)
        {
            return go.AddUISprite(mapId, depth);
        }

        /// <summary>
        /// Places the sprite and the label side by side, the pair centred where the label stood.
        /// </summary>
        public static UI2DSprite SetSpriteTextCenter(this UI2DSprite sprite, UILabel label)
        {
            Vector3 center = label.transform.localPosition;
            float left = center.x - (sprite.width + label.width) / 2f;
            sprite.pivot = UIWidget.Pivot.Left;
            label.pivot = UIWidget.Pivot.Left;
            sprite.transform.localPosition = new Vector3(left, center.y);
            label.transform.localPosition = new Vector3(left + sprite.width, center.y);
            return sprite;
        }

        #endregion

        #region 文字

        /// <summary>
        /// size is the font height as a fraction of the design height.
        /// </summary>
        public static UILabel AddTTLabel(this GameObject go, Font font, float size, Vector2 pos = default(Vector2),
            UILabel.Overflow overflow = UILabel.Overflow.ResizeFreely, NGUIText.Alignment alignment = NGUIText.Alignment.Automatic,
            UIWidget.Pivot pivot = UIWidget.Pivot.Center)
        {
            UILabel label = go.AddComponent<UILabel>();
            label.trueTypeFont = font;
            label.fontSize = Mathf.RoundToInt(size * DesignHeight);
            label.overflowMethod = overflow;
            label.alignment = alignment;
            label.pivot = pivot;
            go.transform.SetPos(pos.x, pos.y);
            return label;
        }

        public static UILabel AddTTLabel(this GameObject go, Font font, float size, Vector2 pos, UIWidget.Pivot pivot)
        {
            return go.AddTTLabel(font, size, pos, UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, pivot);
        }

        /// <summary>
        /// The bitmap fonts f0..f10 are loaded by name like the others.
        /// </summary>
        public static UILabel AddBMLabel(this GameObject go, string bmFont, float size, Vector2 pos = default(Vector2),
            UILabel.Overflow overflow = UILabel.Overflow.ResizeFreely, NGUIText.Alignment alignment = NGUIText.Alignment.Automatic,
            UIWidget.Pivot pivot = UIWidget.Pivot.Center)
        {
            return go.AddTTLabel(Resources.Load<Font>(bmFont), size, pos, overflow, alignment, pivot);
        }

        public static UILabel AddBMLabel(this GameObject go, string bmFont, float size, Vector2 pos, UIWidget.Pivot pivot)
        {
            return go.AddBMLabel(bmFont, size, pos, UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, pivot);
        }

        public static UILabel SetWidth(this UILabel label, float width)
        {
            label.width = Mathf.RoundToInt(width * DesignWidth);
            return label;
        }

        #endregion

        #region 交互

        /// <summary>
        /// Each side of size that is 0 takes the widget's side, a side up to 1 is a fraction of
        /// the design size, and a larger one is in pixels. An existing collider is reused.
        /// </summary>
        public static T AddCollider<T>(this T c, Vector2 size = default(Vector2)) where T : UnityEngine.Component
        {
            BoxCollider2D collider = c.GetComponent<BoxCollider2D>();
            if (collider == null)
            {
                collider = c.gameObject.AddComponent<BoxCollider2D>();
            }
            UIWidget widget = c.GetComponent<UIWidget>();
            collider.size = new Vector2(ColliderSide(size.x, widget == null ? 0 : widget.width, DesignWidth),
                ColliderSide(size.y, widget == null ? 0 : widget.height, DesignHeight));
            return c;
        }

        private static float ColliderSide(float side, int widgetSide, int designSide)
        {
            if (side == 0)
            {
                return widgetSide;
            }
            return side <= 1 ? side * designSide : side;
        }

        /// <summary>
        /// Adds the collider (see AddCollider) and the trigger whose onClick runs the delegate.
        /// </summary>
        public static T AddTrigger<T>(this T c, EventDelegate onClick, Vector2 colliderSize = default(Vector2)) where T : MonoBehaviour
        {
            c.AddCollider(colliderSize);
            UIEventTrigger trigger = c.GetComponent<UIEventTrigger>();
            if (trigger == null)
            {
                trigger = c.gameObject.AddComponent<UIEventTrigger>();
            }
            trigger.onClick.Add(onClick);
            return c;
        }

        /// <summary>
        /// Makes the object a clipped, scrollable panel of the given size fraction. The UIPanel
        /// and the UIScrollView sit on the object itself.
        /// </summary>
        public static UIPanel AddScrollView(this GameObject go, Vector2 size, int depth = 1)
        {
            UIPanel panel = go.AddComponent<UIPanel>();
            panel.depth = depth;
            panel.clipping = UIDrawCall.Clipping.SoftClip;
            panel.baseClipRegion = new Vector4(0, 0, size.x * DesignWidth, size.y * DesignHeight);
            go.AddComponent<UIScrollView>();
            return panel;
        }

        #endregion

        #region 数值

        public static float GetX(this float fraction)
        {
            return fraction * DesignWidth;
        }

        public static float GetY(this float fraction)
        {
            return fraction * DesignHeight;
        }

        /// <summary>
        /// "rrggbb" in hex, for example "510800".
        /// </summary>
        public static Color ParseColor(this string hex, float alpha = 1f)
        {
            int rgb = Convert.ToInt32(hex, 16);
            return new Color(((rgb >> 16) & 0xff) / 255f, ((rgb >> 8) & 0xff) / 255f, (rgb & 0xff) / 255f, alpha);
        }

        /// <summary>
        /// Amounts from ten thousand on are shown in 万, for example 15000 as "1.5万".
        /// </summary>
        public static string ToGoldString(this int count)
        {
            return count >= 10000 ? (count / 10000f).ToString("0.#") + "万" : count.ToString();
        }

        /// <summary>
        /// Reinforce cost factor by slot: the two weapon slots cost a quarter more.
        /// </summary>
        public static float ToReinArg(this EQUIP_TYPE type)
        {
            return type == EQUIP_TYPE.MAIN_HAND || type == EQUIP_TYPE.OFF_HAND ? 1.25f : 1f;
        }

        #endregion

        #region 文本

        /// <summary>
        /// The attribute's name; inactive marks an attribute that is not in effect yet.
        /// </summary>
        public static string ToTxt(this AID aid, bool inactive = false)
        {
            string txt = new CA { Id = (int)aid }.GetTxt();
            return inactive ? txt + "(未激活)" : txt;
        }

        public static string ToTxt(this EA ea)
        {
            return string.Format("{0}+{1}", ((AID)ea.Id).ToTxt(), ea.Value);
        }

        public static string ToTxt(this GSlot slot)
        {
            return string.Format("{0}+{1}", ((AID)slot.Id).ToTxt(), slot.Value);
        }

        /// <summary>
        /// A value with no school (0 on equipment without a limit) reads "无".
        /// </summary>
        public static string ToTxt(this CAREER career)
        {
            switch (career)
            {
                case CAREER.MINGJ:
                    return "明教";
                case CAREER.TANGM:
                    return "唐门";
                case CAREER.WUD:
                    return "武当";
            }
            return "无";
        }

        public static string ToTxt(this EQUIP_TYPE type)
        {
            switch (type)
            {
                case EQUIP_TYPE.MAIN_HAND:
                    return "武器";
                case EQUIP_TYPE.OFF_HAND:
                    return "秘籍";
                case EQUIP_TYPE.HELMET:
                    return "头盔";
                case EQUIP_TYPE.CLOTH:
                    return "衣服";
                case EQUIP_TYPE.BRACER:
                    return "护腕";
                case EQUIP_TYPE.LEGGING:
                    return "裤子";
                case EQUIP_TYPE.SHOE:
                    return "鞋子";
                case EQUIP_TYPE.ACCESSORY:
                    return "护符";
                case EQUIP_TYPE.RING:
                    return "戒指";
                case EQUIP_TYPE.NECKLACE:
                    return "项链";
            }
            return string.Empty;
        }

        #endregion
    }
}
