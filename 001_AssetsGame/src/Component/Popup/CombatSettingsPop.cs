/*
 * Builds and drives a popup with eight checkbox rows: five Sell flags, a Chat flag, and Music and
 * Sound flags. The Instance singleton creates the popup's GameObject on first use, builds every
 * widget once in Initialize and leaves it hidden. Showup loads the committed values into private
 * int fields through Sync. Each checkbox click flips one field through Check, and SyncUI redraws
 * the check marks from those fields. OnSave sends only the Sell and Chat flags in a SaveSettingRQ,
 * while OnSucess writes all eight back to the client object and PlayerPrefs, applies the music
 * setting and closes the popup.
 */
using System;
using UnityEngine;
using Assets.Game.Util;
using Assets.Game.Message;

namespace Assets.Game.Component.Popup
{
	public class CombatSettingsPop : Pop
	{
		/// <summary>
		/// Created lazily by Instance and stays null until the first access.
		/// </summary>
		private static CombatSettingsPop _instance;
		
		/// <summary>
		/// Working copies that the checkboxes edit, with 0 meaning unchecked. They reach CurClient
		/// or PlayerPrefs only in OnSucess, so closing the popup any other way throws the edits
		/// away.
		/// </summary>
		private Int32 Sell0 = 0;
		private Int32 Sell1 = 0;
		private Int32 Sell2 = 0;
		private Int32 Sell3 = 0;
		private Int32 Sell4 = 0;
		private Int32 Chat = 0;
		private Int32 Music = 0;
		private Int32 Sound = 0;
		
		/// <summary>
		/// Scroll view that parents every row, so the rows clip and scroll together.
		/// </summary>
		private UIPanel _panel;
		/// <summary>
		/// Running layout anchor. Before each row is placed it moves down by 0.036, so the rows
		/// stack top to bottom in the order they are built.
		/// </summary>
		private Vector2 _item_intialposition;

		/// <summary>
		/// One check-mark sprite per row. SyncUI shows a mark by giving it the icon42 sprite and
		/// hides it by clearing sprite2D, so these objects always stay active.
		/// </summary>
		private UI2DSprite _equipsWhiteCheck;
		private UI2DSprite _equipsGreenCheck;
		private UI2DSprite _equipsBlueCheck;
		private UI2DSprite _equipsPurpleCheck;
		private UI2DSprite _equipsNCareerCheck;
		private UI2DSprite _closeChatCheck;
		private UI2DSprite _closeMusicCheck;
		private UI2DSprite _closeSoundCheck;

		/// <summary>
		/// Singleton accessor. Every caller shares one popup, and that popup is built only once.
		/// </summary>
		public static CombatSettingsPop Instance
		{
			get
			{
				if (_instance != null)
					return _instance;
				
				// Attaches the popup under the first UIRoot and initializes it at once, so the
				// first access returns a built but still hidden popup.
				_instance = UIRoot.list[0].gameObject.AddGo("combatsettings", "POP").AddComponent<CombatSettingsPop>();
				_instance.Initialize();
				
				return _instance;
			}
		}

