/*
 * Builds one opponent row widget and fills it for three screens: the arena opponent list, the mine
 * battle list, and the leaderboard. Initialize creates every child once, with the mine-only parts
 * hidden. Each Set method then shows or hides parts and fills text and sprites for its screen.
 * _opId, stored by the setters, is what the challenge button passes on when tapped.
 */
using Assets.Game.Message;
using UnityEngine;
using Assets.Game.Util;
using Assets.Game.Component.Popup;
using Assets.Game.Component.Page;

namespace Assets.Game.Component {
	public class OpponentIntro : JXComponent {

		UI2DSprite _headSprite;
		UILabel _lvLabel;
		UILabel _nameLabel;
		UILabel _guildLabel;
		UILabel _rankLabel;
		UILabel _powerLabel;
		UILabel _bonusLabel;
		UI2DSprite _chaSprite;
		UI2DSprite _listSprite;
		UI2DSprite _bgSprite;

		//矿战 夺魁竞技场
		UIPanel _NameSv;
		/// <summary>
		/// Tap area for an empty mine slot, shown only by SetPlayerMR.
		/// </summary>
		UI2DSprite _Kong;
		UILabel _PlayerMineCount;

		/// <summary>
		/// Id of the player on this row, used by the challenge button; SetPlayerMR and SetPlayers
		/// leave it unchanged.
		/// </summary>
		int _opId;

		/// <summary>
		/// Must run before any Set method, since those only change the widgets created here.
		/// </summary>
		public override void Initialize() {

			_bgSprite = gameObject.AddUISprite("icon107",6,Vector2.zero);

			var go = gameObject.AddGo("head");
			_headSprite = go.AddUISprite("head11", 8, new Vector2(-.38f, 0));

			go = _headSprite.gameObject.AddGo("lv");
			_lvLabel = go.AddBMLabel("f2", 0.016f, new Vector2(-.024f, -.044f), UIWidget.Pivot.Left);

			go = go.AddGo("b");
			go.AddUISprite("lv", 60, new Vector2(-.032f, -.004f));

            go = gameObject.AddGo("nameSv");
            // The name sits inside a scroll view panel so long names are clipped to its size.
            _NameSv = go.AddScrollView(new Vector2(.37f, .03125f),9);
			_NameSv.transform.SetPos(-0.088f, .024f);



			go = _NameSv.gameObject.AddGo("name");
			_nameLabel = go.AddTTLabel(Res.LiTi, 0.022f, new Vector2(-.185f, 0), UIWidget.Pivot.Left);

			go = gameObject.AddGo("guild");
			_guildLabel = go.AddTTLabel(Res.LiTi, 0.02f, new Vector2(-.28f, 0), UIWidget.Pivot.Left);
			_guildLabel.text = "帮会";

			go = gameObject.AddGo("rank");
			_rankLabel = go.AddBMLabel("f6", 0.018f, new Vector2(-.18f, -.019f), UIWidget.Pivot.Left);

			go = go.AddGo("b");
			go.AddUISprite("icon109", 8, new Vector2(-.06f, -.002f));
				

			go = gameObject.AddGo("power");
			_powerLabel = go.AddBMLabel("f3", 0.011f, new Vector2(0.024f, -.016f), UIWidget.Pivot.Left);

			go = go.AddGo("b");
			var powerIcon = go.AddUISprite("icon73", 8, new Vector2(-.073f, -.006f));
			powerIcon.width = 116;
			powerIcon.height = 46;


            go = gameObject.AddGo("bonus");
			_bonusLabel = go.AddTTLabel(Res.Msyh, 0.015f, new Vector2(-.172f, -.054f), UIWidget.Pivot.Left);
			_bonusLabel.fontStyle = FontStyle.Bold;

			go = go.AddGo("b");
			go.AddUISprite("icon108", 8, new Vector2(-.06f, .003f));

			_bonusLabel.text = "银票";

		    // The challenge button's action depends on the bottom bar's current page: on the
		    // mining page it frees the row's mine for _opId, elsewhere it starts an arena fight.
		    _chaSprite = EffectsUtil.AddBtnPunchScale<UI2DSprite>(gameObject.AddGo("cha").AddUISprite("icon112", 10, new Vector2(.24f, .01f))
				.AddTrigger<UI2DSprite>(new EventDelegate(()=>{
				    if (BottomBar.Instance.CurPage == MiningPage.Instance)
				    {
				        RobMiningPop.Instance.FreeMine(_opId);
				    }
				    else
				    {
				        ChaOpponent();
				    }
                })));



			_listSprite = gameObject.AddGo("list").AddUISprite("PHB001", 10, new Vector2(.24f, .01f));
			_listSprite.gameObject.SetActive(false);

				//矿战 夺魁竞技场

			_Kong = gameObject.AddGo("bonus").AddUISprite("JZ_Kong", 10, new Vector2(-.071f, 0));
				// The empty slot's tap sets IsFreeNow and then frees mine 0; the collider gives it
				// a 600 by 100 hit area.
				_Kong.AddTrigger<UI2DSprite>(new EventDelegate(() =>
				{
					RobMiningPop.Instance.IsFreeNow = true;
					RobMiningPop.Instance.FreeMine(0);
				})).AddCollider(new Vector2(600f, 100f));
			_Kong.gameObject.SetActive(false);

			go = gameObject.AddGo("bonus");
			_PlayerMineCount = go.AddTTLabel(Res.Msyh, 0.018f, new Vector2(-.273f, -.052f), UIWidget.Pivot.Left);
			_PlayerMineCount.fontStyle = FontStyle.Bold;
				_PlayerMineCount.gameObject.SetActive(false);

		}

