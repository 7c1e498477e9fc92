/*
 * Runs the game client's scene-level hub. Start builds the shared overlay widgets, loads the XML
 * tables into Res and binds one MsgCenter handler to each server message id, and Update calls
 * MsgCenter.HandleMsgs every frame. Requests are sent from the Wanna… and action methods, which
 * often change CurClient locally before the reply arrives. The matching handler hides the loading
 * spinner, deserializes the reply with SerializerHelper and, when the result is non-null, writes
 * the new values into CurClient and tells the affected page and popup singletons to resync.
 * CurClient is the state all of this shares, so it must be assigned through its setter before any
 * handler that reads it runs. CurLayer chooses which UI layer receives input, and ErrorInfo and
 * PlayFloatTxt are the two feedback channels the handlers use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Game.Component;
using Assets.Game.Component.Page;
using Assets.Game.Component.Popup;
using Assets.Game.Message;
using Assets.Game.Prototype;
using Assets.Game.Util;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using MsgPack;
using MsgPack.Serialization;
using SimpleJson;
using UNet.Core;
using UnityEngine;
using Object = UnityEngine.Object;
using System.Xml.Linq;

namespace Assets.Game
{
    /// <summary>
    /// Kept as a singleton through Instance, which is assigned only in Start, so code that reads
    /// GameRoot.Instance before this component's Start has run gets null.
    /// </summary>
    public class GameRoot : MonoBehaviour
    {
        /// <summary>
        /// XML document read by LoadConfig. It must contain the maps, skills, reincost, merlearns,
        /// vipinfos, equipPops, vipGifts, LoginGifts, Slots, Treasures and Seals sections, because
        /// each is read with Element(...) and a missing one throws before the later tables are
        /// loaded.
        /// </summary>
        public TextAsset ConfigAsset;
        /// <summary>
        /// XML word list whose maps/string elements are handed to DFAFilter at the end of
        /// LoadConfig; WannaChat runs outgoing chat through that filter.
        /// </summary>
        public TextAsset BadWordsAsset;

        /// <summary>
        /// Sentinel understood only by the CurLayer setter: it re-applies the last stored non-busy
        /// layer instead of naming a layer of its own.
        /// </summary>
        public const string RESET = "RESET";

        #region "单键设置"

        /// <summary>
        /// Layer names. CurLayer turns them into a mask bit with LayerMask.NameToLayer, and Start
        /// passes POP and BUSY to AddGo for the overlay roots, so they have to match layers defined
        /// in the project.
        /// </summary>
        public const string UI = "UI";
        public const string POP = "POP";
        public const string POPFront = "POPFRONT";
        public const string BUSY = "BUSY";
        /// <summary>
        /// Handlers reach members both through Instance and directly; once Start has assigned it,
        /// both refer to this same object.
        /// </summary>
        public static GameRoot Instance { get; private set; }

        #endregion

        /// <summary>
        /// Spinner parts built in Start. ShowLoading activates only the front sprite and loops its
        /// rotation, while HideLoading deactivates both sprites and sets the tween back to a single
        /// play.
        /// </summary>
        private UI2DSprite _loadingSprite;
        private UI2DSprite _loadingBackSprite;
        private TweenRotation _loadingTween;
        /// <summary>
        /// Seconds left before input returns from the BUSY layer to the stored layer; the CurLayer
        /// setter sets it to 0.2 and Update counts it down.
        /// </summary>
        private float _busyTimer = 0;
        /// <summary>
        /// Found with GetComponentInChildren in Start; its eventReceiverMask is the only thing
        /// CurLayer writes.
        /// </summary>
        public UICamera camera;

        public string ServerNo { get; set; }

        public string LoginName { get; set; }

        public string DevToken { get; set; }

        public string DevUserName { get; set; }

        /// <summary>
        /// Stored by ConnectServer so that ConnectSuccess can log the target and send LoginRQ with
        /// the same name once the connect result arrives.
        /// </summary>
        private string _serverAddr;
        private int _serverPort;
        private string _loginName;
        /// <summary>
        /// Background behind _errorLabel; ErrorInfo enables it and sizes it to the label plus 50
        /// units in each direction.
        /// </summary>
        private UI2DSprite _errorBG;

        public string SessionId { get; set; }

        public string Token { get; set; }

        public string Account { get; set; }

        /// <summary>
        /// The popup currently open. GotItems compares it with MultiSoldPop and ReforgePop to
        /// decide which texts to show, and the level-up guides in PlayerInfoUpdate close it before
        /// pointing at a button.
        /// </summary>
        public Pop CurPop { get; set; }


        /// <summary>
        /// Shared state for the logged-in player. Almost every handler reads or writes it, and the
        /// public setter below fans a new value out to the pages.
        /// </summary>
        private Client _curClient;

        /// <summary>
        /// Assigning a client is the login hand-off. The value is stored first, so every sync that
        /// follows reads it through CurClient. Then guides, pages and popups are resynced and
        /// several follow-up requests are sent. The value must not be null, because the setter
        /// reads its Self at once.
        /// </summary>
        public Client CurClient
        {
            get { return _curClient; }
            set
            {
                _curClient = value;
                // Guide progress is initialised from the new player's Guide1 before any page is
                // synced.
                GuidesPop.Instance.Intial(_curClient.Self.Guide1);
                MainPage.Instance.Sync();
                SkillChangePop.Instance.Sync();
                PvpPage.Instance.Sync();
                // Requests both opponent lists, types 0 and 1, for the PvP page.
                WannaNewOpponent();
                RechargePop.Instance.Intial();
                RechargeVipIntroPop.Instance.Intial();
                ActivityPage.Instance.SyncQJF();
                ActivityPage.Instance.ShowRedBagTime();
                ActivityPage.Instance.ShowPayRedBagTime();
                CharPage.Instance.InitChar(value.Self);
                CharPage.Instance.Sync();
                CharDetailPop.Instance.Sync();
                PackPage.Instance.InitPack();
                CombatPage.Instance.CombatStart();
                MapPage.Instance.Sync();
                CombatSettingsPop.Instance.Sync();
                CombatPage.Instance.QuickTTSync();
                MercenaryPage.Instance.ReorderMers();
                GangPage.Instance.GetGangVO();
                MarketPage.Instance.Sync();
                GangPage.Instance.OneInspire();
                SyncMoneyGold();
                SyncVIP();
                SyncLevel();
                MarketPage.Instance.SyncRefresh();
                ActivityPage.Instance.BigWheelSend1();
                ActivityPage.Instance.BigWheelSend2();
                AcitvitySongPop.Instance.SongssTime();
                // Islink becomes 1 only after all the page syncs above have run; the next-gift
                // request and the remaining refreshes follow it.
                MainPage.Instance.Islink = 1;
                new NextGiftRQ().Send(true);
                GangMemberPop.Instance.GetMembers();
                MercenaryPage.Instance.ShowHeros();
                SlotsPop.Instance.Sync();
                ActivityPage.Instance.ShowWheelsCounts();
            }
        }

        /// <summary>
        /// Name of the last non-busy layer that received input. BUSY is never stored here, which is
        /// what lets RESET return to the previous layer.
        /// </summary>
        private string _curLayer;

        /// <summary>
        /// Each assignment rewrites the camera mask to a single layer bit, and the value must not
        /// be null because Equals is called on it. RESET re-applies the stored layer. BUSY applies
        /// the busy layer but keeps the stored one and arms a 0.2 s timer, after which Update
        /// assigns RESET. Any other name is applied and also becomes the stored layer. Example:
        /// with UI stored, setting BUSY lets only the busy layer receive events, and about 0.2 s
        /// later UI receives them again.
        /// </summary>
        public string CurLayer
        {
            get { return _curLayer; }
            set
            {
                if (value.Equals(RESET))
                {
                    camera.eventReceiverMask = 1 << LayerMask.NameToLayer(_curLayer);
                    return;
                }
                camera.eventReceiverMask = 1 << LayerMask.NameToLayer(value);
                if (!value.Equals(BUSY))
                {
                    _curLayer = value;
                }
                else
                {
                    _busyTimer = 0.2f;
                }
            }
        }

        private bool _logining = false;


    
		/// <summary>
		/// Created in Start, looping Res.GoinMusic; it starts playing unless the Music preference
		/// is 1.
		/// </summary>
		public AudioSource BgMusic;
        private UILabel _errorLabel;

        /// <summary>
        /// Shows the message in red and fades the label out. The first message fades over 5 s. Each
        /// later one kills the running fade and fades over 4 s, so every new message starts again
        /// from full opacity. Example: a label measuring 200 by 40 gets a 250 by 90 background.
        /// </summary>
        public string ErrorInfo
        {
            get { return _errorLabel.text; }
            set
            {
                _errorLabel.text = value;
                _errorLabel.alpha = 1;
                _errorBG.alpha = 1;
                if (_errorTweener == null)
                {
                    _errorBG.enabled = true;
                    _errorBG.width = _errorLabel.width + 50;
                    _errorBG.height = _errorLabel.height + 50;
                    // The getter and setter lambdas let DOTween animate NGUI's alpha property
                    // directly, and SetRecyclable lets DOTween reuse the tween object once it has
                    // completed or been killed.
                    _errorTweener = DOTween.To(() => _errorLabel.alpha, x => _errorLabel.alpha = x, 0, 5).SetRecyclable();
                }
                else
                {
                    _errorBG.enabled = true;
                    _errorBG.width = _errorLabel.width + 50;
                    _errorBG.height = _errorLabel.height + 50;
                    _errorTweener.Kill();
                    _errorTweener = DOTween.To(() => _errorLabel.alpha, x => _errorLabel.alpha = x, 0, 4).SetRecyclable();
                }
            }
        }

        /// <summary>
        /// Null until the first error is shown; after that it holds the latest fade so the next
        /// message can kill it.
        /// </summary>
        private Tweener _errorTweener;


        /// <summary>
        /// Full-screen mask objects. Start disables MaskSprite and attaches an empty EventDelegate
        /// to it as a trigger.
        /// </summary>
        public GameObject MaskSpriteGo;

        public UI2DSprite MaskSprite;

        /// <summary>
        /// Copied from MessagePop.reminder when the player confirms the smelt prompt in
        /// WannaReforge. While it is true, later smelts that contain four-attribute equipment skip
        /// the prompt.
        /// </summary>
        private bool Reminder;


        /// <summary>
        /// Setup runs in a fixed order. MessagePack types are prepared and Instance is set first.
        /// DOTween is initialised before ErrorInfo or PlayFloatTxt can create tweens. LoadConfig
        /// fills the Res tables before any handler is registered or any page is initialised.
        /// _curLayer is seeded with UI before CurLayer = RESET, so the RESET branch has a layer to
        /// restore.
        /// </summary>
        protected void Start()
        {
            // Prepares MessagePack serializers for these value and enum types before any reply is
            // deserialized.
            MessagePackSerializer.PrepareType<int>();
            MessagePackSerializer.PrepareType<long>();
            MessagePackSerializer.PrepareType<bool>();
            MessagePackSerializer.PrepareType<DateTime>();
            MessagePackSerializer.PrepareType<AID>();
            MessagePackSerializer.PrepareType<EQUIP_TYPE>();
            MessagePackSerializer.PrepareType<SKILL_SEQ_TYPE>();
            Instance = this;
            var onlyId = SystemInfo.deviceUniqueIdentifier;
            camera = GetComponentInChildren<UICamera>();
            DOTween.Init();
            // Routes SerializerHelper's debug output to Unity's print.
            SerializerHelper.Debug = UnityEngine.MonoBehaviour.print;
            // Keeps the device screen from sleeping while the game runs.
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            LoadConfig();
            MaskSprite.enabled = false;
            MaskSprite.AddTrigger(new EventDelegate(() => { }), Vector2.one);


            // The error overlay lives under a BUSY-layer object, in its own panel at depth 20.
            var camGo = this.gameObject.AddGo("error", BUSY);

            camGo.AddComponent<UIPanel>().depth = 20;

            _errorLabel = camGo.AddGo("error").AddTTLabel(Res.Msyh, 0.03f, new Vector2(0f, -0.2f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
            // The background is made a child of the label so it follows the label's position. It
            // stays disabled until ErrorInfo enables it.
            _errorBG =
                _errorLabel.gameObject.AddGo("bg").AddUISprite("icon89", 20, Vector2.zero, new Vector4(6f, 6f, 6f, 6f), new Vector2(0.1f, 0.1f));
            _errorBG.sprite2D = Res.SpriteGet("white");
            _errorBG.color = new Color(0, 0, 0, 255);
            _errorBG.enabled = false;
            _errorLabel.color = Color.red;


            // Float-text labels sit under a POP-layer object, in a panel at depth 50. The loop
            // runs for i from 1 to 49 and creates 49 labels, which is the most lines PlayFloatTxt
            // can show at once.
            var ftxtGo = gameObject.AddGo("floatTxt", POP);
            ftxtGo.AddComponent<UIPanel>().depth = 50;
            for (var i = 1; i < 50; ++i)
            {
                var txt = ftxtGo.AddGo("l").AddTTLabel(Res.Msyh, 0.024f, Vector2.zero, UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
                txt.fontStyle = FontStyle.Bold;
                txt.effectStyle = UILabel.Effect.Outline8;
                _floatLabels.Add(txt);
            }

            // The back sprite is 1.5 times the spinner's size, truncated to int, so a 64 by 64
            // spinner gets a 96 by 96 back. Both objects start inactive.
            _loadingSprite = gameObject.AddGo("loading").AddUISprite("loading", 99, Vector2.zero);
            _loadingBackSprite = gameObject.AddGo("loading").AddUISprite("icon89", 8, Vector2.zero, new Vector4(6f, 0f, 6f, 0f), new Vector2(0.1f, 0.1f));
            _loadingBackSprite.width = (int) (_loadingSprite.width*1.5);
            _loadingBackSprite.height = (int)(_loadingSprite.height * 1.5);
            // The spinner turns from 0 to -360 degrees around z in 0.5 s. Its style starts as
            // Once, and ShowLoading switches it to Loop.
            _loadingTween = _loadingSprite.gameObject.AddComponent<TweenRotation>();
            _loadingTween.from = Vector3.zero;
            _loadingTween.to = new Vector3(0f, 0f, -360);
            _loadingTween.duration = 0.5f;
            _loadingTween.style = UITweener.Style.Once;
            _loadingSprite.gameObject.SetActive(false);
            _loadingBackSprite.gameObject.SetActive(false);
            // From here on each message id is bound to one handler, and each handler deserializes
            // one fixed reply type. An id and the RP type its handler reads must therefore stay
            // paired.
            MsgCenter.RegHandler(402, ConnectSuccess);
            MsgCenter.RegHandler(403, ConnectError);
            MsgCenter.RegHandler(404, SendError);
            MsgCenter.RegHandler(405, RevError);
            MsgCenter.RegHandler(102, OnError);
            MsgCenter.RegHandler(331, PlayerInfoUpdate);
            MsgCenter.RegHandler(311, EquipSold);
            MsgCenter.RegHandler(309, Reinfored);
            MsgCenter.RegHandler(313, Reforged);
            MsgCenter.RegHandler(319, Recasted);
            MsgCenter.RegHandler(315, Forged);
            MsgCenter.RegHandler(317, NewForge);
            MsgCenter.RegHandler(341, GotOpponent);
            MsgCenter.RegHandler(342, GotOpponents);
            //普通商店，刷新对手
            MsgCenter.RegHandler(343, GotOpponentsRefresh);
            MsgCenter.RegHandler(345, GotOpponentsAdd);
            MsgCenter.RegHandler(344, GotOpponentsBuy);
            MsgCenter.RegHandler(361, GotChatMsg);
            MsgCenter.RegHandler(381, GotMers);
            //VIP礼包
            MsgCenter.RegHandler(815, VipGifts);
            //限制提示
            MsgCenter.RegHandler(674, MonthPay);
            //选择侧边英雄
            MsgCenter.RegHandler(391, CompanyChanged);
            MsgCenter.RegHandler(334, MerInfoUpdate);
            //神秘商店，购买别人购买的东西
            MsgCenter.RegHandler(324, BuyItemed);
            MsgCenter.RegHandler(323, GotItems);
            MsgCenter.RegHandler(363, GemInserted);
            MsgCenter.RegHandler(365, Buy1Refreshed);
            MsgCenter.RegHandler(811, OnPopularityShopListRP);
            MsgCenter.RegHandler(813, OnPOPULARITY_SHOP_RP);
            MsgCenter.RegHandler(662, OnYaoYao);
            MsgCenter.RegHandler(622, OnGET_PAYITEM_RP);
            MsgCenter.RegHandler(672, OnTEST_PAY_RP);
            MsgCenter.RegHandler(502, NextGifted);
            MsgCenter.RegHandler(602, GetGifted);
            MsgCenter.RegHandler(632, GetMessaged);
            MsgCenter.RegHandler(642, GetRewardMessaged);
            MsgCenter.RegHandler(412, GetBossCountAdd);
            MsgCenter.RegHandler(652, GetNoticed);
            MsgCenter.RegHandler(732, AddPackaged);
            MsgCenter.RegHandler(682, SAVE_GUIDE_RP);
            MsgCenter.RegHandler(692, GetInviteGifted);
            MsgCenter.RegHandler(702, Payed);
            MsgCenter.RegHandler(742, OnSAVE_SETTING_RP);
            MsgCenter.RegHandler(827, GotBigWheelRP1);
            MsgCenter.RegHandler(828, GotBigWheelRP2);
            MsgCenter.RegHandler(829, GotBigWheelRP3);
            MsgCenter.RegHandler(712, GetSorted);
            MsgCenter.RegHandler(752, OnCHANGE_SIGN_RP);
            MsgCenter.RegHandler(762, ActivityQunXiong);
            MsgCenter.RegHandler(763, ActivityChongJi);
            MsgCenter.RegHandler(770, GotActivityChongJi);
            MsgCenter.RegHandler(764, OnNEXT_ACTIVITY_LILIAN_RP);
            MsgCenter.RegHandler(771, OnBUY_ACTIVITY_LILIAN_RP);
            MsgCenter.RegHandler(772, OnGOT_ACTIVITY_LILIAN_RP);
            MsgCenter.RegHandler(844, CheckActivitySss);
            MsgCenter.RegHandler(845, GotoActivitySss);
            MsgCenter.RegHandler(847, AcitvityMarketGiftRP);
            MsgCenter.RegHandler(848, AcitvityMarketGift2RP);
            MsgCenter.RegHandler(849, AcitvityPayGiftRP);
            MsgCenter.RegHandler(850, AcitvityPayGift2RP);
            MsgCenter.RegHandler(851, GotBigWheelRP4);
            MsgCenter.RegHandler(824, VitalityGift);
            MsgCenter.RegHandler(825, GetReminded);
            MsgCenter.RegHandler(782, OnGangCreateRP);
            MsgCenter.RegHandler(783, OnGangJoinRP);
            MsgCenter.RegHandler(784, OnGangExitRP);
            MsgCenter.RegHandler(785, OnGangEditPowerRP);
            MsgCenter.RegHandler(786, OnGangEditNoticeRP);
            MsgCenter.RegHandler(787, OnGangUpRightRP);
            MsgCenter.RegHandler(796, OnGangDownRightRP);
            MsgCenter.RegHandler(791, OnGangSignRP);
            MsgCenter.RegHandler(790, OnGangKickedRP);
            MsgCenter.RegHandler(788, OnGangChangeMasterRP);
            MsgCenter.RegHandler(789, OnGangListRP);
            MsgCenter.RegHandler(792, OnGangMemberListRP);
            MsgCenter.RegHandler(793, OnGangInfoRP);
            MsgCenter.RegHandler(794, OnGangShopListRP);
            MsgCenter.RegHandler(795, OnGangShopBuyRP);
            MsgCenter.RegHandler(819, OnGangBossPlusRP);
            MsgCenter.RegHandler(820, JoinBossRP);
            MsgCenter.RegHandler(823, BossRefreshRP);
            MsgCenter.RegHandler(812, OnGangBossRankRP);
            MsgCenter.RegHandler(836, MineRP);
            MsgCenter.RegHandler(837, Mine2RP);
            MsgCenter.RegHandler(839, Mine3RP);
            MsgCenter.RegHandler(840, Mine4RP);
            MsgCenter.RegHandler(841, Mine5RP);
            MsgCenter.RegHandler(842, Mine6RP);
            MsgCenter.RegHandler(843, Mine7RP);
            MsgCenter.RegHandler(835, MineFightRP);
            MsgCenter.RegHandler(834, OrderMiningRP);
            MsgCenter.RegHandler(832, TotalMiningRP);
		    MsgCenter.RegHandler(802, OnHorseMsgRP);
            MsgCenter.RegHandler(818, OnGetPlayerGiftRP);
            MsgCenter.RegHandler(822, ChangeMaped);
            // Pages and popups are initialised only after the Res tables are filled and all
            // handlers are registered.
            MainPage.Instance.LoadServers();
            BottomBar.Instance.Initialize();
            EquipChangePop.Instance.Initialize();
            EquipDetailPop.Instance.Initialize();
            EquipFiltRatePop.Instance.Initialize();
            MessagePop.Instance.Initialize();
            MoreAttrPop.Instance.Initialize();
            QuickCombatPop.Instance.Initialize();
            MultiSoldPop.Instance.Initialize();
            SkillChangePop.Instance.Initialize();
            ReinforcePop.Instance.Initialize();
            ReforgePop.Instance.Initialize();
            ForgePop.Instance.Initialize();
            MerDetailPop.Instance.Initialize();
            MerChangePop.Instance.Initialize();
            InheritPop.Instance.Initialize();
            LearnPop.Instance.Initialize();
            GemInsertPop.Instance.Initialize();
            ItemDetailPop.Instance.Initialize();
            GemCombinePop.Instance.Initialize();
            CombatSettingsPop.Instance.Initialize();
            CharDetailPop.Instance.Initialize();
            GangMemberPop.Instance.Initialize();
            GangLeaderborderPop.Instance.Initialize();
            // _curLayer must be seeded before RESET is assigned, because the RESET branch reads it
            // to build the mask.
            _curLayer = UI;
            CurLayer = RESET;
            BgMusic = gameObject.AddComponent<AudioSource>();
            BgMusic.loop = true;
            BgMusic.clip = Res.GoinMusic;
            // GetInt returns 0 when the Music key has never been saved, so music plays by default
            // and only a stored 1 keeps it silent.
            if (PlayerPrefs.GetInt("Music") != 1)
            {
                BgMusic.Play();
            }
        }


        /// <summary>
        /// Only records the target and starts the connect; the login itself is sent later by
        /// ConnectSuccess with the stored name.
        /// </summary>
        public void ConnectServer(string serverAddr, int serverPort, string loginName)
        {
            _serverAddr = serverAddr;
            _serverPort = serverPort;
            _loginName = loginName;
            MonoBehaviour.print("GameUpdate.GetInstance().Partner:" + GameUpdate.GetInstance().Partner);
            UNetClient.Connect(serverAddr, serverPort);
        }

        /// <summary>
        /// Logs the stored address and port, then sends LoginRQ with the name saved by
        /// ConnectServer.
        /// </summary>
        private void ConnectSuccess(byte[] data)
        {
            MonoBehaviour.print(string.Format("连接到服务器{0}:{1}成功,正在登录游戏:" + _loginName, _serverAddr, _serverPort));
            var rq = new LoginRQ() {Name = _loginName};
            rq.Send(true);
        }

        /// <summary>
        /// Clears the logining flag on MainPage after a failed connect.
        /// </summary>
        private void ConnectError(byte[] data)
        {
            MonoBehaviour.print("连接失败");
            MainPage.Instance._logining = false;
        }

        /// <summary>
        /// Parses ConfigAsset and fills the Res dictionaries in a fixed order, then loads the
        /// bad-word list. Dictionary.Add throws on a repeated key, so each table's key must be
        /// unique: map id, skill id, reinforce level, learn level, VIP level, equip id, VIP gift
        /// level, login gift index, slot level, treasure id and seal id. A missing attribute or a
        /// non-numeric value also throws and stops the load partway.
        /// </summary>
        private void LoadConfig()
        {
            // TextAsset.ToString returns the asset's text, which is parsed as one XML root holding
            // all the sections.
            var items = XElement.Parse(ConfigAsset.ToString());
            foreach (
                var map in
                    items.Element("maps").Elements("map")
                        .Select(
                            element => new MapInfo
                            {
                                Id = int.Parse(element.Attribute("id").Value),
                                Name = element.Attribute("name").Value,
                                Level = int.Parse(element.Attribute("level").Value)
                            }))
            {
                Res.MapInfos.Add(map.Id, map);
            }
            // Each skill's Limit comes from the first character of its id: id 3012 gives '3', so
            // Limit is (SkillLimit)3. PlayerInfoUpdate compares that number with the player's
            // Career, so the leading digit of a skill id decides which career the skill belongs
            // to.
            var skillItems = items.Element("skills").Elements("skill");
            foreach (
                var skill in
                    skillItems.Select(
                        element => new SkillInfo
                        {
                            Id = int.Parse(element.Attribute("id").Value.Trim()),
                            Name = element.Attribute("name").Value.Trim(),
                            Desc = element.Element("desc").Value.Trim(),
                            LevelRequire = int.Parse(element.Attribute("level").Value.Trim()),
                            MpCost = int.Parse(element.Attribute("mp").Value.Trim()),
                            Limit =
                                (SkillLimit) int.Parse(element.Attribute("id").Value[0].ToString().Trim())
                        }))
            {
                Res.SkillInfos.Add(skill.Id, skill);
            }
            // A basic-attack entry with id 100 is added after the configured skills, so the config
            // must not define skill 100 as well, or Add throws.
            Res.SkillInfos.Add(100, new SkillInfo
            {
                Id = 100,
                Name = "普通攻击"
            });
            var reinCostItems = items.Element("reincost").Elements("cost");
            foreach (
                var reinCost in
                    reinCostItems.Select(
                        element => new ReinCostInfo
                        {
                            Level = int.Parse(element.Attribute("level").Value),
                            Money = int.Parse(element.Attribute("money").Value),
                            Stone = int.Parse(element.Attribute("stone").Value),
                            Rate = int.Parse(element.Attribute("rate").Value),
                            Honor = int.Parse(element.Attribute("honor").Value)
                        }))
            {
                Res.ReinCostInfos.Add(reinCost.Level, reinCost);
            }
            // Learn costs are keyed by their llevel attribute.
            var merLearnItems = items.Element("merlearns").Elements("merlearn");
            foreach (
                var merlearns in
                    merLearnItems.Select(
                        element => new MerLearnCost
                        {
                            llevel = int.Parse(element.Attribute("llevel").Value),
                            puticost = int.Parse(element.Attribute("puticost").Value),
                            goldcost = int.Parse(element.Attribute("goldcost").Value)
                        }))
            {
                Res.MerLearnCosts.Add(merlearns.llevel, merlearns);
            }
			// VIP rows are keyed by their level attribute rather than their id, so two rows with
			// the same level clash even when their ids differ.
			var vipItems = items.Element("vipinfos").Elements("vipinfo");
			foreach (
				var vipItem in
				    vipItems.Select(
				        element => new VipInfo
				        {
				            id= int.Parse(element.Attribute("id").Value),
				            level = int.Parse(element.Attribute("level").Value),
				            payneed = int.Parse(element.Attribute("payneed").Value),
				            buyquickbattle = int.Parse(element.Attribute("buyquickbattle").Value),
				            buybossadd = int.Parse(element.Attribute("buybossadd").Value),
				            buyyaoyao = int.Parse(element.Attribute("buyyaoyao").Value),
				            buypackage = int.Parse(element.Attribute("buypackage").Value),
				            mertime1 = int.Parse(element.Attribute("mertime1").Value),
				            mertime2 = int.Parse(element.Attribute("mertime2").Value),
				            quickbattaddtion = int.Parse(element.Attribute("quickbattaddtion").Value),
				            bosssaodang = int.Parse(element.Attribute("bosssaodang").Value),
				            bangboss = int.Parse(element.Attribute("bangboss").Value)
				        }))
			{
			    Res.VipInfos.Add(vipItem.level, vipItem);
			}
            // Only the bool flag is stored, keyed by the id cast to AID.
            var equipPopItems = items.Element("equipPops").Elements("equipPop");
            foreach (var equipPopItem in
                equipPopItems.Select(
                    element => new EquipPops
                    {
                        id = (AID)int.Parse(element.Attribute("id").Value),
                        flag = bool.Parse(element.Attribute("flag").Value)
                    }))
            {
                Res.EquipPops.Add(equipPopItem.id, equipPopItem.flag);
            }
            // VIP gifts keep Gold as the raw attribute string and parse the other fields as ints.
            var vipGiftItems = items.Element("vipGifts").Elements("vipGift");
            foreach (var vipGiftItem in
                vipGiftItems.Select(
                    element => new VipGift
                    {
                        viplevel = int.Parse(element.Attribute("viplevel").Value),
                        Gold = element.Attribute("Gold").Value,
                        Gemlevel = int.Parse(element.Attribute("Gemlevel").Value),
                        Ptg = int.Parse(element.Attribute("Ptg").Value),
                        Stone = int.Parse(element.Attribute("Stone").Value)
                    }))
            {
                Res.VipGifts.Add(vipGiftItem.viplevel, vipGiftItem);
            }
            // Login gifts are keyed by their index attribute.
            var loginGiftItems = items.Element("LoginGifts").Elements("LoginGift");
            foreach (var loginGiftItem in
                loginGiftItems.Select(
                    element => new LoginGift
                    {
                        index = int.Parse(element.Attribute("index").Value),
                        time = int.Parse(element.Attribute("time").Value),
                        gold = int.Parse(element.Attribute("gold").Value),
                        money = int.Parse(element.Attribute("money").Value),
                        item = element.Attribute("item").Value,
                        itemcount = int.Parse(element.Attribute("itemcount").Value),
                        itemName = element.Attribute("itemName").Value
                    }))
            {
                Res.LoginGifts.Add(loginGiftItem.index, loginGiftItem);
            }
            var slotItems = items.Element("Slots").Elements("Slot");
            foreach (var slotItem in
                slotItems.Select(
                    element => new Slot
                    {
                        level = int.Parse(element.Attribute("level").Value),
                        maxslot = int.Parse(element.Attribute("maxslot").Value),
                        sumslot = int.Parse(element.Attribute("sumslot").Value),
                        attack = int.Parse(element.Attribute("attack").Value)
                    }))
            {
                Res.Slots.Add(slotItem.level, slotItem);
            }
            // Treasures and seals keep their seals and cimelias links as raw strings.
            var treasureItems = items.Element("Treasures").Elements("Treasure");
            foreach (var treasureItem in
                treasureItems.Select(
                    element => new Treasured
                    {
                        id = int.Parse(element.Attribute("id").Value),
                        name = element.Attribute("name").Value,
                        quality = int.Parse(element.Attribute("quality").Value),
                        descr = element.Attribute("descr").Value,
                        seals = element.Attribute("seals").Value,
                    }))
            {
                Res.Treasures.Add(treasureItem.id, treasureItem);
            }
            var sealItems = items.Element("Seals").Elements("seal");
            foreach (var sealItem in
                sealItems.Select(
                    element => new Seal
                    {
                        id = int.Parse(element.Attribute("id").Value),
                        name = element.Attribute("name").Value,
                        quality = int.Parse(element.Attribute("quality").Value),
                        cimelias = element.Attribute("cimelias").Value,
                        vAttr = element.Attribute("vAttr").Value
                    }))
            {
                Res.Seals.Add(sealItem.id, sealItem);
            }
            // The bad-word file is parsed as its own XML root, and its maps/string elements go to
            // the DFAFilter singleton.
            var items1 = XElement.Parse(BadWordsAsset.ToString());
            var itemsSpList = items1.Element("maps").Elements("string");
            DFAFilter.GetInstance().Load(itemsSpList);
        }

        /// <summary>
        /// Hides the spinner after a failed send, so the screen does not stay in the loading state,
        /// then logs.
        /// </summary>
        private void SendError(byte[] data)
        {
            Instance.HideLoading();
            MonoBehaviour.print("发送失败");
        }

        /// <summary>
        /// Only logs; unlike SendError it leaves the spinner as it is.
        /// </summary>
        private void RevError(byte[] data)
        {
            MonoBehaviour.print("接受失败");
        }

        /// <summary>
        /// Only advances progress. When map is above TopMap, both TopMap and Map become map: TopMap
        /// 5 and map 6 give 6 and 6, while map 3 changes nothing. MapPage is resynced either way.
        /// </summary>
        public void ToMap(int map)
        {
            if (CurClient.TopMap < map)
            {
                CurClient.TopMap = map;
                CurClient.Map = map;
            }
            MapPage.Instance.Sync();
        }


        /// <summary>
        /// Clears the new-equipment marker on every slot that has a cell, and returns at once when
        /// there is no client or there are no slots.
        /// </summary>
        public void ClearEquipNew()
        {
            if (CurClient == null || CurClient.AllESlots == null || CurClient.AllESlots.Count <= 0) return;
            foreach (ESlot eSlot in CurClient.AllESlots.Values)
            {
                if (eSlot != null && eSlot.Cell != null)
                {
                    eSlot.Cell.IsEquipNew = false;
                }
            }
        }


        /// <summary>
        /// 装备已获取
        /// </summary>
        /// <param name="es"></param>
        public void AddEquip(ESlot es)
        {
            // es.Id must already be a key of AllESlots. Only that slot's Equip is replaced, and
            // the id leaves FreeESlots. The reorder and both badge checks run on every call, so
            // GotItems pays them once per item it adds.
            MonoBehaviour.print("AddEquip:" + es.Id);
            CurClient.AllESlots[es.Id].Equip = es.Equip;
            CurClient.FreeESlots.Remove(es.Id);
            PackPage.Instance.ReorderEquips();
            // Badge pattern shared by the equipment handlers: after every equipment change, the
            // character badge follows IsEquipsBetterForChar and mercenary badge 1 follows
            // IsEquipsBetterForMercenary.
            if (PackPage.Instance.IsEquipsBetterForChar())
            {
                NewIconManager.Instance.StartCharNew();
            }
            else
            {
                NewIconManager.Instance.EndCharNew();
            }
            if (PackPage.Instance.IsEquipsBetterForMercenary())
            {
                NewIconManager.Instance.StartMercenaryNew(1);
            }
            else
            {
                NewIconManager.Instance.EndMercenaryNew(1);
            }
        }


        /// <summary>
        /// 是否使用批量卖出功能
        /// </summary>
        public bool SellEquipsFinish = true;

        /// <summary>
        /// 批量出售
        /// </summary>
        /// <param name="id"></param>
        public void SellEqups(List<int> id)
        {
            // Only one batch sale may be outstanding; while SellEquipsFinish is false, further
            // calls return without sending.
            if (!SellEquipsFinish)
            {
                return;
            }
            var sellEquipRq = new SellEquipRQ();
            sellEquipRq.WillSell = id;
            sellEquipRq.Send(true);
            // The slots are emptied locally right after the request goes out. An Equip with Eid -1
            // marks an empty slot, and the ids return to FreeESlots without waiting for EquipSold.
            id.ForEach(i =>
            {
                CurClient.AllESlots[i].Equip = new Equip() { Eid = -1 };
                CurClient.FreeESlots.Add(i);
            });
            // Set back to true by EquipSold once a non-null reply arrives.
            SellEquipsFinish = false;
        }

        /// <summary>
        /// rp.Gold goes through GoldChanged, which adds it to the current gold, so it is the amount
        /// earned rather than a new total. ReStone is passed to PackPage together with it.
        /// </summary>
        private void EquipSold(byte[] data)
        {
            Instance.HideLoading();
            var sellEquipRp = SerializerHelper.Deserialize<SellEquipRP>(data);
            if (sellEquipRp != null)
            {
                GoldChanged(sellEquipRp.Gold);
                PackPage.Instance.ReorderItems();
                PackPage.Instance.OnMultiSold(sellEquipRp.Gold, sellEquipRp.ReStone);
                SellEquipsFinish = true;
                if (PackPage.Instance.IsEquipsBetterForChar())
                {
                    NewIconManager.Instance.StartCharNew();
                }
                else
                {
                    NewIconManager.Instance.EndCharNew();
                }
                if (PackPage.Instance.IsEquipsBetterForMercenary())
                {
                    NewIconManager.Instance.StartMercenaryNew(1);
                }
                else
                {
                    NewIconManager.Instance.EndMercenaryNew(1);
                }
            }
        }

        /// <summary>
        /// Swaps the equipment of two slots locally, then sends ChangeEquipRQ. When es2 holds an
        /// item (Eid above 0), the item must match es1's type and be at most 10 levels above the
        /// wearer: a level-20 wearer can take level 30 but not 31. The wearer is the mercenary
        /// keyed by es1.HId when HId starts with 'm', and otherwise the player.
        /// </summary>
        public void ChangeEquip(int id1, int id2)
        {
            bool flag = false;
            ESlot es1 = CurClient.AllESlots[id1];
            ESlot es2 = CurClient.AllESlots[id2];
            if (es2.Equip.Eid > 0)
            {
                if (es1.Equip.Type != es2.Equip.Type)
                {
                    Instance.ErrorInfo = "穿戴部位错误";
                    return;
                }
                if (es1.HId[0].Equals('m'))
                {
                    if (es2.Equip.Level > Instance.CurClient.Mercenaries[es1.HId].Level + 10)
                    {
                        Instance.ErrorInfo = "无法装备超过当前等级10级的装备";
                        return;
                    }
                }
                else
                {
                    if (es2.Equip.Level > Instance.CurClient.Self.Level + 10)
                    {
                        Instance.ErrorInfo = "无法装备超过当前等级10级的装备";
                        return;
                    }
                }
            }
            // An Eid below 1000 is treated as the marker for an empty worn slot; the es2 branch
            // below writes such markers from the equip type. The marker gets Eid -1 so that after
            // the swap es2 is an empty pack slot, and id2 rejoins FreeESlots.
            Equip equip = es1.Equip;
            if (equip.Eid < 1000)
            {
                flag = true;
                equip.Eid = -1;
                CurClient.FreeESlots.Add(id2);
            }
            // An empty es2 (Eid below 0) is first turned into a typed marker: Eid is set to es1's
            // type value, Limit and Type are copied, Score becomes -1 and id2 leaves FreeESlots.
            // After the swap es1 shows an empty slot of the right type. Example: taking a weapon
            // off into an empty pack slot leaves the worn slot holding this marker and the pack
            // slot holding the weapon.
            if (es2.Equip.Eid < 0)
            {
                es2.Equip.Eid = (int)es1.Equip.Type;
                es2.Equip.Limit = es1.Equip.Limit;
                es2.Equip.Type = es1.Equip.Type;
                es2.Equip.Score = -1;
                CurClient.FreeESlots.Remove(id2);
            }
            // The swap exchanges the Equip objects themselves, so es1 receives es2's item or
            // marker and es2 receives what es1 held.
            es1.Equip = es2.Equip;
            es2.Equip = equip;
            // Only mercenary slots, whose HId starts with 'm', notify MercenaryPage.
            if (es1.HId[0].Equals('m'))
            {
                MercenaryPage.Instance.EquipChanged(es1.Id);
            }
            PackPage.Instance.ReorderEquips();
            EquipChangePop.Instance.Close();
            if (PackPage.Instance.IsEquipsBetterForChar())
            {
                NewIconManager.Instance.StartCharNew();
            }
            else
            {
                NewIconManager.Instance.EndCharNew();
            }
            if (PackPage.Instance.IsEquipsBetterForMercenary())
            {
                NewIconManager.Instance.StartMercenaryNew(1);
            }
            else
            {
                NewIconManager.Instance.EndMercenaryNew(1);
            }
            // The server is told only after the local swap, the reorder, the popup close and the
            // badge updates.
            new ChangeEquipRQ
            {
                Id1 = id1,
                Id2 = id2
            }.Send(true);
        }

        public void ChangeTreasure(int id1, int id2)
        {
        }

        /// <summary>
        /// Sends only while RLevel is below the ALv of the last SAttrs entry. RLevel 9 against a
        /// last ALv of 10 sends; RLevel 10 shows the max-level error. SAttrs must not be empty,
        /// because Last() throws on an empty sequence.
        /// </summary>
        public void WannaReinforce(int id)
        {
            Equip equip = CurClient.AllESlots[id].Equip;
            if (equip.RLevel < equip.SAttrs.Last().ALv)
            {
                new ReinforceRQ
                {
                    Id = id
                }.Send(true);
            }
            else
            {
                ErrorInfo = "已强化到最高等级";
            }
        }

        /// <summary>
        /// Succ above 0 means success. rp.Money is then subtracted from gold through GoldChanged,
        /// item 17 is removed from Items once its count has reached 0, and the slot takes the
        /// reinforced copy of its equipment. Item 17 must be in Items at this point, or the indexer
        /// throws.
        /// </summary>
        private void Reinfored(byte[] data)
        {
            Instance.HideLoading();

            var rp = SerializerHelper.Deserialize<ReinforceRP>(data);
            if (rp != null)
            {
                if (rp.Succ > 0)
                {
                    GoldChanged(-rp.Money);
                    if (CurClient.Items[17].Count == 0)
                    {
                        CurClient.Items.Remove(17);
                    }
                    var es = rp.Reinforced;
                    CurClient.AllESlots[es.Id].Equip = es.Equip;
                    ReinforcePop.Instance.Sync();
                }
                else
                {
                    ErrorInfo = "强化失败";
                }
            }
        }

        /// <summary>
        /// Sends the slot id and recast type; the result comes back in Recasted.
        /// </summary>
        public void WannaRecast(int id, int type)
        {
            new RecastRQ
            {
                Id = id,
                Type = type
            }.Send(true);
        }

        /// <summary>
        /// Unlike Reinfored, Gold here is a new total and is assigned, not added. The slot named in
        /// the reply must already exist in AllESlots.
        /// </summary>
        private void Recasted(byte[] data)
        {
            Instance.HideLoading();

            var rp = SerializerHelper.Deserialize<RecastRP>(data);

            if (rp != null)
            {
                var es = CurClient.AllESlots[rp.NewESlot.Id];
                es.Equip = rp.NewESlot.Equip;
                Instance.CurClient.Gold = rp.Gold;
                Instance.SyncMoneyGold();
                RecastPop.Instance.Sync();
            }
        }

        /// <summary>
        /// False between a ReforgeRQ sent from the confirmed or reminded path and the Reforged
        /// reply; WannaReforge returns early while it is false.
        /// </summary>
        private bool reforgefinish = true;
        /// <summary>
        /// If any chosen slot holds equipment with exactly four VA entries, the player is asked to
        /// confirm unless Reminder is already set. The confirm callback then sends, empties the
        /// slots and stores MessagePop.reminder. Without such equipment, or with Reminder set, it
        /// sends at once. On every path that sends, the chosen slots are emptied locally (Eid -1,
        /// back into FreeESlots) right after the request. An empty ids list sends nothing.
        /// </summary>
        public void WannaReforge(List<int> ids)
        {
            if (!reforgefinish)
            {
                return;
            }
            bool TT = false;
            ids.ForEach((i) => {
                if (CurClient.AllESlots[i].Equip.VA.Count==4)
                {
                    TT = true;
                }
            });
            if (TT)
            {
                if (!Reminder)
                {
                    MessagePop.Instance.Show("熔炼", "熔炉中有橙装，是否继续熔炼", new EventDelegate(() =>
                    {
                        if (ids.Count > 0)
                        {
                            new ReforgeRQ
                            {
                                Ids = ids
                            }.Send(true);
                        }
                        ids.ForEach(i =>
                        {
                            CurClient.AllESlots[i].Equip = new Equip() { Eid = -1 };
                            CurClient.FreeESlots.Add(i);
                        });
                        Reminder = MessagePop.Instance.reminder;
                        reforgefinish = false;
                    }), null, true);
                    // The prompt is shown with its select button hidden.
                    MessagePop.Instance.SelectBtn.gameObject.SetActive(false);
                }
                else
                {
                    if (ids.Count > 0)
                    {
                        new ReforgeRQ
                        {
                            Ids = ids
                        }.Send(true);
                    }
                    ids.ForEach(i =>
                    {
                        CurClient.AllESlots[i].Equip = new Equip() { Eid = -1 };
                        CurClient.FreeESlots.Add(i);
                    });
                    reforgefinish = false;
                }
            }
            else
            {
                if (ids.Count > 0)
                {
                    new ReforgeRQ
                    {
                        Ids = ids
                    }.Send(true);
                }
                ids.ForEach(i =>
                {
                    CurClient.AllESlots[i].Equip = new Equip() { Eid = -1 };
                    CurClient.FreeESlots.Add(i);
                });
            }
        }

        /// <summary>
        /// REV keeps the old ReforgeValue so the gain can be shown: 1000 before and 1200 in the
        /// reply shows 200.
        /// </summary>
        private void Reforged(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<ReforgeRP>(data);
            if (rp != null)
            {
                int REV = Instance.CurClient.Self.ReforgeValue;
                Instance.CurClient.Self.ReforgeValue = rp.ReforgeValue;

                var fs = new List<string>();
                // Each reforged slot gets its new equipment and leaves FreeESlots. The float line
                // wraps the level and name in the quality colour code taken from Res.MColors.
                rp.Reforged.ForEach(es =>
                {
                    CurClient.AllESlots[es.Id].Equip = es.Equip;
                    CurClient.FreeESlots.Remove(es.Id);
                    var str = string.Format("{0}获得了[-]{1}{2}{3}*1[-]",
                        Res.MColors[MColor.ActiveGreen],
                        Res.MColors[es.Equip.GetQColor()],
                        es.Equip.Level,
                        es.Equip.Name);
                    print(str);
                    fs.Add(str);
                });
                // Baoshi counts are new totals, so the gain shown is the total minus what
                // CurClient.Items still holds: holding 3 of item 5 and receiving a count of 7
                // shows 4. Item 17 counts from 0 when it is not held. For any other id a line is
                // added only when the key is held and the difference is positive.
                rp.Baoshi.ForEach((e) => {
                    if (e.Id == 17)
                    {
                        fs.Add(string.Format("获得{0}个强化玄晶", e.Count - (CurClient.Items.ContainsKey(17) ? CurClient.Items[17].Count : 0)));
                    }
                    else
                    {
                        foreach (KeyValuePair<int, Item> pair in CurClient.Items)
                        {
                            if (e.Id == pair.Key && e.Count - CurClient.Items[e.Id].Count > 0 && CurClient.Items[e.Id] != null)
                            {
                                fs.Add(string.Format("获得{0}个{1}级宝石", e.Count - CurClient.Items[e.Id].Count, e.Id));
                            }
                        }
                    }      
                });
                // Gold gets a line only when positive, while the smelt-value line is always added,
                // even for a gain of 0.
                if (rp.Gold>0)
                {
                    fs.Add(string.Format("获得{0}银两", rp.Gold));
                }
                fs.Add(string.Format("获得{0}点熔炼值", rp.ReforgeValue - REV));
                PlayFloatTxt(fs);
                PackPage.Instance.ReorderEquips();
                PackPage.Instance.ReorderItems();
                // The smelt popup reselects and resyncs before reforgefinish lets WannaReforge run
                // again.
                ReforgePop.Instance.AutoChose();
                ReforgePop.Instance.Syn();
                reforgefinish = true;
                if (PackPage.Instance.IsEquipsBetterForChar())
                {
                    NewIconManager.Instance.StartCharNew();
                }
                else
                {
                    NewIconManager.Instance.EndCharNew();
                }
                if (PackPage.Instance.IsEquipsBetterForMercenary())
                {
                    NewIconManager.Instance.StartMercenaryNew(1);
                }
                else
                {
                    NewIconManager.Instance.EndMercenaryNew(1);
                }
            }
        }

        /// <summary>
        /// Refuses when FreeESlots is empty, since Forged removes the forged item's slot from that
        /// set.
        /// </summary>
        public void WannaForge()
        {
            print("wanna forge");
            if (CurClient.FreeESlots.Count == 0)
            {
                ErrorInfo = "背包已满";
            }
            else
            {
                new ForgeRQ().Send(true);
            }
        }


        /// <summary>
        /// ReforgeCost is subtracted from the stored ReforgeValue rather than replacing it. The new
        /// Forge offer and the forged slot come from the reply.
        /// </summary>
        private void Forged(byte[] data)
        {
            Instance.HideLoading();

            var rp = SerializerHelper.Deserialize<ForgeRP>(data);
            if (rp != null)
            {
                MonoBehaviour.print("hahaha");

                var es = rp.Forged;
                Instance.CurClient.Self.ReforgeValue -= rp.ReforgeCost;
                CurClient.Forge = rp.NewForge;
                CurClient.AllESlots[es.Id].Equip = es.Equip;
                CurClient.FreeESlots.Remove(es.Id);
                PackPage.Instance.ReorderEquips();

                ForgePop.Instance.Sync();
                PlayFloatTxt(new List<string>() {
                    string.Format("{0}获得了[-]{1}{2}{3}*1[-]",
                    Res.MColors[MColor.ActiveGreen],
                    Res.MColors[es.Equip.GetQColor()],
                    es.Equip.Level,
                    es.Equip.Name)
                });
            }
        }

        /// <summary>
        /// Asks for a new forge offer; NewForge applies the reply.
        /// </summary>
        public void WannaRefreshForge()
        {
            print("wanna refresh forge");
            new RefreshForgeRQ().Send(true);
        }

        /// <summary>
        /// Money is a new total here, and ReforgeRefresh takes the reply's refresh count. The forge
        /// popup is synced before it is shown.
        /// </summary>
        private void NewForge(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<RefreshForgeRP>(data);
            if (rp != null)
            {
                CurClient.Forge = rp.NewForge;
                Instance.CurClient.Money = rp.Money;
                Instance.SyncMoneyGold();
                Instance.CurClient.Self.ReforgeRefresh = rp.Refresh;
                ForgePop.Instance.Sync();
                ForgePop.Instance.Show();
            }
        }

        /// <summary>
        /// Passes the bought id and the BuyAll flag to MarketPage.
        /// </summary>
        public void BuyItemed(byte[] data)
        {
            Instance.HideLoading();

            var rp = SerializerHelper.Deserialize<BuyItemRP>(data);
            if (rp != null)
            {
                MarketPage.Instance.OnHeiShiBuy(rp.Id, rp.BuyAll);
            }
        }

        /// <summary>
        /// Merges a reward reply into CurClient and builds one float-text list for it. Equipment
        /// goes through AddEquip. Items are merged by rp.Type: with Type 0 an item's Count is the
        /// new total, with any other type it is an increment, and items not yet held are stored as
        /// received. Money, Gold, Honor, Popularity and GangValue are always added as increments,
        /// even when their text is left out.
        /// </summary>
        public void GotItems(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<GetItemRP>(data);
            if (rp != null)
            {
                var fs = new List<string>();
                if (rp.Equips != null && rp.Equips.Count > 0)
                {
                    var equipTxts = rp.Equips.Select(i => string.Format("获得了{0}*{1}", i.Equip.Name, 1)).ToList();
                    fs.AddRange(equipTxts);
                    rp.Equips.ForEach(AddEquip);
                    PackPage.Instance.ReorderEquips();
                }

                var gotPtg = false;
                if (rp.Items != null && rp.Items.Count > 0)
                {
                    var fs1 = new List<string>();
                    foreach (Item item in rp.Items)
                    {
                        // gotPtg records whether the item with this name arrived; together with
                        // IsMercenaryLearnExist it later decides mercenary badge 2.
                        if (item.Name == "菩提果")
                        {
                            gotPtg = true;
                        }
                        // No text for this item while MapPage is the current page. During a boss
                        // fight only the first such item is skipped, because _isBoss is cleared as
                        // that item is skipped.
                        if (BottomBar.Instance.CurPage == MapPage.Instance && item.Name == "强化玄晶")
                        {
                            continue;
                        }
                        if (CombatPage.Instance._isBoss && item.Name == "强化玄晶")
                        {
                            CombatPage.Instance._isBoss = false;
                            continue;
                        }
                        // Texts are also hidden while the mercenary page, the batch-sale popup or
                        // the smelt popup is showing, and zero counts never get a line.
                        var hidden = BottomBar.Instance.CurPage == MercenaryPage.Instance || CurPop == MultiSoldPop.Instance || CurPop == ReforgePop.Instance;
                        if (!hidden && item.Count > 0)
                        {
                            // Count shown: with Type 0 and the item already held, the gain is the
                            // new total minus the held count, so held 10 and total 13 shows 3;
                            // otherwise the reply count itself is shown. This has to run before
                            // the merge below, which overwrites the held count.
                            var count = CurClient.Items.ContainsKey(item.Id) && rp.Type == 0 ? item.Count - CurClient.Items[item.Id].Count : item.Count;
                            fs1.Add(string.Format("获得了{0}*{1}", item.Name, count));
                        }
                    }
                    fs.AddRange(fs1);
                    // Type 0 replaces the held count and any other type adds to it: held 10 with a
                    // reply count of 3 gives 3 for Type 0 and 13 otherwise.
                    rp.Items.ForEach(it =>
                    {
                        if (CurClient.Items.ContainsKey(it.Id))
                        {
                            if (rp.Type == 0)
                            {
                                CurClient.Items[it.Id].Count = it.Count;
                            }
                            else
                            {
                                CurClient.Items[it.Id].Count += it.Count;
                            }
                        }
                        else
                        {
                            CurClient.Items[it.Id] = it;
                        }
                    });
                    PackPage.Instance.ReorderItems();
                    // GemCombinePop resyncs only while its object is active.
                    if (GemCombinePop.Instance.gameObject.activeSelf)
                    {
                        GemCombinePop.Instance.Sync();
                    }
                    NewIconManager.Instance.StartPackNew();
                    if (gotPtg && MercenaryPage.Instance.IsMercenaryLearnExist())
                    {
                        NewIconManager.Instance.StartMercenaryNew(2);
                    }
                    else
                    {
                        NewIconManager.Instance.EndMercenaryNew(2);
                    }
                }
                var rp1 = new ReforgeRP();
                // The smelt-value and gold texts are left out while ReforgePop is open, since
                // Reforged builds its own lines for those.
                if (rp.ReforgeValue > 0 && CurPop != ReforgePop.Instance)
                {
                    fs.Add(string.Format("获得了熔炼值*{0}", rp.ReforgeValue));
                }
                if (rp.Honor > 0)
                {
                    fs.Add(string.Format("获得了荣誉值*{0}", rp.Honor));
                }
                if (rp.Popularity > 0)
                {
                    fs.Add(string.Format("获得了声望*{0}", rp.Popularity));
                }
                if (rp.GangValue > 0)
                {
                    fs.Add(string.Format("获得了贡献*{0}", rp.GangValue));
                }
                if (rp.Gold > 0 && CurPop != ReforgePop.Instance)
                {
                    fs.Add(string.Format("获得了银两*{0}", rp.Gold));
                }
                if (rp.Money > 0)
                {
                    fs.Add(string.Format("获得了元宝*{0}", rp.Money));
                }
                // show false clears every text, but the amounts below are still applied.
                if (!rp.show)
                {
                    fs.Clear();
                }
                // PlayFloatTxt clears CombatPage.GotItemsPlay, so the copy is added after that
                // call and the combat page keeps the lines just shown.
                if (fs.Count > 0) 
                {
                    PlayFloatTxt(fs);
                    CombatPage.Instance.GotItemsPlay.Clear();
                    CombatPage.Instance.GotItemsPlay.AddRange(fs);
                }
                // All amounts here are increments, and TotalGangValue grows together with
                // GangValue.
                Instance.CurClient.Money += rp.Money;
                Instance.CurClient.Gold += rp.Gold;
                Instance.CurClient.Self.Hornor += rp.Honor;
                Instance.CurClient.Self.Popularity += rp.Popularity;
                Instance.CurClient.GangValue += rp.GangValue;
                Instance.CurClient.TotalGangValue += rp.GangValue;
                Instance.SyncMoneyGold();
                Instance.SyncGangValue();
                MarketPage.Instance.SyncPopularity();
                MercenaryPage.Instance.ShowHeros();
                ItemDetailPop.Instance._OpenMine = false;
            }
        }

        /// <summary>
        /// Requests both opponent lists, types 0 and 1.
        /// </summary>
        public void WannaNewOpponent()
        {
            new GetOpponentRQ { Type = 0 }.Send(true);
            new GetOpponentRQ { Type = 1 }.Send(true);
        }

        /// <summary>
        /// A Chat value of 1 turns chat off: a local notice goes to the combat chat and nothing is
        /// sent. Otherwise non-empty content passes through DFAFilter before ChatRQ is sent, and
        /// null or empty content is ignored.
        /// </summary>
        public void WannaChat(string content)
        {
            if (CurClient.Chat == 1) {
                CombatPage.Instance.AddChat("聊天关闭");
            }else{
                if (!string.IsNullOrEmpty(content))
                {
                    content = DFAFilter.Filter(content);
                    var rq = new ChatRQ() {Content = content};
                    rq.Send(true);
                }
            }
           
        }

        /// <summary>
        /// Opponents and the player's own rank are applied only at level 10 or above; at lower
        /// levels the reply is dropped.
        /// </summary>
        private void GotOpponent(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<GetOpponentRP>(data);
            if (rp != null)
            {
                if (CurClient.Self.Level >= 10)
                {
                    PvpPage.Instance.SyncOpponents(rp.Opponents, rp.MyInfo.Rank);
                    PvpPage.Instance.selfSync(rp.MyInfo);
                }
            }
        }

        /// <summary>
        /// Passes the sorted opponent list to PvpPage.
        /// </summary>
        private void GotOpponents(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<GetOpponentSortRP>(data);
            if (rp != null)
            {
                PvpPage.Instance.SyncOpponentsT(rp.Opponents);
            }
        }

        /// <summary>
        /// The reply object itself is kept on PvpPage as PVPCountPass, and Money is a new total.
        /// </summary>
        private void GotOpponentsAdd(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<GetOpponentAddRP>(data);
            if (rp != null)
            {
                PvpPage.Instance.PVPCountPass = rp;
                PvpPage.Instance.SyncCountAdd();
                Instance.CurClient.Money = rp.Money;
                Instance.SyncMoneyGold();
            }
        }

        /// <summary>
        /// Honor is a new total and is also written straight into PvpPage's honor label. Both
        /// PvpPage and MarketPage mark the bought id.
        /// </summary>
        private void GotOpponentsBuy(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<GetOpponentBuyRP>(data);
            if (rp != null)
            {
                Instance.CurClient.Self.Hornor = rp.Hornor;
                PvpPage.Instance.BuyOppSync(rp.Id);
                PvpPage.Instance._hornorCountLabel.text = rp.Hornor.ToString();
                MarketPage.Instance.SyncHonourBuy(rp.Id);
                MarketPage.Instance.SyncHonour();
            }
        }

        /// <summary>
        /// PvpRefresh is incremented locally once per reply. Honor and the buy list come from the
        /// reply and update both pages.
        /// </summary>
        private void GotOpponentsRefresh(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<GetOpponentBuyRefreshRP>(data);
            if (rp != null)
            {
                Instance.CurClient.Self.PvpRefresh++;
                Instance.CurClient.Self.Hornor = rp.Hornor;
                Instance.CurClient.PvpBuy = rp.Buys;
                PvpPage.Instance.SyncOppsBuy(rp.Buys);
                PvpPage.Instance.SyncHornor(rp.Hornor);
                MarketPage.Instance.SyncHonour();
                MarketPage.Instance.SyncHonourBuyList(rp.Buys);
            }
        }

        /// <summary>
        /// Hands the VIP levels in the reply to RechargeVipIntroPop.
        /// </summary>
        private void VipGifts(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<VipGiftListRP>(data);
            if (rp != null)
            {
                RechargeVipIntroPop.Instance.GiftSync(rp.VipLevels);
                print("福利礼包");
            }
            
        }

        private void GotChatMsg(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<ChatRP>(data);
            if (rp != null)
            {
                CombatPage.Instance.AddChat(rp.Content);
            }
        }

        /// <summary>
        /// Replaces the slot's equipment, closes the gem chooser and reopens GemInsertPop on that
        /// slot. Inserting is cleared only once a non-null reply arrives.
        /// </summary>
        public void GemInserted(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<GemInsertRP>(data);
            if (rp != null)
            {
                CurClient.AllESlots[rp.NewESlot.Id].Equip = rp.NewESlot.Equip;
                ChoseGemPop.Instance.Close();
                GemInsertPop.Instance.Show(rp.NewESlot.Id);
                PackPage.Instance.ReorderItems();
                GemInsertPop.Instance.Inserting = false;
            }
        }

        /// <summary>
        /// Gift count and last gift time are new values from the reply.
        /// </summary>
        public void OnGetPlayerGiftRP(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<GetPlayerGiftRP>(data);
            if (rp != null)
            {
                CurClient.Self.GiftCount = rp.GiftCount;
                CurClient.Self.LastGiftTime = rp.GiftTime;
                MainPage.Instance.SyncLoginGift2();
            }
        }

        /// <summary>
        /// Compares the new player with CurClient.Self before replacing it. Attribute differences
        /// become float text, newly reachable skills and a one-level rise raise badges, then Self
        /// is replaced and the pages resync, and level thresholds may start the Skill, Pvp or
        /// Mercenary guide. The comparisons must stay ahead of the assignment to CurClient.Self,
        /// because they read the old level and attributes.
        /// </summary>
        private void PlayerInfoUpdate(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<PlayerInfoUpdateRP>(data);
            if (rp != null)
            {
                var nowP = CurClient.Self;
                var fs = new List<string>();
                var dt1 = nowP.Attrs;
                // Every attribute in the new player must also exist in the current one, or
                // dt1[a.Key] throws. An attribute going from 100 to 120 adds a green +20 line;
                // going from 120 to 110 adds a red line whose -10 carries its own sign.
                foreach (var a in rp.NewPlayer.Attrs)
                {
                    var aod = a.Value.GetValue() - dt1[a.Key].GetValue();
                    if (aod > 0)
                    {
                        fs.Add(string.Format("{0}{1}+{2}",Res.MColors[MColor.ActiveGreen],a.Key.ToTxt(), aod));
                    }
                    else if (aod < 0){
                        fs.Add(string.Format("{0}{1}{2}",Res.MColors[MColor.InvaildRed],a.Key.ToTxt(), aod));
                    }
                }
                // With no attribute change, GotItemsPlay is cleared instead of playing anything.
                if (fs.Count > 0)
                {
                    PlayFloatTxt(fs);
                }else{
                    CombatPage.Instance.GotItemsPlay.Clear();
                }

                // Looks for any skill for the new career whose LevelRequire lies above the old
                // level and at or below the new one. Old 9, new 10 and a requirement of 10 match,
                // so the skill badge starts. Only whether a match exists is used.
                var su = Res.SkillInfos.Where(s =>
                {
                    bool flag = false;
                    if ((int)s.Value.Limit == rp.NewPlayer.Career && CurClient.Self.Level < s.Value.LevelRequire && rp.NewPlayer.Level >= s.Value.LevelRequire)
                    {
                        flag = true;
                    }
                    return flag;
                }).Select((s) =>
                {
                    return s.Value;
                }).ToList().FirstOrDefault();
                if (su != null) {
                    NewIconManager.Instance.StartSkillNew();
                }
                // The activity level badge restarts only when the level rose by exactly one.
                if (CurClient.Self.Level == (rp.NewPlayer.Level - 1))
                {
                    NewIconManager.Instance.ReStartActivityNewLevel(rp.NewPlayer.Level);
                }
                CurClient.Self = rp.NewPlayer;
                CombatPage.Instance.NextExp = rp.NewPlayer.NextExp;
                CharPage.Instance.Sync();
                PvpPage.Instance.Sync();
                MainPage.Instance.Sync();
                CharDetailPop.Instance.Sync();
                SkillPage.Instance.Sync();
                SlotsPop.Instance.Sync();
                SyncMoneyGold();
                SyncVIP();
                SyncLevel();
                // Each guide needs its level, more than 10 s since MainPage.LoginTimeSpan, the
                // guide not yet completed and no guide running. The main page is brought up and
                // any open popup closed before DetectGuide points at the button.
                if (rp.NewPlayer.Level >= 5 && UnityEngine.Time.timeSinceLevelLoad - MainPage.Instance.LoginTimeSpan > 10f && !GuidesPop.GuideCompleteList.Contains("Skill") &&
                    GuidesPop.CurGuide != "Skill" && GuidesPop.CurGuide == string.Empty)
                {
                    if (BottomBar.Instance.CurPage.GetType() != typeof(MainPage))
                    {
                        BottomBar.Instance.SwitchPage(MainPage.Instance);
                        if (CurPop != null)
                            CurPop.Close();
                    }
                    else
                    {
                        MainPage.Instance.Show(true);
                        if (CurPop != null)
                            CurPop.Close();
                    }
                    GuidesPop.Instance.DetectGuide("Skill", 1, MainPage.Instance.SkillBtn.gameObject);
                }
                // The Pvp guide also requests the type 0 opponent list before pointing at the
                // fight button.
                if (rp.NewPlayer.Level >= 10 && UnityEngine.Time.timeSinceLevelLoad - MainPage.Instance.LoginTimeSpan > 10f && !GuidesPop.GuideCompleteList.Contains("Pvp") &&
                    GuidesPop.CurGuide != "Pvp" && GuidesPop.CurGuide == string.Empty)
                {
                    if (BottomBar.Instance.CurPage.GetType() != typeof(MainPage))
                    {
                        BottomBar.Instance.SwitchPage(MainPage.Instance);
                        if (CurPop != null)
                            CurPop.Close();
                    }
                    else
                    {
                        MainPage.Instance.Show(true);
                        if (CurPop != null)
                            CurPop.Close();
                    }
                    new GetOpponentRQ { Type = 0 }.Send(true);
                    GuidesPop.Instance.DetectGuide("Pvp", 1, MainPage.Instance.FightBtn.gameObject);
                }
                // The Mercenary guide points at the bottom-bar button only when the current page
                // is not MercenaryPage.
                if (rp.NewPlayer.Level >= 15 && UnityEngine.Time.timeSinceLevelLoad - MainPage.Instance.LoginTimeSpan > 10f && !GuidesPop.GuideCompleteList.Contains("Mercenary") &&
                    GuidesPop.CurGuide != "Mercenary" && GuidesPop.CurGuide == string.Empty)
                {
                    if (BottomBar.Instance.CurPage.GetType() != typeof(MainPage))
                    {
                        BottomBar.Instance.SwitchPage(MainPage.Instance);
                        if (CurPop != null)
                            CurPop.Close();
                    }
                    else
                    {
                        MainPage.Instance.Show(true);
                        if (CurPop != null)
                            CurPop.Close();
                    }
                    if (BottomBar.Instance.CurPage.GetType() != typeof(MercenaryPage))
                    {
                        GuidesPop.Instance.DetectGuide("Mercenary", 1, BottomBar.Instance.MercenaryBtn.gameObject);
                    }
                }
                // Combat and mercenary badge 4 are refreshed on every player update, whether or
                // not a guide started.
                NewIconManager.Instance.StartEndCombatNew();
                if (MercenaryPage.Instance.IsMercenaryWithExist())
                {
                    NewIconManager.Instance.StartMercenaryNew(4);
                }
                else
                {
                    NewIconManager.Instance.EndMercenaryNew(4);
                }
            }
        }

        #region 修改签名

        /// <summary>
        /// Succ above 0 confirms the saved signature; any other value shows the failure message.
        /// </summary>
        private void OnCHANGE_SIGN_RP(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<ChangeSignRP>(data);
            if (rp != null)
            {
                if (rp.Succ > 0)
                {
                    CharDetailPop.Instance.OnSucess();
                }
                else
                {
                    ErrorInfo = "签名保存失败！";
                }
            }
        }
        #endregion

        /// <summary>
        /// 所有金币的变化
        /// </summary>
        /// <param name="v"></param>
        public void GoldChanged(int v)
        {
            // v is a delta and may be negative, as Reinfored passes -Money. Both money displays
            // are refreshed afterwards.
            CurClient.Gold += v;
            SyncMoneyGold();
        }

        /// <summary>
        /// AorB 1 updates companion slot A and any other value updates slot B. An empty id clears
        /// the slot's id but leaves the icon's mercenary as it was; a non-empty id must be a key of
        /// Mercenaries. Three badges and the main page are refreshed afterwards.
        /// </summary>
        private void CompanyChanged(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<SetCompanyRP>(data);
            if (rp != null)
            {
                if (rp.AorB == 1)
                {
                    CurClient.MerA = rp.Id;
                    if (!string.IsNullOrEmpty(rp.Id))
                    {
                        MercenaryPage.Instance.IconA.Mercenary = CurClient.Mercenaries[rp.Id];
                    }
                }
                else
                {
                    CurClient.MerB = rp.Id;
                    if (!string.IsNullOrEmpty(rp.Id))
                    {
                        MercenaryPage.Instance.IconB.Mercenary = CurClient.Mercenaries[rp.Id];
                    }
                }
                MercenaryPage.Instance.SelectAb(rp.AorB);
                if (PackPage.Instance.IsEquipsBetterForChar())
                {
                    NewIconManager.Instance.StartCharNew();
                }
                else
                {
                    NewIconManager.Instance.EndCharNew();
                }
                if (PackPage.Instance.IsEquipsBetterForMercenary())
                {
                    NewIconManager.Instance.StartMercenaryNew(1);
                }
                else
                {
                    NewIconManager.Instance.EndMercenaryNew(1);
                }
                if (MercenaryPage.Instance.IsMercenaryWithExist())
                {
                    NewIconManager.Instance.StartMercenaryNew(4);
                }
                else
                {
                    NewIconManager.Instance.EndMercenaryNew(4);
                }
                MainPage.Instance.Sync();
            }
        }

        /// <summary>
        /// Gold is a new total. The new mercenary is diffed against the stored one, as in
        /// PlayerInfoUpdate, before it replaces it. The texts play even when the list is empty,
        /// which only blanks the labels.
        /// </summary>
        private void MerInfoUpdate(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<MerInfoUpdateRP>(data);
            if (rp != null)
            {
                CurClient.Gold = rp.Gold;
                var nowM = CurClient.Mercenaries[rp.NewMer.Id];
                var dt1 = nowM.Attrs;
                var fs = new List<string>();
                foreach (var a in rp.NewMer.Attrs)
                {
                    var aod = a.Value.GetValue() - dt1[a.Key].GetValue();
                    if (aod > 0)
                    {
                        fs.Add(string.Format("{0}{1}+{2}", Res.MColors[MColor.ActiveGreen], a.Key.ToTxt(), aod));
                    }
                    else if (aod < 0)
                    {
                        fs.Add(string.Format("{0}{1}{2}", Res.MColors[MColor.InvaildRed], a.Key.ToTxt(), aod));
                    }
                }
                PlayFloatTxt(fs);
                CurClient.Mercenaries[rp.NewMer.Id] = rp.NewMer;
                MercenaryPage.Instance.Sync();
                MercenaryPage.Instance.ReorderMers();
                // While LearnPop is open, item 18 loses _puticountneed minus 1, for example 2 when
                // the need is 3. Item 18 must be held, or the indexer throws.
                if (LearnPop.Instance.gameObject.activeSelf)
                {
                    CurClient.Items[18].Count -= LearnPop.Instance._puticountneed - 1;
                    PackPage.Instance.ReorderItems();
                    LearnPop.Instance.Sync();
                }
                if (MercenaryPage.Instance.IsMercenaryLearnExist())
                {
                    NewIconManager.Instance.StartMercenaryNew(2);
                }
                else
                {
                    NewIconManager.Instance.EndMercenaryNew(2);
                }
                if (InheritPop.Instance.gameObject.activeSelf)
                {
                    InheritPop.Instance.SyncCur();
                }
            }
        }

        /// <summary>
        /// Stores each recruited mercenary and registers its equipment slots in AllESlots, so slot
        /// ids in later replies and in ChangeEquip find mercenary gear too. Money is a new total,
        /// and the free and remaining recruit counters come from the reply.
        /// </summary>
        private void GotMers(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<RecruitRP>(data);
            if (rp != null)
            {
                rp.Mers.ForEach(m =>
                {
                    CurClient.Mercenaries[m.Id] = m;
                    CurClient.Mercenaries[m.Id].ESlots.Values.ToList().ForEach(p =>
                    {
                        CurClient.AllESlots[p.Id] = p;
                    });
                });
                // A positive Ptg is handed to MercenaryPage.ToItemPtg.
                if (rp.Ptg > 0)  // 是否获得菩提果            
                {
                    MonoBehaviour.print(rp.Ptg + "菩提果");
                    MercenaryPage.Instance.ToItemPtg(rp.Ptg);
                }
                MercenaryPage.Instance.GotMers(rp.Mers);
                MercenaryPage.Instance.Free10 = rp.Free10;
                MercenaryPage.Instance.F10000 = rp.F10000;
                MercenaryPage.Instance.R10Left = rp.R10Left;
                MercenaryPage.Instance.R100Left = rp.R100Left;
                MercenaryPage.Instance.R10000Left = rp.R10000Left;
                Instance.CurClient.Money = rp.Money;
                Instance.SyncMoneyGold();
                MercenaryPage.Instance.SwitchToMers();
                MercenaryPage.Instance.ShowHeros();
                if (MercenaryPage.Instance.IsMercenaryWithExist())
                {
                    NewIconManager.Instance.StartMercenaryNew(4);
                }
                else
                {
                    NewIconManager.Instance.EndMercenaryNew(4);
                }
            }
        }

        /// <summary>
        /// Also checks CurClient, so a reply that arrives while no client is set is ignored. Money
        /// is a new total, and Buy1Refresh is counted up locally.
        /// </summary>
        public void Buy1Refreshed(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<RefreshBuy1RP>(data);
            if (rp != null && CurClient != null)
            {
                CurClient.BuyEquip1 = rp.NewBuyEquip1;
                CurClient.BuyItem1 = rp.NewBuyItem1;
                CurClient.MarketItems = rp.NewBuy1;
                MarketPage.Instance.SyncHeiShi();
                CurClient.Money = rp.Money;
                SyncMoneyGold();
                CurClient.Self.Buy1Refresh++;
                MarketPage.Instance.SyncRefresh();
            }
        }

        /// <summary>
        /// Passes the whole reply to MarketPage.
        /// </summary>
        public void OnPopularityShopListRP(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<PopularityShopListRP>(data);
            if (rp != null)
            {
                MarketPage.Instance.SyncPopularityBuyList(rp);
            }
        }

        /// <summary>
        /// Popularity and ReforgeValue are new totals from the reply.
        /// </summary>
        public void OnPOPULARITY_SHOP_RP(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<PopularityShopRP>(data);
            if (rp != null)
            {
                Instance.CurClient.Self.Popularity = rp.Popularity;
                Instance.CurClient.Self.ReforgeValue = rp.ReforgeValue;
                MarketPage.Instance.SyncPopularity();
            }
        }


        /// <summary>
        /// A free draw is used up first; otherwise the paid count rises. The float text is computed
        /// locally as level times 5000, so level 20 shows 100000; it is not read from the reply.
        /// Money and Gold are new totals.
        /// </summary>
        public void OnYaoYao(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<YaoYaoRP>(data);
            if (rp != null)
            {
                if (CurClient.Self.YaoYaoFree > 0) {
                    CurClient.Self.YaoYaoFree--;
                }else{
                    CurClient.Self.YaoYaoCount++;
                }
                CurClient.Money = rp.Money;
                CurClient.Gold = rp.Gold;
                SyncMoneyGold();
                SyncVIP();
                var str = new List<string>();
                str.Add(string.Format("获得银两 {0}",Instance.CurClient.Self.Level*5000));
                Instance.PlayFloatTxt(str);
            }
        }
        /// <summary>
        /// MapPage is synced even when the reply is null, because that call sits outside the null
        /// check.
        /// </summary>
        public void OnGET_PAYITEM_RP(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<GetPayItemRP>(data);
            if (rp != null)
            {
                RechargePop.Instance.GetPayItemRP = rp;
                CurClient.Self.VipLevel = rp.VipLevel;
                SyncVIP();
            }
            MapPage.Instance.Sync();
        }

        /// <summary>
        /// Applies a payment result. Money and VipLevel are new totals, and the mercenary cooldown
        /// is recomputed for the new VIP level before VipLevel is stored. Pay items and messages
        /// are requested again, and PayId 1 also requests the next gift.
        /// </summary>
        public void OnTEST_PAY_RP(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<TestPayRP>(data);
            if (rp != null)
            {
                CurClient.Money = rp.Money;
                SyncMoneyGold();
                MercenaryPage.Instance.ChangeCDTime(rp.VipLevel);
                CurClient.Self.VipLevel = rp.VipLevel;
                SyncVIP();
                MapPage.Instance.Sync();
                var rq = new GetPayItemRQ();
                rq.Send(true);

                if (rp.PayId == 1)
                {
                    new NextGiftRQ().Send(true);
                }

                new GetMessageRQ().Send(true);
            }
        }

        /// <summary>
        /// Same flow as OnTEST_PAY_RP, without the mercenary cooldown and the map refresh.
        /// </summary>
        public void Payed(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<TestPayRP>(data);
            if (rp != null)
            {
                CurClient.Money = rp.Money;
                SyncMoneyGold();
                CurClient.Self.VipLevel = rp.VipLevel;
                SyncVIP();

                var rq = new GetPayItemRQ();
                rq.Send(true);

                if (rp.PayId == 1)
                {
                    new NextGiftRQ().Send(true);
                }

                new GetMessageRQ().Send(true);
            }
        }

        public void SAVE_GUIDE_RP(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<ErrorRp>(data);
            if (rp != null)
            {
            }
        }

        /// <summary>
        /// Succ above 0 shows a success line and tells CombatSettingsPop; any other value shows the
        /// failure message.
        /// </summary>
        public void OnSAVE_SETTING_RP(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<SaveSettingRP>(data);
            if (rp != null)
            {
                if (rp.Succ > 0)
                {
                    var fs = new List<string>();
                    fs.Add("设置保存成功!");
                    PlayFloatTxt(fs);
                    CombatSettingsPop.Instance.OnSucess();
                }
                else
                {
                    ErrorInfo = "设置保存失败！";
                }
            }
        }

        /// <summary>
        /// Passes the next trial activity to ActivityPage.
        /// </summary>
        public void OnNEXT_ACTIVITY_LILIAN_RP(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<NextActivityLiLianRP>(data);
            if (rp != null)
            {
                ActivityPage.Instance.SyncLiLian(rp.Act);
            }
        }

        /// <summary>
        /// Money is a new total; ActivityPage is told about the purchase before the success line
        /// shows.
        /// </summary>
        public void OnBUY_ACTIVITY_LILIAN_RP(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<BuyActivityLiLianRP>(data);
            if (rp != null)
            {
                CurClient.Money = rp.Money;
                SyncMoneyGold();
                ActivityPage.Instance.OnLiLianBuy();
                var fs = new List<string>();
                fs.Add("购买成功!");
                PlayFloatTxt(fs);
            }
        }

        /// <summary>
        /// Money is a new total. CurActivityGiftBagIntroBuy may be unset, and OnGet runs only when
        /// it is set.
        /// </summary>
        public void OnGOT_ACTIVITY_LILIAN_RP(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<GotActivityLiLianRP>(data);
            if (rp != null)
            {
                CurClient.Money = rp.Money;
                SyncMoneyGold();
                if (ActivityGiftBagIntro.CurActivityGiftBagIntroBuy != null){
                    ActivityGiftBagIntro.CurActivityGiftBagIntroBuy.OnGet();
                }
                var fs = new List<string>();
                fs.Add("领取成功!");
                PlayFloatTxt(fs);
            }
        }

        /// <summary>
        /// GangId comes from the new gang, and Money is the new total after paying.
        /// </summary>
        public void OnGangCreateRP(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<GangCreateRP>(data);
            if (rp != null)
            {
                CurClient.GangId = rp.Gang.Id;
                CurClient.Money = rp.Money;
                SyncMoneyGold();
                GangPop.Instance.OnCreateGang(rp.Gang);
            }
        }

        /// <summary>
        /// Records the joined gang's id and hands the gang to GangPrePage.
        /// </summary>
        public void OnGangJoinRP(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<GangJoinRP>(data);
            if (rp != null)
            {
                CurClient.GangId = rp.Gang.Id;
                GangPrePage.Instance.OnJoinGang(rp.Gang);
            }
        }

        /// <summary>
        /// Leaving resets GangId to 0 and drops the cached GangVo.
        /// </summary>
        public void OnGangExitRP(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<GangExitRP>(data);
            if (rp != null)
            {
                CurClient.GangId = 0;
                GangPage.Instance.GangVo = null;
                GangMemberPop.Instance.OnGangQuit();
            }
        }

        /// <summary>
        /// The edit, appoint, remove, kick and transfer replies below only forward to the gang
        /// popup after a non-null reply.
        /// </summary>
        public void OnGangEditPowerRP(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<GangEditPowerRP>(data);
            if (rp != null)
            {
                GangPop.Instance.OnSetManagecondition();
            }
        }

        public void OnGangEditNoticeRP(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<GangEditNoticeRP>(data);
            if (rp != null)
            {
                GangPop.Instance.OnSetManageNotice();
            }
        }

        /// <summary>
        /// The previous GangValue is read before it is overwritten, so OnSignIn can compare it with
        /// the reply's new total.
        /// </summary>
        public void OnGangSignRP(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<GangSignRP>(data);
            if (rp != null)
            {
                var signValue = Instance.CurClient.GangValue;
                Instance.CurClient.GangValue = rp.GangValue;
                Instance.CurClient.TotalGangValue = rp.TotalGangValue;
                GangPage.Instance.OnSignIn(rp,signValue);
            
            }
        }

        public void OnGangUpRightRP(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<GangUpRightRP>(data);
            if (rp != null)
            {
                GangPop.Instance.OnAppointDeputy(rp);
            }
        }

        public void OnGangDownRightRP(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<GangDownRightRP>(data);
            if (rp != null)
            {
                GangPop.Instance.OnRemoveDeputy(rp);
            }
        }

        public void OnGangKickedRP(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<GangKickedRP>(data);
            if (rp != null)
            {
                GangPop.Instance.OnKickOut(rp);
            }
        }

        public void OnGangChangeMasterRP(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<GangChangeMasterRP>(data);
            if (rp != null)
            {
                GangPop.Instance.OnAppointLeader(rp);
            }
        }


        /// <summary>
        /// Type 0 fills GangPrePage's default list and type 1 the leaderboard; other types are
        /// ignored.
        /// </summary>
        public void OnGangListRP(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<GangListRP>(data);
            if (rp != null)
            {
                if (rp.Type == 0)
                {
                    GangPrePage.Instance.SyncDefaultList(rp.Gangs);
                }
                else if(rp.Type ==1){
                    GangLeaderborderPop.Instance.SyncTopList(rp.Gangs);
                }

            }
        }

        /// <summary>
        /// The member reply goes both to the member popup and to GangPage.IsBattleT.
        /// </summary>
        public void OnGangMemberListRP(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<GangMemberListRP>(data);
            if (rp != null)
            {
                GangMemberPop.Instance.OnGetMembers(rp);
                GangPage.Instance.IsBattleT(rp);
                
            }
        }

        /// <summary>
        /// Type 0 is the player's own gang, which also sets the boss return time; type 1 is a
        /// search result. Other types are ignored.
        /// </summary>
        public void OnGangInfoRP(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<GangInfoRP>(data);
            if (rp != null)
            {
                if (rp.Type == 0)
                {
                    GangPage.Instance.OnGetGangVO(rp.Gang);
                    GangPage.Instance.BossBackTime(rp.Gang);
                }
                else if (rp.Type == 1)
                {
                    GangPrePage.Instance.OnSearch(rp.Gang);
                }
            }
        }

        /// <summary>
        /// Passes the shop items to GangPage.
        /// </summary>
        public void OnGangShopListRP(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<GangShopListRP>(data);
            if (rp != null)
            {
                GangPage.Instance.OnGetStore(rp.Items);
            }
        }

        /// <summary>
        /// GangValue is a new total after the exchange, and the store view is rebuilt afterwards.
        /// </summary>
        public void OnGangShopBuyRP(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<GangShopBuyRP>(data);
            if (rp != null)
            {
                Instance.CurClient.GangValue = rp.GangValue;
                GangPage.Instance.OnGangValue();
                var str = new List<string>();
                str.Add("兑换成功");
                Instance.PlayFloatTxt(str);
                GangPage.Instance.Store();
            }
        }

        /// <summary>
        /// Dispatches on rp.Type through separate if blocks, so each type runs only its own block
        /// and unknown types do nothing.
        /// </summary>
        public void OnGangBossRankRP(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<GangBossRankRP>(data);
            if (rp != null)
            {
                // Type 1 sets 30 s until the next attack and 1 hour until the boss returns.
                if (rp.Type == 1)
                {
                    GangPage.Instance.BattleStart(rp);
                    var span = new TimeSpan(0, 0, 30);
                    GangPage.Instance.Nextattack = span;
                    var back = new TimeSpan(1, 0, 0);
                    GangPage.Instance.BossBack = back;
                    GangRankPop.Instance.OnGetRanks(rp.Gbrs);
                    GangPage.Instance.BossFreeCount();
                }
                if (rp.Type == 2)
                {
                    // Type 2 with no ranks hides the rank set. With ranks it shows them and
                    // recomputes the attack countdown.
                    if (rp.Gbrs.Count == 0)
                    {
                        GangPage.Instance._bossRanksSet.gameObject.SetActive(false);
                        GangPage.Instance.OnInspired(rp.SelfPlusCount);
                    }
                    else
                    {
                        GangPage.Instance._bossRanksSet.gameObject.SetActive(true);
                        GangPage.Instance.OnInspired(rp.SelfPlusCount);
                        GangRankPop.Instance.OnGetRanks(rp.Gbrs);
                        // The next attack is 30 s minus the time since BossLastTime, measured on
                        // the server clock. 15 s elapsed leaves 15 s, and more than 30 s gives a
                        // negative span. Without both times the full 30 s is used.
                        if (rp.ServerTime != null &&rp.BossLastTime!=null)
                        {
                            var last = new TimeSpan(0, 0, 30);
                            var proT = Convert.ToDateTime(rp.ServerTime) - Convert.ToDateTime(rp.BossLastTime);
                            var next = last - proT;
                            GangPage.Instance.Nextattack = next;
                        }
                        else
                        {
                            var last = new TimeSpan(0, 0, 30);
                            GangPage.Instance.Nextattack = last;
                        }
                       
                        GangPage.Instance.HpShowSync(rp.Gbrs);
                        // ChangeBs runs once for each rank entry whose Cid is the current client's
                        // id.
                        for (int i = 0; i < rp.Gbrs.Count; i++)
                        {
                            if (rp.Gbrs[i].Cid == CurClient.Id)
                            {
                                GangPage.Instance.ChangeBs();
                            }
                        }
                    }
                }
                    
                if (rp.Type ==0)
                {
                    GangPage.Instance.BattleStart(rp);
                    var span = new TimeSpan(0, 0, 30);
                    GangPage.Instance.Nextattack = span;
                }
                if (rp.Type == 3)
                {
                    GangRankPop.Instance.OnGetRanks(rp.Gbrs);
                }
                if (rp.Type == 4)
                {
                    GangPage.Instance.BattleStart(rp);
                    GangRankPop.Instance.OnGetRanks(rp.Gbrs);
                }
                if (rp.Type==5)
                {
                    GangPage.Instance.BattleStart(rp);
                }
            };
        }


        /// <summary>
        /// Passes the new inspire count to GangPage.
        /// </summary>
        public void OnGangBossPlusRP(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<GangPlusRP>(data);
            if (rp != null)
            {
                GangPage.Instance.OnInspired(rp.PlusCount);
            }
        }

        /// <summary>
        /// On a non-null reply, sends a GangRQ for the current gang with Action 20 and Type 4.
        /// </summary>
        public void JoinBossRP(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<JoinBossRP>(data);
            if (rp != null)
            {
                var rq = new GangRQ();
                rq.Id = Instance.CurClient.GangId;
                rq.Action = 20;
                rq.Type = 4;
                rq.Send(true);
            }
        }

        /// <summary>
        /// Only a reply with Change set refetches the gang and shows the boss level with IsAdd.
        /// </summary>
        public void BossRefreshRP(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<GangRefreshRP>(data);
            if (rp != null)
            {
                if (rp.Change)
                {
                    GangPage.Instance.GetGangVO();
                    GangPage.Instance.showBossLevel(rp.IsAdd);
                }
            }
        }
        #region 挖矿接口
        /// <summary>
        /// 选择界面/挖矿界面初始化信息
        /// </summary>
        /// <param name="data"></param>
        public void MineRP(byte[] data)
        {
            // Shared spinner-hide and null-check pattern; MiningPage becomes current only if it is
            // not already.
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<MineRP>(data);
            if (rp != null)
            {
                if (BottomBar.Instance.CurPage != MiningPage.Instance)
                {
                    BottomBar.Instance.SwitchPage(MiningPage.Instance);
                }
                MiningPage.Instance.Sync(rp);
            }
        }

        /// <summary>
        /// 初始化挖矿界面
        /// </summary>
        /// <param name="data"></param>
        public void Mine2RP(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<Mine2RP>(data);
            if (rp != null)
            {
                // The dig popup is synced before it is shown.
                DigMiningPop.Instance.Sync(rp);
                DigMiningPop.Instance.Showup();
            }
        }

        /// <summary>
        /// 初始化掠夺界面
        /// </summary>
        /// <param name="data"></param>
        public void Mine3RP(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<Mine3RP>(data);
            if (rp != null)
            {
                RobMiningPop.Instance.Sync(rp);
            }
        }

        /// <summary>
        /// 购买玄晶矿
        /// </summary>
        /// <param name="data"></param>
        public void Mine4RP(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<Mine4RP>(data);
            if (rp != null)
            {
                MiningPage.Instance.BuyMineSync(rp);
            }
        }

        /// <summary>
        /// 清除冷却时间
        /// </summary>
        /// <param name="data"></param>
        public void Mine5RP(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<Mine5RP>(data);
            if (rp != null)
            {
                // Sets the rob popup's PK timer to zero before refreshing its UI.
                RobMiningPop.Instance._PKtime = new TimeSpan(0, 0, 0, 0);
                RobMiningPop.Instance.SyncUI();
            }
        }

        /// <summary>
        /// 执行普通挖矿
        /// </summary>
        /// <param name="data"></param>
        public void Mine6RP(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<Mine6RP>(data);
            if (rp != null)
            {
                // Normal digging proceeds only when Mok is set.
                if (rp.Mok)
                {
                    DigMiningPop.Instance.PTdigMine();
                }
            }
        }

        /// <summary>
        /// 执行快速挖矿
        /// </summary>
        /// <param name="data"></param>
        public void Mine7RP(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<Mine7RP>(data);
            if (rp != null)
            {
                // The remaining mine count reaches MiningPage before the result is shown.
                MiningPage.Instance.detimeSync(rp.MineCount);
                DigMiningPop.Instance.ShowReultSync(rp);
            }
        }

        /// <summary>
        /// 玩家战斗执行－发起
        /// </summary>
        /// <param name="data"></param>
        public void MineFightRP(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<MineFightRP>(data);
            if (rp != null)
            {
                // Only type 0 closes the rob popup and reopens the mine view.
                if (rp.type == 0)
                {
                    RobMiningPop.Instance.Close();
                    MiningPage.Instance.OpMine();
                }
            }
        }

        /// <summary>
        /// 矿镐玩家战斗－被动
        /// </summary>
        /// <param name="data"></param>
        public void OrderMiningRP(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<OrderMiningRP>(data);
            if (rp != null)
            {
                // The fight starts only when OrderOk is set.
                if (rp.OrderOk)
                {
                    CombatPage.Instance.FightJZPlayer();
                }
            }
        }

        /// <summary>
        /// 挖矿结果
        /// </summary>
        /// <param name="data"></param>
        public void TotalMiningRP(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<TotalMiningRP>(data);
            if (rp != null)
            {
                print("结束");
                // Passes the mining totals to MineResultPop.
                MineResultPop.Instance.Sync(rp);
            }
        }
        #endregion
        #region 活动
        public void OnHorseMsgRP(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<HorseMsgRP>(data);
            if (rp != null)
            {
                // Hands the notice reply to NoticeManager.
                NoticeManager.Instance.AddNotice(rp);
            }
        }

        public void AcitvityMarketGiftRP(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<ActivityMarketGiftRP>(data);
            if (rp != null)
            {
                ActivityPage.Instance.RedBagTime(rp);
            }
        }
        /// <summary>
        /// Type 0 calls SendShow and any other type calls SendOpen.
        /// </summary>
        public void AcitvityMarketGift2RP(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<ActivityMarketGift2RP>(data);
            if (rp != null)
            {
                if (rp.Type == 0)
                {
                    ActivityPage.Instance.SendShow(rp);
                }
                else
                {
                    ActivityPage.Instance.SendOpen(rp);
                }
            }
        }

        public void AcitvityPayGiftRP(byte[] data) {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<ActivityPayGiftRP>(data);
            if (rp != null) {
                ActivityPage.Instance.PayRedBagTime(rp);
            }
        }
        /// <summary>
        /// Type 0 calls SendPayShow and any other type calls SendPayOpen.
        /// </summary>
        public void AcitvityPayGift2RP(byte[] data) {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<ActivityPayGift2RP>(data);
            if (rp != null) {
                if (rp.Type == 0)
                {
                    ActivityPage.Instance.SendPayShow(rp);
                }
                else {
                    ActivityPage.Instance.SendPayOpen(rp);
                }
            }
        }
        /// <summary>
        /// The reply is stored on GiftBagPop before its gifts are rebuilt; the first-buy popup and
        /// the gift badge follow.
        /// </summary>
        public void NextGifted(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<NextGiftRP>(data);
            if (rp != null)
            {
                GiftBagPop.Instance.GiftPass = rp;
                GiftBagPop.Instance.InitGifts();
                ActivityFristBuyPop.Instance.ShowSync(rp);
                NewIconManager.Instance.StartEndGiftNew();
            }
        }

        /// <summary>
        /// Stores the reward, refreshes the money displays, then sends NextGiftRQ again.
        /// </summary>
        public void GetGifted(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<GetGiftRP>(data);
            if (rp != null)
            {
                GiftBagPop.Instance.Giftget = rp;
                Instance.SyncMoneyGold();
                new NextGiftRQ().Send(true);
            }
        }

        /// <summary>
        /// Boss counts and Money are new totals from the reply.
        /// </summary>
        public void GetBossCountAdd(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<BossCountAddRP>(data);
            if (rp != null)
            {
                Instance.CurClient.Self.BossCount = rp.BossCount;
                Instance.CurClient.Self.VipBossCount = rp.VipBossCount;
                Instance.CurClient.Self.BossCountBuy = rp.BossCountBuy;
                MapPage.Instance.InitBossCountAdd();
                Instance.CurClient.Money = rp.Money;
                Instance.SyncMoneyGold();
                ItemDetailPop.Instance.OnItemUsed("首领挑战次数加1");
            }
        }

        /// <summary>
        /// Type 1 sets the vitality flag and type 2 the mining flag, both from rp.Ok.
        /// </summary>
        public void GetReminded(byte[] data){
                Instance.HideLoading();
                var rp = SerializerHelper.Deserialize<GetRemindRP>(data);
                if (rp != null)
                {
                   
                    if (rp.Type == 1)
                    {
                        MainPage.Instance.IsVitalityNew = rp.Ok;
                    }
                    if (rp.Type==2)
                    {
                        MainPage.Instance.IsMiningNew=rp.Ok;
                    }
                }
        
        }
        /// <summary>
        /// The popup is synced with the vitality value before it is shown.
        /// </summary>
        public void VitalityGift(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<VitalityGiftRP>(data);
            if (rp != null)
            {
                VitalityGiftPop.Instance.Sync(rp.Vitality);
                VitalityGiftPop.Instance.Show();
            }      
        }

        public void GetInviteGifted(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<GetInviteGiftRP>(data);
            if (rp != null)
            {
                
            }
        }

        /// <summary>
        /// The notice text is stored on NoticePop before it is built.
        /// </summary>
        public void GetNoticed(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<GetNoticeRP>(data);
            if (rp != null)
            {
                NoticePop.Instance.NoticePass = rp.Content;
                NoticePop.Instance.InitNotice();
            }
        }

        /// <summary>
        /// Stores the mail reply, rebuilds the mail popup and refreshes PvpPage and the mail badge.
        /// </summary>
        public void GetMessaged(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<GetMessageRP>(data);
            if (rp != null)
            {
                MailPop.Instance.MailPass = rp;
                MailPop.Instance.InitMessage();
                PvpPage.Instance.Sync();
                NewIconManager.Instance.StartEndMailNew();
            }
        }
        /// <summary>
        /// Stores the reply on PackPage, shows the message through ErrorInfo, sets Money as a new
        /// total and grows the pack.
        /// </summary>
        public void AddPackaged(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<AddPackageRP>(data);
            if (rp != null) {
                PackPage.Instance.AddPackagePass = rp;
                ErrorInfo = "购买背包成功，背包空间增加10个";
                Instance.CurClient.Money = rp.Money;
                SyncMoneyGold();
                PackPage.Instance.AddPackageSum();
            }
        }
        /// <summary>
        /// The same reply is shared by SortPage and SortPop; only the page is rebuilt here.
        /// </summary>
        public void GetSorted(byte[] data){
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<GetSortRP>(data);
            if (rp != null)
            {
                SortPage.Instance.SortPass = rp;
                SortPop.Instance.SortPass = rp;
                SortPage.Instance.InitSort();
            }
        }
        /// <summary>
        /// Stores the reply on ActivityPage and resyncs it.
        /// </summary>
        public void ActivityQunXiong(byte[] data){
            Instance.HideLoading();
            print("返回");
            var rp = SerializerHelper.Deserialize<NextActivityQunXiongRP>(data);
            if (rp != null)
            {
                ActivityPage.Instance.QunxiongPass = rp;
                ActivityPage.Instance.Sync();
            }
        }

        /// <summary>
        /// Stores the reply on ActivityPage and resyncs it.
        /// </summary>
        public void ActivityChongJi(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<NextActivityTtcjRP>(data);
            if (rp != null)
            {
                ActivityPage.Instance.ChongJiPass = rp;
                ActivityPage.Instance.ChongJiSync();
            }
        }

        /// <summary>
        /// Only the page resync uses this reply; its Money is printed.
        /// </summary>
        public void GotActivityChongJi(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<GotActivityTtcjRP>(data);
            if (rp != null)
            {
                ActivityPage.Instance.GetChongJiSync();
                print(rp.Money);
            }
        }

        /// <summary>
        /// Turns the reply's time strings into two spans measured at Nowtime: the time left until
        /// Endtime and the time elapsed since Begintime. Begin 10:00, now 10:30 and end 12:00 give
        /// 1:30 left and 0:30 elapsed. Convert.ToDateTime throws on text it cannot parse.
        /// </summary>
        public void GotBigWheelRP1(byte[] data)
        {
            Instance.HideLoading();
            var rp=SerializerHelper.Deserialize<BigWheelRP1>(data);
            print("转盘1："+SimpleJson.SimpleJson.SerializeObject(rp));
            if (rp != null)
            {
                var chaShang = Convert.ToDateTime(rp.Endtime) - Convert.ToDateTime(rp.Nowtime);
                var time2 = Convert.ToDateTime(rp.Nowtime)-Convert.ToDateTime(rp.Begintime);
                ActivityPage.Instance.BigWheelSync1(chaShang, time2);
            }
        }

        /// <summary>
        /// Passes the reply to ActivityPage.
        /// </summary>
        public void GotBigWheelRP2(byte[] data)
        {
            Instance.HideLoading();
            var rp=SerializerHelper.Deserialize<BigWheelRP2>(data);
            if (rp != null)
            {
                ActivityPage.Instance.BigWheelSync2(rp);
            }
        }
        /// <summary>
        /// Rcode 1 to 8 each choose an icon sprite name, a prize text and a fixed float for
        /// WheelStart. Any other code starts no spin, but BigWheelSync3 still runs. Code 8's text
        /// is computed from the level, so level 10 shows 300000.
        /// </summary>
        public void GotBigWheelRP3(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<BigWheelRP3>(data);
            if (rp != null)
            {
                var r=new System.Random();
                string name=string.Empty;
                string nameNumber=string.Empty;
               switch (rp.Rcode)
                    {
                        case 1:
                            name="item18";
                            nameNumber="菩提果*1";
                            ActivityPage.Instance.WheelStart(1021.2f,name,nameNumber);
                            break;
                        case 2:
                           name="item10";
                           nameNumber="10级宝石*1";
                           ActivityPage.Instance.WheelStart(1003.2f, name,nameNumber);
                          break;
                        case 3:
                            name="item6";
                            nameNumber="6级宝石*1";
                            ActivityPage.Instance.WheelStart(994.2f, name,nameNumber);
                          break;
                        case 4:
                            name="item4";
                            nameNumber="4级宝石*1";
                            ActivityPage.Instance.WheelStart(1012.2f, name,nameNumber);
                          break;
                        case 5:
                            name="item_sw";
                            nameNumber="声望*300";
                            ActivityPage.Instance.WheelStart(1025.7f, name,nameNumber);
                          break;
                        case 6:
                            name="item_fm";
                            nameNumber="熔炼值*2500";
                            ActivityPage.Instance.WheelStart(1007.7f, name,nameNumber);
                          break;
                        case 7:
                            name="item17";
                            nameNumber="强化玄晶*15";
                            ActivityPage.Instance.WheelStart(998.7f, name,nameNumber);
                          break;
                        case 8:
                            name="icon110";
                            nameNumber=string.Format("银两*{0}", CurClient.Self.Level*30000);
                            ActivityPage.Instance.WheelStart(1016.7f, name,nameNumber);
                          break;
                        default:
                      break;
                    } 
                ActivityPage.Instance.BigWheelSync3(rp);
            }
        }

        /// <summary>
        /// Passes the reply to ActivityPage.
        /// </summary>
        public void GotBigWheelRP4(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<BigWheelRP4>(data);
            if (rp != null)
            {
                ActivityPage.Instance.BigWheel4RP(rp);
            }
        }

        /// <summary>
        /// Passes the reply to the song popup, first to SyncUI and, for the next id, to showSync.
        /// </summary>
        public void CheckActivitySss(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<CheckActivitySssRP>(data);
            if (rp != null)
            {
                AcitvitySongPop.Instance.SyncUI(rp);
            }
        }

        public void GotoActivitySss(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<GotoActivitySssRP>(data);
            if (rp != null)
            {
                AcitvitySongPop.Instance.showSync(rp);
            }
        }

        /// <summary>
        /// Passes the new map id to CombatPage.
        /// </summary>
        public void ChangeMaped(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<ChangeMapRP>(data);
            if (rp != null)
            {
                CombatPage.Instance.ChangeMaps(rp.MapId);
            }
        }

        #endregion
        /// <summary>
        /// MailPrefab.Cur must be set when this reply arrives. The displays are refreshed and
        /// messages are requested again.
        /// </summary>
        public void GetRewardMessaged(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<GotMessageRewardRP>(data);
            if (rp != null)
            {
                MailPrefab.Cur.MailRewardPass = rp;
                Instance.SyncMoneyGold();
                CharDetailPop.Instance.Sync();
                new GetMessageRQ().Send(true);
            }
        }


        /// <summary>
        /// Shows the server's message. One exact message text also marks the cached gang as signed,
        /// which needs GangVo to be non-null; any other wording leaves it as it is.
        /// </summary>
        public void OnError(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<ErrorRp>(data);
            if (rp != null)
            {
                ErrorInfo = rp.Msg;
                if (rp.Msg == "今天已签到，无法重复签到") {
                    GangPage.Instance.GangVo.IsSign = true;
                }
            }
        }

        /// <summary>
        /// Pool of 49 labels built in Start and reused by every PlayFloatTxt call.
        /// </summary>
        private readonly List<UILabel> _floatLabels = new List<UILabel>();
        /// <summary>
        /// Every tween PlayFloatTxt creates is appended here.
        /// </summary>
        private readonly List<Tween> _curFTxtSequences = new List<Tween>();

        /// <summary>
        /// Blanks every label, then lays content out centred vertically at 60 units per line and
        /// animates each line. A line starts at scale 10 and shrinks to 1 in 0.2 s while fading in
        /// over 0.5 s, holds 1.5 s, then fades out over 1 s, and each line starts 0.05 s after the
        /// one before. content may hold at most 49 lines, the size of the label pool.
        /// </summary>
        public void PlayFloatTxt(List<string> content)
        {
            // Integer division: 5 lines give (5/2)*60 = 120, placing them at 120, 60, 0, -60 and
            // -120; 4 lines also give 120, placing them at 120, 60, 0 and -60.
            var delay = (content.Count/2)*60;
            for (var i = 0; i < _floatLabels.Count; i++)
            {
                _floatLabels[i].text = string.Empty;
                _floatLabels[i].alpha = 0;
            }
            // Clears the combat page's copy; GotItems refills it after this call returns.
            if (CombatPage.Instance.GotItemsPlay!=null && CombatPage.Instance.GotItemsPlay.Count>0)
            {
                CombatPage.Instance.GotItemsPlay.Clear();
            }
            for (var i = 0; i < content.Count; i++)
            {
                var dat = i*0.05f;
                // idx copies i so each lambda keeps its own label index rather than the loop
                // variable's final value.
                var idx = i;
                _floatLabels[i].text = content[i];
                _floatLabels[i].transform.localPosition = new Vector3(0, delay - (i)*60);
                _floatLabels[i].transform.localScale = new Vector3(10, 10);
                _floatLabels[i].alpha = 0;

                var s0 = DOTween.Sequence();
                _curFTxtSequences.Add(
                        s0
                            .Append(_floatLabels[idx].transform.DOScale(Vector3.one, 0.2f).SetDelay(dat))
                            .AppendInterval(1.5f).Append(DOTween.To(() => _floatLabels[idx].alpha,
                                x => _floatLabels[idx].alpha = x, 0, 1)));
                _curFTxtSequences.Add(DOTween.To(() => _floatLabels[idx].alpha,
                    x => _floatLabels[idx].alpha = x, 1, 0.5f).SetDelay(dat));
            }
        }

        /// <summary>
        /// Closes the network connection if it is open; any exception from closing is swallowed so
        /// destruction still finishes.
        /// </summary>
        protected void OnDestroy()
        {
            print("Game Over");
            try
            {
                if (UNetClient.Connected)
                {
                    UNetClient.Close();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Only the spinner is activated and its tween set to Loop; the back sprite is left as it
        /// is.
        /// </summary>
        public void ShowLoading()
        {
            _loadingSprite.gameObject.SetActive(true);
            _loadingTween.style = UITweener.Style.Loop;
        }

        /// <summary>
        /// Most reply handlers call this first, so any reply dismisses the spinner.
        /// </summary>
        public void HideLoading()
        {
            _loadingSprite.gameObject.SetActive(false);
            _loadingBackSprite.gameObject.SetActive(false);
            _loadingTween.style = UITweener.Style.Once;
        }

        /// <summary>
        /// Each sync is skipped when that page's Instance is null.
        /// </summary>
        public void SyncMoneyGold()
        {
            if (MainPage.Instance != null)
            {
                MainPage.Instance.SyncMoneyGold();
            }
            if (MarketPage.Instance != null)
            {
                MarketPage.Instance.SyncMoneyGold();
            }
        }

        public void SyncVIP() {
            if (MainPage.Instance != null) {
                MainPage.Instance.SyncVip();
            }
            if (MarketPage.Instance != null) {
                MarketPage.Instance.SyncVip();
            }
        }

        public void SyncLevel() {
            if (MarketPage.Instance != null) {
                MarketPage.Instance.SyncYaoYaoLevel();
            }
        }

        public void SyncGangValue()
        {
            if (GangPage.Instance != null)
            {
                GangPage.Instance.OnGangValue();
            }
        }

        /// <summary>
        /// Each frame calls MsgCenter.HandleMsgs, then checks the escape key and the busy timer.
        /// </summary>
        protected void Update()
        {
            MsgCenter.HandleMsgs();
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // With no OpenDev value a quit confirmation appears; otherwise quitting is handed
                // to GamePay.
                if (string.IsNullOrEmpty(GameUpdate.GetInstance().OpenDev))
                {
                    MessagePop.Instance.Show("离开游戏", "确定离开游戏吗?", new EventDelegate(Application.Quit), null, false, true);
                }
                else
                {
                    GamePay.GetInstance().QihooQuit(); 
                }
            }
            // Counts down the 0.2 s set by CurLayer = BUSY. On the first frame it drops below 0,
            // RESET is assigned and input returns to the stored layer; at 60 frames per second
            // this takes about 13 frames.
            if (_busyTimer > 0)
            {
                _busyTimer -= Time.deltaTime;
                if (_busyTimer < 0)
                {
                    CurLayer = RESET;
                }
            }
        }

        /// <summary>
        /// With time left on the monthly card an error is shown; otherwise a TestPayRQ with PayId 1
        /// and Amount 30 is sent.
        /// </summary>
        public void MonthPay(byte[] data)
        {
            Instance.HideLoading();
            var rp = SerializerHelper.Deserialize<MonthPayRP>(data);
            if (rp != null)
            { 
                if (rp.Remain)
                {
                    ErrorInfo = "您当前还有月卡时间，无法购买";
                }
                else
                {
                    var testPayRq = new TestPayRQ();
                    testPayRq.PayId = 1;
                    testPayRq.Amount = 30;
                    testPayRq.Send(true);
                }
            }
        }
       
    }

}
