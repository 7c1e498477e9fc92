/*
 * Runs the singleton equipment-reinforce dialog for one equipment slot, identified by _id as a key
 * into CurClient.AllESlots. Show stores the id, fills the EquipIntro preview and calls UpdateCost.
 * UpdateCost writes the next level's bonus, success rate and stone and silver costs from
 * Res.ReinCostInfos, or a max-level notice. The confirm button calls WannaReinforce and sets
 * _flag, and Sync redraws the preview and costs. On Close, if confirm was pressed and the
 * equipment is worn by a hero, a CharInfoUpdateRQ is sent for that hero, and then EquipDetailPop
 * reopens for the same id.
 */
using System;
using System.Linq;
using System.Text;

using Assets.Game.Prototype;
using Assets.Game.Util;
using UnityEngine;

namespace Assets.Game.Component.Popup
{
	public class ReinforcePop : Pop//装备强化
	{
		private static ReinforcePop _instance;

		private UILabel contentLabel;
		private EquipIntro _intro;

		/// <summary>
		/// Key into CurClient.AllESlots, set by Show and read by the confirm button, UpdateCost and
		/// Close.
		/// </summary>
		private int _id;

		private UILabel _ShowAdd;
		/// <summary>
		/// Set to true once confirm is pressed; Close uses it to decide whether to send a character
		/// info refresh.
		/// </summary>
		private bool _flag;

		public static ReinforcePop Instance
		{
			get
			{
				if (_instance != null)
				{
					return _instance;
				}

				_instance = Extension.AddGo(UIRoot.list[0].gameObject, "reinforce", "POP").AddComponent<ReinforcePop>();

				_instance.Initialize();
				return _instance;
			}
		}