		public override void Initialize()
		{
			// Guard that keeps repeated calls from building a second set of widgets.
			if (IsInitialize)
				return;
			
			base.Initialize();
			
			gameObject.transform.SetPos (0f, 0.04f);

			// Outer frame. The inner frame below starts at the same nominal size and is then
			// shrunk by 60 by 56 pixels, so it sits inside the outer border.
			gameObject.AddGo ("b").AddUISprite ("icon23", 4, Vector2.zero, new Vector4 (48, 48, 48, 48), new Vector2 (0.793f, 0.598f));
			UI2DSprite _b1 = gameObject.AddGo ("b").AddUISprite ("icon20", 2, Vector2.zero, new Vector4 (30, 30, 30, 30), new Vector2 (0.793f, 0.598f));
			_b1.width -= 60;
			_b1.height -= 56;
			UILabel _title = gameObject.AddGo ("title").AddTTLabel (Res.LiTi, 0.03f, new Vector2 (0f, 0.24f), UILabel.Overflow.ResizeFreely);
			_title.text = "挂机设置";
			_title.gameObject.AddGo ("b").AddUISprite ("icon58", 4, Vector2.zero, new Vector4 (225, 0, 225, 0), new Vector2 (0.14f, 0.04f));

			_panel = gameObject.AddGo ("list").AddScrollView (new Vector2 (0.704f, 0.427f), 20);
			_panel.transform.SetPos (0f, 0.003f);

			// Row pivots are Left, so this x is the left edge of every row and the y is the top
			// row.
			_item_intialposition = new Vector2 (-0.335f, 0.198f);

			UI2DSprite equips_title = _panel.gameObject.AddGo ("equips_title").AddUISprite (string.Empty, 26, _item_intialposition, UIWidget.Pivot.Left);
			equips_title.sprite2D = Res.SpriteGet("combatsetting_sell");
			equips_title.MakePixelPerfect ();
			// Lets a drag that starts on the header also scroll the list.
			equips_title.gameObject.AddComponent<UIDragScrollView> ();

			_item_intialposition -= new Vector2 (0f, 0.036f);
			UI2DSprite equips_white_bg = _panel.gameObject.AddGo ("equips_white_bg").AddUISprite ("icon19", 26, _item_intialposition, new Vector4 (30, 30, 30, 30), new Vector2 (0.572f, 0.031f), UIWidget.Pivot.Left);
			UILabel _t2 = equips_white_bg.gameObject.AddGo ("equips_white").AddTTLabel (Res.Msyh, 0.0169f, new Vector2(0.019f, 0f), UIWidget.Pivot.Left);
			_t2.text = "白色装备";
			_t2.color = Extension.ParseColor ("510800");
			// The trigger calls Check by name and passes the row's key string as its only
			// argument. That string must exactly match one of the keys Check tests, or the click
			// toggles nothing.
			EventDelegate _event = new EventDelegate (this, "Check");
			_event.parameters[0] = new EventDelegate.Parameter ("Sell0");
			UI2DSprite checkbg = equips_white_bg.gameObject.AddGo ("checkbg").AddUISprite ("icon22", 22, new Vector2 (0.639f, 0f)).AddTrigger<UI2DSprite> (_event, new Vector2 (40, 40)).AddBtnPunchScale ();
			_equipsWhiteCheck = checkbg.gameObject.AddGo ("check").AddUISprite ("icon42", 24, Vector2.zero);
			// Shrinks the mark to 80% and nudges it 2 units right and up inside its box. Every
			// checkbox row repeats this step.
			_equipsWhiteCheck.transform.localScale = Vector3.one * 0.8f;
			_equipsWhiteCheck.transform.localPosition = new Vector3 (2, 2, 0);

			_item_intialposition -= new Vector2 (0f, 0.036f);
			UI2DSprite equips_green_bg = _panel.gameObject.AddGo ("equips_green_bg").AddUISprite ("icon19", 26, _item_intialposition, new Vector4 (30, 30, 30, 30), new Vector2 (0.572f, 0.031f), UIWidget.Pivot.Left);
			UILabel _t3 = equips_green_bg.gameObject.AddGo ("equips_green").AddTTLabel (Res.Msyh, 0.0169f, new Vector2(0.019f, 0f), UIWidget.Pivot.Left);
			_t3.text = "绿色装备";
			_t3.color = Extension.ParseColor ("007e18");
			_event = new EventDelegate (this, "Check");
			_event.parameters[0] = new EventDelegate.Parameter ("Sell1");
			checkbg = equips_green_bg.gameObject.AddGo ("checkbg").AddUISprite ("icon22", 22, new Vector2 (0.639f, 0f)).AddTrigger<UI2DSprite> (_event, new Vector2 (40, 40)).AddBtnPunchScale ();
			_equipsGreenCheck = checkbg.gameObject.AddGo ("check").AddUISprite ("icon42", 24, Vector2.zero);
			_equipsGreenCheck.transform.localScale = Vector3.one * 0.8f;
			_equipsGreenCheck.transform.localPosition = new Vector3 (2, 2, 0);

			_item_intialposition -= new Vector2 (0f, 0.036f);
			UI2DSprite equips_blude_bg = _panel.gameObject.AddGo ("equips_blude_bg").AddUISprite ("icon19", 26, _item_intialposition, new Vector4 (30, 30, 30, 30), new Vector2 (0.572f, 0.031f), UIWidget.Pivot.Left);
			UILabel _t4 = equips_blude_bg.gameObject.AddGo ("equips_blude").AddTTLabel (Res.Msyh, 0.0169f, new Vector2(0.019f, 0f), UIWidget.Pivot.Left);
			_t4.text = "蓝色装备";
			_t4.color = Extension.ParseColor ("0043a8");
			_event = new EventDelegate (this, "Check");
			_event.parameters[0] = new EventDelegate.Parameter ("Sell2");
			checkbg = equips_blude_bg.gameObject.AddGo ("checkbg").AddUISprite ("icon22", 22, new Vector2 (0.639f, 0f)).AddTrigger<UI2DSprite> (_event, new Vector2 (40, 40)).AddBtnPunchScale ();
			_equipsBlueCheck = checkbg.gameObject.AddGo ("check").AddUISprite ("icon42", 24, Vector2.zero);
			_equipsBlueCheck.transform.localScale = Vector3.one * 0.8f;
			_equipsBlueCheck.transform.localPosition = new Vector3 (2, 2, 0);

			_item_intialposition -= new Vector2 (0f, 0.036f);
			UI2DSprite equips_purple_bg = _panel.gameObject.AddGo ("equips_purple_bg").AddUISprite ("icon19", 26, _item_intialposition, new Vector4 (30, 30, 30, 30), new Vector2 (0.572f, 0.031f), UIWidget.Pivot.Left);
			UILabel _t5 = equips_purple_bg.gameObject.AddGo ("equips_purple").AddTTLabel (Res.Msyh, 0.0169f, new Vector2(0.019f, 0f), UIWidget.Pivot.Left);
			_t5.text = "紫色装备";
			_t5.color = Extension.ParseColor ("63089a");
			_event = new EventDelegate (this, "Check");
			_event.parameters[0] = new EventDelegate.Parameter ("Sell3");
			checkbg = equips_purple_bg.gameObject.AddGo ("checkbg").AddUISprite ("icon22", 22, new Vector2 (0.639f, 0f)).AddTrigger<UI2DSprite> (_event, new Vector2 (40, 40)).AddBtnPunchScale ();
			_equipsPurpleCheck = checkbg.gameObject.AddGo ("check").AddUISprite ("icon42", 24, Vector2.zero);
			_equipsPurpleCheck.transform.localScale = Vector3.one * 0.8f;
			_equipsPurpleCheck.transform.localPosition = new Vector3 (2, 2, 0);

			_item_intialposition -= new Vector2 (0f, 0.036f);
			UI2DSprite equips_ocareer_bg = _panel.gameObject.AddGo ("equips_ocareer_bg").AddUISprite ("icon19", 26, _item_intialposition, new Vector4 (30, 30, 30, 30), new Vector2 (0.572f, 0.031f), UIWidget.Pivot.Left);
			UILabel _t6 = equips_ocareer_bg.gameObject.AddGo ("equips_ocareer").AddTTLabel (Res.Msyh, 0.0169f, new Vector2(0.019f, 0f), UIWidget.Pivot.Left);
			_t6.text = "非本职业装备";
			_t6.color = Extension.ParseColor ("510800");
			_event = new EventDelegate (this, "Check");
			_event.parameters[0] = new EventDelegate.Parameter ("Sell4");
			checkbg = equips_ocareer_bg.gameObject.AddGo ("checkbg").AddUISprite ("icon22", 22, new Vector2 (0.639f, 0f)).AddTrigger<UI2DSprite> (_event, new Vector2 (40, 40)).AddBtnPunchScale ();
			_equipsNCareerCheck = checkbg.gameObject.AddGo ("check").AddUISprite ("icon42", 24, Vector2.zero);
			_equipsNCareerCheck.transform.localScale = Vector3.one * 0.8f;
			_equipsNCareerCheck.transform.localPosition = new Vector3 (2, 2, 0);

			_item_intialposition -= new Vector2 (0f, 0.036f);
			// Section headers have no checkbox and only take up a row slot in the layout.
			UI2DSprite chat_title = _panel.gameObject.AddGo ("chat_title").AddUISprite (string.Empty, 26, _item_intialposition, UIWidget.Pivot.Left);
			chat_title.sprite2D = Res.SpriteGet("combatsetting_chat");
			chat_title.MakePixelPerfect ();

			_item_intialposition -= new Vector2 (0f, 0.036f);
			UI2DSprite chat_close_bg = _panel.gameObject.AddGo ("chat_close_bg").AddUISprite ("icon19", 26, _item_intialposition, new Vector4 (30, 30, 30, 30), new Vector2 (0.572f, 0.031f), UIWidget.Pivot.Left);
			UILabel _t7 = chat_close_bg.gameObject.AddGo ("equips_white").AddTTLabel (Res.Msyh, 0.0169f, new Vector2(0.019f, 0f), UIWidget.Pivot.Left);
			_t7.text = "关闭聊天";
			_t7.color = Extension.ParseColor ("510800");
			_event = new EventDelegate (this, "Check");
			// The Chat key ties this row to the Chat field, which OnSave sends to the server along
			// with the Sell flags.
			_event.parameters[0] = new EventDelegate.Parameter ("Chat");
			checkbg = chat_close_bg.gameObject.AddGo ("checkbg").AddUISprite ("icon22", 22, new Vector2 (0.639f, 0f)).AddTrigger<UI2DSprite> (_event, new Vector2 (40, 40)).AddBtnPunchScale ();
			_closeChatCheck = checkbg.gameObject.AddGo ("check").AddUISprite ("icon42", 24, Vector2.zero);
			_closeChatCheck.transform.localScale = Vector3.one * 0.8f;
			_closeChatCheck.transform.localPosition = new Vector3 (2, 2, 0);

			_item_intialposition -= new Vector2 (0f, 0.036f);
			UI2DSprite msound_title = _panel.gameObject.AddGo ("msound_title").AddUISprite (string.Empty, 26, _item_intialposition, UIWidget.Pivot.Left);
			msound_title.sprite2D = Res.SpriteGet("combatsetting_music");
			msound_title.MakePixelPerfect ();

			_item_intialposition -= new Vector2 (0f, 0.036f);
			UI2DSprite music_close_bg = _panel.gameObject.AddGo ("music_close_bg").AddUISprite ("icon19", 26, _item_intialposition, new Vector4 (30, 30, 30, 30), new Vector2 (0.572f, 0.031f), UIWidget.Pivot.Left);
			UILabel _t8 = music_close_bg.gameObject.AddGo ("music_close").AddTTLabel (Res.Msyh, 0.0169f, new Vector2(0.019f, 0f), UIWidget.Pivot.Left);
			_t8.text = "关闭音乐";
			_t8.color = Extension.ParseColor ("510800");
			_event = new EventDelegate (this, "Check");
			// Music and Sound are edited here like the other flags, but they are kept only in
			// PlayerPrefs and are never sent in the request.
			_event.parameters[0] = new EventDelegate.Parameter ("Music");
			checkbg = music_close_bg.gameObject.AddGo ("checkbg").AddUISprite ("icon22", 22, new Vector2 (0.639f, 0f)).AddTrigger<UI2DSprite> (_event, new Vector2 (40, 40)).AddBtnPunchScale ();
			_closeMusicCheck = checkbg.gameObject.AddGo ("check").AddUISprite ("icon42", 24, Vector2.zero);
			_closeMusicCheck.transform.localScale = Vector3.one * 0.8f;
			_closeMusicCheck.transform.localPosition = new Vector3 (2, 2, 0);

			_item_intialposition -= new Vector2 (0f, 0.036f);
			UI2DSprite sound_close_bg = _panel.gameObject.AddGo ("sound_close_bg").AddUISprite ("icon19", 26, _item_intialposition, new Vector4 (30, 30, 30, 30), new Vector2 (0.572f, 0.031f), UIWidget.Pivot.Left);
			UILabel _t9 = sound_close_bg.gameObject.AddGo ("sound_close").AddTTLabel (Res.Msyh, 0.0169f, new Vector2(0.019f, 0f), UIWidget.Pivot.Left);
			_t9.text = "关闭音效";
			_t9.color = Extension.ParseColor ("510800");
			_event = new EventDelegate (this, "Check");
			_event.parameters[0] = new EventDelegate.Parameter ("Sound");
			checkbg = sound_close_bg.gameObject.AddGo ("checkbg").AddUISprite ("icon22", 22, new Vector2 (0.639f, 0f)).AddTrigger<UI2DSprite> (_event, new Vector2 (40, 40)).AddBtnPunchScale ();
			_closeSoundCheck = checkbg.gameObject.AddGo ("check").AddUISprite ("icon42", 24, Vector2.zero, UIWidget.Pivot.Center);
			_closeSoundCheck.transform.localScale = Vector3.one * 0.8f;
			_closeSoundCheck.transform.localPosition = new Vector3 (2, 2, 0);

			_item_intialposition -= new Vector2 (0f, 0.036f);
			// Footnote placed one slot below the last checkbox row.
			UILabel tip_bottom = _panel.gameObject.AddGo ("tip_bottom").AddTTLabel (Res.Msyh, 0.0169f, _item_intialposition, UIWidget.Pivot.Left);
			tip_bottom.text = "关闭聊天后可略微节省一些流量";
			tip_bottom.color = Extension.ParseColor ("510800");

			_item_intialposition -= new Vector2 (0f, 0.036f);
			// Cancel calls Close without touching CurClient or PlayerPrefs. Because Showup runs
			// Sync, any unsaved toggles are overwritten the next time the popup opens.
			UI2DSprite _b2 = gameObject.AddGo ("b").AddUISprite ("icon16", 6, new Vector2 (-0.185f, -0.237f), new Vector4 (48, 40, 48, 40), new Vector2 (0.24f, 0.05f)).AddTrigger (new EventDelegate (Close)).AddBtnPunchScale ();
			UI2DSprite _l2 = _b2.gameObject.AddGo ("l").AddUISprite ("label13", 8, Vector2.zero);
			_l2.sprite2D = Res.SpriteGet("combatsetting_cancel");
			_l2.MakePixelPerfect ();
			
			// Save only sends the request, and the popup stays open until OnSucess calls Close.
			_b2 = gameObject.AddGo ("b").AddUISprite ("icon15", 6, new Vector2 (0.185f, -0.237f), new Vector4 (48, 40, 48, 40), new Vector2 (0.24f, 0.05f)).AddTrigger (new EventDelegate (OnSave)).AddBtnPunchScale ();
			UI2DSprite _l3 = _b2.gameObject.AddGo ("l").AddUISprite ("label18", 8, Vector2.zero);
			_l3.sprite2D = Res.SpriteGet("combatsetting_save");
			_l3.MakePixelPerfect ();
			
			// The popup is built hidden and only appears when Showup is called.
			gameObject.SetActive (false);
		}
		
