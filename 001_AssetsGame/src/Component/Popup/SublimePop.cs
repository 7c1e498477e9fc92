/*
 * Provides a lazily created popup singleton attached under the first UIRoot. Initialize only
 * performs the base setup and hides the object, and Show takes a Cimelia without changing any
 * widget.
 */
using Assets.Game.Prototype;
using Assets.Game.Util;


namespace Assets.Game.Component.Popup {
    public class SublimePop : Pop {
        private static SublimePop _instance;
        /// <summary>
        /// The first access adds a sublimePop child to UIRoot.list[0], attaches this component and
        /// initializes it; later reads return the same instance.
        /// </summary>
        public static SublimePop Instance {
            get {
                if (_instance != null) {
                    return _instance;
                }
                _instance = Extension.AddGo(UIRoot.list[0].gameObject, "sublimePop", "POP").AddComponent<SublimePop>();
                _instance.Initialize();
                return _instance;
            }
        }
        TreasureCell _treasureCell;
        private UILabel _name;
        private UILabel _level;
        private UILabel _hurt;
        private UILabel _int;
        private UILabel _out;
        private UILabel _bone;
        private UILabel _stone;
        private int _id;
        public override void Initialize() {
            if (IsInitialize) {
                return;
            }
            base.Initialize();
            this.gameObject.SetActive(false);

        }

        public void Show(Cimelia cimelia) {
        }
    }
}