		public override void Initialize()
		{
			if (IsInitialize)
			{
				return;
			}

			base.Initialize();

			gameObject.transform.SetPos(0, 0.4f / 10);

			gameObject.AddGo("b", string.Empty).AddUISprite("icon23", 4, new Vector2(0, 0) / 10, new Vector4(48, 48, 48, 48), new Vector2(9.8f, 8) / 10);
			UI2DSprite b = gameObject.AddGo("b", string.Empty).AddUISprite("icon20", 2, new Vector2(0, 0) / 10, new Vector4(30, 30, 30, 30), new Vector2(9.8f, 8) / 10);
			// Shrinks the inner background by 60 by 56 so it sits inside the outer frame of the
			// same nominal size.
			b.width -= 60;
			b.height -= 56;

			UILabel t1 = gameObject.AddGo("title", string.Empty).AddTTLabel(Res.LiTi, 0.03f, new Vector2(0, 3.4f / 10), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
			t1.text = "装备强化";
			t1.gameObject.AddGo("b", string.Empty).AddUISprite("icon58", 4, Vector2.zero, new Vector4(225, 0, 225, 0), new Vector2(0.14f, 0.04f));

			UI2DSprite dandao = gameObject.AddGo("b", string.Empty).AddUISprite("icon19", 18, new Vector2(0, -2) / 10, new Vector4(30, 30, 30, 30), new Vector2(8.2f, 1.8f) / 10);
			dandao.width -= 26;
			dandao.height -= 26;

			dandao.AddCollider<UI2DSprite>();

			contentLabel = gameObject.AddGo("l", string.Empty).AddTTLabel(Res.Msyh, 0.02f, new Vector2(-3.7f, -1.45f) / 10, UIWidget.Pivot.TopLeft);
			contentLabel.overflowMethod = UILabel.Overflow.ResizeHeight;
			// The text width follows the inner background, 200 narrower than it.
			contentLabel.width = b.width - 20 * 10;
			contentLabel.effectStyle = UILabel.Effect.Shadow;
			contentLabel.spacingY = 10;
			contentLabel.text = string.Empty;

			_ShowAdd = gameObject.AddGo("l", string.Empty).AddTTLabel(Res.Msyh, 0.02f, new Vector2(2.26f, 2.66f) / 10, UIWidget.Pivot.TopLeft);
			_ShowAdd.overflowMethod = UILabel.Overflow.ResizeHeight;
			_ShowAdd.width = 200;
			_ShowAdd.effectStyle = UILabel.Effect.Shadow;
			_ShowAdd.spacingY = 10;
			_ShowAdd.text = string.Empty;

			//取消按钮
			UI2DSprite t0 = gameObject.AddGo("b", string.Empty).AddUISprite("icon16", 6, new Vector2(1.6f, -3.4f) / 10, new Vector4(48, 40, 48, 40), new Vector2(0.24f, 0.05f))
				.AddTrigger<UI2DSprite>(new EventDelegate(Close)).AddBtnPunchScale<UI2DSprite>();
			t0.gameObject.AddGo("l", string.Empty).AddUISprite("label58", 8, Vector2.zero);

			//确认按钮
			t0 = gameObject.AddGo("b", string.Empty).AddUISprite("icon15", 6, new Vector2(-1.6f, -3.4f) / 10, new Vector4(48, 40, 48, 40), new Vector2(0.24f, 0.05f))
				.AddTrigger<UI2DSprite>(new EventDelegate(() =>
				{
					GameRoot.Instance.WannaReinforce(_id);
					_flag = true;
				})).AddBtnPunchScale<UI2DSprite>();
			t0.gameObject.AddGo("l", string.Empty).AddUISprite("label60", 8, Vector2.zero);

			_intro = gameObject.AddGo("intro", string.Empty).AddComponent<EquipIntro>() as EquipIntro;
			_intro.Initialize();
			// The wear button is hidden because this dialog only previews the equipment.
			_intro.BtnWear.gameObject.SetActive(false);
			_intro.transform.SetPos(0, 2.1f / 10);

			gameObject.SetActive(false);
		}

		public void Show(int id)
		{
			Showup(false);

			_id = id;

			_intro.SyncEquipChange(0, id);

			UpdateCost();
		}

		/// <summary>
		/// Works one level ahead: with RLevel 3, it shows the SA whose ALv is 4 and the costs from
		/// ReinCostInfos[4]. Any line whose source entry is missing is left out.
		/// </summary>
		void UpdateCost()
		{
			Equip e = GameRoot.Instance.CurClient.AllESlots[_id].Equip;

			int toLevel = e.RLevel + 1;

			SA sa = e.SAttrs.FirstOrDefault(s => s.ALv == toLevel);

			StringBuilder sb = new StringBuilder();
			StringBuilder sbShowAdd = new StringBuilder();

			if (sa != null)
			{
				sb.Append(Res.MColors[MColor.LogNormal]).Append("强化效果:").Append(Res.MColors[MColor.ActiveGreen]).Append(((AID)sa.Id).ToTxt(false)).Append("+").Append(sa.Value).Append("\n");
			}

			if (Res.ReinCostInfos.ContainsKey(toLevel))
			{
				ReinCostInfo ci = Res.ReinCostInfos[toLevel];
				sb.Append(Res.MColors[MColor.LogNormal]).Append("强化成功率:").Append(Res.MColors[MColor.ActiveGreen]).Append(ci.Rate).Append("%").Append("\n");

				if (ci.Stone > 0)
				{
					// Count of the item with Id 17 the player holds; FirstOrDefault gives 0 when
					// there is none.
					int num = GameRoot.Instance.CurClient.Items.Values.Where(p => p.Id == 17).Select(p => p.Count).FirstOrDefault();
					// The cost is scaled by the equipment type's factor and rounded up: Stone 10
					// with a factor of 1.25 gives 12.5, shown as 13.
					sb.Append(Res.MColors[MColor.LogNormal]).Append("玄晶消耗:").Append((int)Mathf.Ceil(1.0f * ci.Stone * e.Type.ToReinArg())).Append("(当前拥有:" + num + ")").Append("\n");
				}

				if (ci.Money > 0)
				{
					sb.Append(Res.MColors[MColor.LogNormal]).Append("银两消耗:").Append((int)Mathf.Ceil(1.0f * ci.Money * e.Type.ToReinArg())).Append("(当前拥有:" + GameRoot.Instance.CurClient.Gold + ")").Append("\n");
				}
			}

			sb.Append(Res.MColors[MColor.InvaildRed]).Append("熔炼/卖出时会返还100%玄晶以及50%银两");

			contentLabel.text = sb.ToString();
			_ShowAdd.text = sbShowAdd.ToString();
			// The max-level check runs after the text is built and overwrites it. Max throws on an
			// empty sequence, so SAttrs must hold at least one entry.
			if (e.RLevel >= e.SAttrs.Max(s => s.ALv)) //等级已达上限
			{
				contentLabel.text = Res.MColors[MColor.InvaildRed] + "已强化至最高等级\n熔炼/卖出时会返还100%玄晶以及50%银两";
				_ShowAdd.text = string.Empty;
			}
		}

		/// <summary>
		/// Rebuilds the preview and cost text for the same _id, for use after the equipment has
		/// changed.
		/// </summary>
		public void Sync()
		{
			_intro.SyncEquipChange(0, _id);

			UpdateCost();
		}

		public override void Close()
		{
			base.Close();

			// With no current client, Close stops here and does not reopen the detail popup.
			if (GameRoot.Instance.CurClient == null)
			{
				return;
			}

			string hId = GameRoot.Instance.CurClient.AllESlots[_id].HId;
			if (_flag && !string.IsNullOrEmpty(hId))
			{
				Message.CharInfoUpdateRQ m = new Message.CharInfoUpdateRQ();
				m.Hid = hId;
				m.Send(false);
			}

			EquipDetailPop.Instance.Show(_id, null, true);
		}
	}
}