		/// <summary>
		/// Sync runs after base.Showup, so every opening shows the committed values and not the
		/// leftovers of a cancelled edit.
		/// </summary>
		public override void Showup (bool autoClose = true)
		{
			base.Showup (autoClose);

			this.Sync ();
		}

		/// <summary>
		/// Refills the working copy: the Sell and Chat flags from CurClient, and Music and Sound
		/// from PlayerPrefs. It then redraws the marks.
		/// </summary>
		public void Sync()
		{
			// Client values are copied as they are, with no clamping. A value other than 0 or 1
			// still shows as checked.
			Sell0 = GameRoot.Instance.CurClient.Sell0;
			Sell1 = GameRoot.Instance.CurClient.Sell1;
			Sell2 = GameRoot.Instance.CurClient.Sell2;
			Sell3 = GameRoot.Instance.CurClient.Sell3;
			Sell4 = GameRoot.Instance.CurClient.Sell4;
			Chat = GameRoot.Instance.CurClient.Chat;
			// Music becomes 1 only when the key exists and its stored value is positive. A missing
			// key, 0 or a negative value gives 0, so a stored 5 becomes 1 and a stored -1 becomes
			// 0. Sound follows the same rule below.
			if (PlayerPrefs.HasKey ("Music") && PlayerPrefs.GetInt ("Music") > 0) {
				Music = 1;
			} else {
				Music = 0;
			}
			if (PlayerPrefs.HasKey ("Sound") && PlayerPrefs.GetInt ("Sound") > 0) {
				Sound = 1;
			} else {
				Sound = 0;
			}

			SyncUI ();
		}