		/// <summary>
		/// Regular and VIP attempt counts are added together, so either pool allows a fight;
		/// otherwise an error message is set and no fight starts.
		/// </summary>
		void ChaOpponent() {
			var pvpCount = GameRoot.Instance.CurClient.Self.PvpCount;
			var vipPvpCount = GameRoot.Instance.CurClient.Self.VipPvpCount;
			
            if (pvpCount + vipPvpCount > 0)
            {
                CombatPage.Instance.FightPlayer(_opId);
			}else {
				GameRoot.Instance.ErrorInfo = "挑战次数已用尽";
			}
		}

		void BattleSpace()
		{ 
		}
		/// <summary>
		/// pp is compared with the opponent's rank: the challenge button is hidden when pp &lt;=
		/// Rank, e.g. pp 50 hides it for ranks 50 and 51 and keeps it for 40. This method only
		/// hides the button and never shows it again.
		/// </summary>
		public void SetPlayer(OpponentVO p,int pp) {
			_opId = p.Id;
			_nameLabel.text = p.Name;
			_lvLabel.text = p.Level.ToString();
			_rankLabel.text = p.Rank.ToString();
			_powerLabel.text = p.Power.ToString();
			_bonusLabel.text = CommonFunc.convertRewardString(p.Rewards);
			_guildLabel.text = string.Format("帮会：{0}", p.GangName);

			// The head sprite name joins career and gender, e.g. career 2 and gender 1 give
			// "head21".
			var spriteName = string.Format("head{0}{1}", p.Career, p.Gender);

			if (pp <= p.Rank) {
				_chaSprite.gameObject.SetActive(false);
			}

			_headSprite.sprite2D = Res.SpriteGet(spriteName);
		}

		/// <summary>
		/// Fills the row for a mine battle opponent: shows name, level, guild, power and mine
		/// count, hides rank and reward, and turns the challenge button on so it triggers FreeMine
		/// for this player.
		/// </summary>
		public void SetPlayerJZ(Miner p)
		{
			_opId = p.cid;
			_nameLabel.gameObject.SetActive(true);
			_nameLabel.text = p.name;
			_NameSv.depth = 12;
			_Kong.gameObject.SetActive(false);
			_lvLabel.text = p.level.ToString();
			_rankLabel.gameObject.SetActive(false);
			_bonusLabel.gameObject.SetActive(false);
			_chaSprite.gameObject.SetActive(true);
			_chaSprite.AddCollider(new Vector2(1f, 1f));
			_bonusLabel.gameObject.SetActive(false);

			_lvLabel.gameObject.SetActive(true);
			_guildLabel.gameObject.SetActive(true);
			_powerLabel.gameObject.SetActive(true);
			_powerLabel.text = p.power.ToString();
			_PlayerMineCount.gameObject.SetActive(true);
			// The bracket tags colour only the caption in NGUI markup; the count follows in the
			// default colour.
			_PlayerMineCount.text = string.Format("[bd59fc]矿镐数：[-]{0}",p.mineCount);
			// The power label is moved left because the reward area it sits beside is hidden on
			// this screen.
			_powerLabel.gameObject.transform.SetPos(-.15f, -.016f);

			_guildLabel.text = string.Format("帮会：{0}", p.gangName);

			var spriteName = string.Format("head{0}{1}", p.career, p.gender);

			

			
		    _headSprite.sprite2D = Res.SpriteGet(spriteName);
		}

	    /// <summary>
	    /// Turns the row into an empty mine slot: only the head sprite and the tap area stay
	    /// visible.
	    /// </summary>
	    public void SetPlayerMR()
	    {
            _Kong.gameObject.SetActive(true);
			_headSprite.sprite2D = Res.SpriteGet("mq0");

	        _chaSprite.gameObject.SetActive(false);
	        _rankLabel.gameObject.SetActive(false);
	        _powerLabel.gameObject.SetActive(false);
	        _bonusLabel.gameObject.SetActive(false);
	        _lvLabel.gameObject.SetActive(false);
	        _guildLabel.gameObject.SetActive(false);
	        _nameLabel.gameObject.SetActive(false);
			_PlayerMineCount.gameObject.SetActive(false);
	    }

        /// <summary>
        /// Fills a leaderboard row; i is the row index. The challenge button is hidden and the
        /// background gets a 700 by 300 collider.
        /// </summary>
        public void SetPlayers(OpponentVO p, int i)
        {
            _nameLabel.text = p.Name;
            _lvLabel.text = p.Level.ToString();
            _rankLabel.text = p.Rank.ToString();
            _powerLabel.text = p.Power.ToString();
            _chaSprite.gameObject.SetActive(false);
            _listSprite.gameObject.SetActive(true);
            _bonusLabel.gameObject.SetActive(false);

            _guildLabel.text = string.Format("帮会：{0}", p.GangName);

            var spriteName = string.Format("head{0}{1}", p.Career, p.Gender);
	        _bgSprite.AddCollider(new Vector2(700, 300));
            _headSprite.sprite2D = Res.SpriteGet(spriteName);

            // Indices 0, 1 and 2 get their own badge sprite and a different background.
            if (i == 0)
            {
                _bgSprite.sprite2D = Res.SpriteGet("PHB123");
                _listSprite.sprite2D = Res.SpriteGet("PHB001");
            }
            else if (i == 1)
            {
                _bgSprite.sprite2D = Res.SpriteGet("PHB123");
                _listSprite.sprite2D = Res.SpriteGet("PHB003");
            }
            else if (i == 2)
            {
                _bgSprite.sprite2D = Res.SpriteGet("PHB123");
                _listSprite.sprite2D = Res.SpriteGet("PHB002");
            }
            else
            {
                // From index 3 on, the badge is hidden and the background set in Initialize is
                // kept.
                _listSprite.gameObject.SetActive(false);
            }
        }
	}
}
