/*
 * Detail popup for one mercenary, built once on first access to Instance. It reuses a single
 * MerIntro row with its fight button hidden and its message button shown, and Show opens the popup
 * and assigns the mercenary to that row.
 */
using Assets.Game.Prototype;
using Assets.Game.Util;
using UnityEngine;

namespace Assets.Game.Component.Popup
{
    public class MerDetailPop : Pop
    {
        private static MerDetailPop _instance;
        private MerIntro _merIntro;

        public static MerDetailPop Instance
        {
            get
            {
                if (_instance != null)
                    return _instance;
                _instance = UIRoot.list[0].gameObject.AddGo("merd", "POP").AddComponent<MerDetailPop>();
                _instance.Initialize();
                return _instance;
            }
        }

        public override void Initialize()
        {
            if (IsInitialize) return;
            base.Initialize();
            // Panel depth 21 draws this popup above panels with lower depth, such as MessagePop's
            // 11.
            gameObject.GetComponent<UIPanel>().depth = 21;
            gameObject.transform.SetPos(0f, 0.04f);

            gameObject.AddGo("b").AddUISprite("icon23", 4, Vector2.zero, new Vector4(48f, 48f, 48f, 48f), new Vector2(0.98f, 0.44f));
            var bg = gameObject.AddGo("b").AddUISprite("icon20", 2, Vector2.zero, new Vector4(30f, 30f, 30f, 30f), new Vector2(0.98f, 0.44f));
            bg.width -= 60;
            bg.height -= 56;
            var title = gameObject.AddGo("title").AddTTLabel(Res.LiTi, 0.03f, new Vector2(0f, 0.17f), pivot: UIWidget.Pivot.Center);
            title.text = "门客信息";
            title.gameObject.AddGo("b").AddUISprite("icon58", 4, Vector2.zero, new Vector4(225f, 0f, 225f, 0f), new Vector2(0.14f, 0.04f));

            _merIntro = gameObject.AddGo("Go").AddComponent<MerIntro>();
            _merIntro.Initialize();
            // In detail mode the row offers BtnGoMsg in place of BtnGoFight.
            _merIntro.BtnGoFight.gameObject.SetActive(false);
            _merIntro.BtnGoMsg.gameObject.SetActive(true);

            // The close icon gets a 100 by 100 trigger area, larger than the icon, so it is easier
            // to hit.
            gameObject.AddGo("close").AddUISprite("icon41", 4, new Vector2(0.36f, 0.17f)).AddTrigger(new EventDelegate(Close), new Vector2(100f, 100f)).AddBtnPunchScale();

            // Stays hidden until Show is called.
            gameObject.SetActive(false);
        }

        public void Show(Mercenary m)
        {
            Showup();
            // The single row is reused, so each call replaces the mercenary shown before.
            _merIntro.Mercenary = m;
        }
    }
}