		/// <summary>
		/// Maps each field to its mark: any nonzero value shows the mark and zero hides it. For
		/// example, Sell2 = 1 gives _equipsBlueCheck the icon42 sprite. Initialize must have run
		/// first, because the mark fields are null until then.
		/// </summary>
		public void SyncUI()
		{
			if (Sell0 == 0) {
				_equipsWhiteCheck.sprite2D = null;
			} else {
				_equipsWhiteCheck.sprite2D = Res.SpriteGet("icon42");
			}

			if (Sell1 == 0) {
				_equipsGreenCheck.sprite2D = null;
			} else {
				_equipsGreenCheck.sprite2D = Res.SpriteGet("icon42");
			}

			if (Sell2 == 0) {
				_equipsBlueCheck.sprite2D = null;
			} else {
				_equipsBlueCheck.sprite2D = Res.SpriteGet("icon42");
			}

			if (Sell3 == 0) {
				_equipsPurpleCheck.sprite2D = null;
			} else {
				_equipsPurpleCheck.sprite2D = Res.SpriteGet("icon42");
			}

			if (Sell4 == 0) {
				_equipsNCareerCheck.sprite2D = null;
			} else {
				_equipsNCareerCheck.sprite2D = Res.SpriteGet("icon42");
			}

			if (Chat == 0) {
				_closeChatCheck.sprite2D = null;
			} else {
				_closeChatCheck.sprite2D = Res.SpriteGet("icon42");
			}

			if (Music == 0) {
				_closeMusicCheck.sprite2D = null;
			} else {
				_closeMusicCheck.sprite2D = Res.SpriteGet("icon42");
			}

			if (Sound == 0) {
				_closeSoundCheck.sprite2D = null;
			} else {
				_closeSoundCheck.sprite2D = Res.SpriteGet("icon42");
			}
		}

		/// <summary>
		/// Flips the field named by inType: 0 becomes 1, and any nonzero value becomes 0. For
		/// example, a Sell1 of 2 loaded from CurClient turns into 0 on the first click.
		/// </summary>
		void Check (string inType)
		{
			if (inType == "Sell0") {
				// Each branch matches one key string passed by the triggers built in Initialize.
				if (Sell0 == 0)
					Sell0 = 1;
				else
					Sell0 = 0;
			} else if (inType == "Sell1") {
				if (Sell1 == 0)
					Sell1 = 1;
				else
					Sell1 = 0;
			} else if (inType == "Sell2") {
				if (Sell2 == 0)
					Sell2 = 1;
				else
					Sell2 = 0;
			} else if (inType == "Sell3") {
				if (Sell3 == 0)
					Sell3 = 1;
				else
					Sell3 = 0;
			} else if (inType == "Sell4") {
				if (Sell4 == 0)
					Sell4 = 1;
				else
					Sell4 = 0;
			} else if (inType == "Chat") {
				if (Chat == 0)
					Chat = 1;
				else
					Chat = 0;
			} else if (inType == "Music") {
				if (Music == 0)
					Music = 1;
				else
					Music = 0;
			} else if (inType == "Sound") {
				if (Sound == 0)
					Sound = 1;
				else
					Sound = 0;
			}

			// Redraws after every click, including one whose key matched no branch, in which case
			// nothing changes on screen.
			SyncUI ();
		}
		
		/// <summary>
		/// Copies the current Sell0–Sell4 and Chat into a SaveSettingRQ and sends it. This method
		/// changes no local state, so pressing it twice sends the same values twice.
		/// </summary>
		public void OnSave () {
			SaveSettingRQ _rq = new SaveSettingRQ ();
			_rq.Sell0 = Sell0;
			_rq.Sell1 = Sell1;
			_rq.Sell2 = Sell2;
			_rq.Sell3 = Sell3;
			_rq.Sell4 = Sell4;
			_rq.Chat = Chat;
			_rq.Send (true);
		}

		/// <summary>
		/// Commits the working copy. The Sell and Chat flags go to CurClient, and Music and Sound
		/// go to PlayerPrefs, then the popup closes.
		/// </summary>
		public void OnSucess()
		{
			GameRoot.Instance.CurClient.Sell0 = Sell0;
			GameRoot.Instance.CurClient.Sell1 = Sell1;
			GameRoot.Instance.CurClient.Sell2 = Sell2;
			GameRoot.Instance.CurClient.Sell3 = Sell3;
			GameRoot.Instance.CurClient.Sell4 = Sell4;
			GameRoot.Instance.CurClient.Chat = Chat;

			// Music and Sound are persisted only here. This is why Sync reads them from
			// PlayerPrefs and not from CurClient.
			PlayerPrefs.SetInt ("Music", Music);
			PlayerPrefs.SetInt ("Sound", Sound);

			// Reads the stored Music value back. A value of 1 (the close-music box is checked)
			// stops BgMusic. Any other value starts it only if it is not already playing, so a
			// running track is not restarted. Sound is stored, but no audio is changed for it
			// here.
			if (PlayerPrefs.GetInt ("Music") != 1) {
				if (!GameRoot.Instance.BgMusic.isPlaying) {
					GameRoot.Instance.BgMusic.Play();
				}
			} else {
				GameRoot.Instance.BgMusic.Stop ();
			}

			// Closes only after the values are committed, so a later Showup and Sync read the
			// saved state.
			Close ();
		}
	}
}
