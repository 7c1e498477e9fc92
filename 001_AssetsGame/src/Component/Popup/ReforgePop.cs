/*
 * Runs the smelting popup, a singleton built once on first access that holds six equipment slots
 * and a running list of the chosen slot ids. Each on-screen EquipCell is paired with a local ESlot
 * whose Id is -1 when empty. AutoChose, ChoseEquip, SelectEquip, ClearCell and Clear all change
 * the slots and Ids together, and every refill sets the cell tap to open EquipChangeReforgePop.
 * The confirm button hands Ids to GameRoot.Instance.WannaReforge. Show refreshes the smelting
 * value and then empties every slot, so choices never carry over between openings.
 */
using Assets.Game.Component.Page;
using Assets.Game.Prototype;
using Assets.Game.Util;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Game.Component.Popup
{
	public class ReforgePop : Pop//熔炼
	{
		/// <summary>
		/// Candidate slots, rebuilt from scratch on each AutoChose call.
		/// </summary>
		private List<ESlot> _cand = new List<ESlot>();//自动选择
		/// <summary>
		/// Chosen slot ids; the confirm lambda reads this field when clicked, so it sends whatever
		/// is chosen at that moment. Each Add is guarded by Contains, so ids stay unique.
		/// </summary>
		public List<int> Ids = new List<int>();//待熔炼装备list

		private static ReforgePop _instance;

		public UILabel ulReforgeValue;

		/// <summary>
		/// Six slot records where the list index is the on-screen position, filled in by
		/// Initialize.
		/// </summary>
		private List<ESlot> _ESlots = new List<ESlot>();
		private List<EquipCell> _cells = new List<EquipCell>();

		/// <summary>
		/// On first access creates a "reforge" object under the first UIRoot, runs Initialize and
		/// caches the result; later calls return the cached popup.
		/// </summary>
		public static ReforgePop Instance
		{
			get
			{
				if (_instance != null)
				{
					return _instance;
				}

				_instance = UIRoot.list[0].gameObject.AddGo("reforge", "POP").AddComponent<ReforgePop>() as ReforgePop;

				_instance.Initialize();
				return _instance;
			}
		}

		/// <summary>
		/// The IsInitialize guard makes repeat calls do nothing, so the UI tree is built only once.
		/// </summary>
		public override void Initialize()
		{
			if (IsInitialize)
			{
				return;
			}

			base.Initialize();

			UI2DSprite b = gameObject.AddGo("b", string.Empty).AddBGSprite("reforge", 2, new Vector2(0, 0.6f / 10));

			UILabel t1 = gameObject.AddGo("title", string.Empty).AddTTLabel(Res.LiTi, 0.03f, new Vector2(0, 4 / 10f), UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Automatic, UIWidget.Pivot.Center);
			t1.text = "熔  炼";
			t1.gameObject.AddGo("b", string.Empty).AddUISprite("icon58", 4, Vector2.zero, new Vector4(225, 0, 225, 0), new Vector2(0.14f, 0.04f));

			//右上角关闭按钮
			gameObject.AddGo("close", string.Empty).AddUISprite("icon41", 4, new Vector2(4, 4.1f) / 10f)
				.AddTrigger<UI2DSprite>(new EventDelegate(Close), new Vector2(100, 100)).AddBtnPunchScale<UI2DSprite>();

			//自动选择按钮
			UI2DSprite t0 = gameObject.AddGo("b", string.Empty).AddUISprite("icon16", 6, new Vector2(-2, -2.4f) / 10f, new Vector4(48, 40, 48, 40), new Vector2(0.24f, 0.05f))
								.AddTrigger<UI2DSprite>(new EventDelegate(AutoChose)).AddBtnPunchScale<UI2DSprite>();
			t0.gameObject.AddGo("l", string.Empty).AddUISprite("label42", 8, Vector2.zero);

			//确认按钮
			t0 = gameObject.AddGo("b", string.Empty).AddUISprite("icon16", 6, new Vector2(2, -2.4f) / 10f, new Vector4(48, 40, 48, 40), new Vector2(0.24f, 0.05f))
				.AddTrigger<UI2DSprite>(new EventDelegate(() => GameRoot.Instance.WannaReforge(Ids))).AddBtnPunchScale<UI2DSprite>();
			t0.gameObject.AddGo("l", string.Empty).AddUISprite("label26", 8, Vector2.zero);

			//熔炼值
			UI2DSprite r0 = gameObject.AddGo("Go", string.Empty).AddUISprite("icon55", 10, new Vector2(0, 3.2f / 10));
			// Ties the bar width to the background width; 80 / 2 is integer math, so the bar is 40
			// narrower.
			r0.width = b.width - 80 / 2;
			GameObject go = r0.gameObject.AddGo("Go", string.Empty);
			go.AddUISprite("label43", 12, new Vector2(-2.8f, 0) / 10);
			ulReforgeValue = go.AddGo("Go", string.Empty).AddBMLabel("f2", 0.014f, new Vector2(1.1f, 0.014f) / 10, UILabel.Overflow.ResizeFreely, NGUIText.Alignment.Left, UIWidget.Pivot.Left);
			ulReforgeValue.text = "0";
			//查看明细按钮
			r0 = r0.gameObject.AddGo("b", string.Empty).AddUISprite("icon15", 14, new Vector2(2, 0) / 10, new Vector4(48, 40, 48, 40), new Vector2(0.24f, 0.05f))
								.AddTrigger<UI2DSprite>(new EventDelegate(() => ForgePop.Instance.Show())).AddBtnPunchScale<UI2DSprite>();
			r0.gameObject.AddGo("l", string.Empty).AddUISprite("label51", 16, Vector2.zero);

			//装备槽
			for (int i = 0; i < 6; i++)
			{
				ESlot o = new ESlot();
				_ESlots.Add(o);
			}

			// Cells start with a blank Equip and an empty delegate; Clear, called from Show,
			// attaches the real tap handler.
			EquipCell cell = gameObject.AddGo("c0", string.Empty).AddComponent<EquipCell>();
			cell.Initialize();
			cell.Sync(new Equip(), new EventDelegate());
			cell.transform.SetPos(-2.6f / 10, 2.4f / 10);
			_ESlots[0].Id = -1;
			_ESlots[0].Cell = cell;

			cell = gameObject.AddGo("c1", string.Empty).AddComponent<EquipCell>();
			cell.Initialize();
			cell.Sync(new Equip(), new EventDelegate());
			cell.transform.SetPos(2.6f / 10, 2.4f / 10);
			_ESlots[1].Id = -1;
			_ESlots[1].Cell = cell;

			cell = gameObject.AddGo("c2", string.Empty).AddComponent<EquipCell>();
			cell.Initialize();
			cell.Sync(new Equip(), new EventDelegate());
			cell.transform.SetPos(-2.6f / 10, 0.8f / 10);
			_ESlots[2].Id = -1;
			_ESlots[2].Cell = cell;

			cell = gameObject.AddGo("c3", string.Empty).AddComponent<EquipCell>();
			cell.Initialize();
			cell.Sync(new Equip(), new EventDelegate());
			cell.transform.SetPos(2.6f / 10, 0.8f / 10);
			_ESlots[3].Id = -1;
			_ESlots[3].Cell = cell;

			cell = gameObject.AddGo("c4", string.Empty).AddComponent<EquipCell>();
			cell.Initialize();
			cell.Sync(new Equip(), new EventDelegate());
			cell.transform.SetPos(-2.6f / 10, -0.8f / 10);
			_ESlots[4].Id = -1;
			_ESlots[4].Cell = cell;

			cell = gameObject.AddGo("c5", string.Empty).AddComponent<EquipCell>();
			cell.Initialize();
			cell.Sync(new Equip(), new EventDelegate());
			cell.transform.SetPos(2.6f / 10, -0.8f / 10);
			_ESlots[5].Id = -1;
			_ESlots[5].Cell = cell;

			_cells.Add(_ESlots[0].Cell);
			_cells.Add(_ESlots[1].Cell);
			_cells.Add(_ESlots[2].Cell);
			_cells.Add(_ESlots[3].Cell);
			_cells.Add(_ESlots[4].Cell);
			_cells.Add(_ESlots[5].Cell);

			// Stays hidden until Show.
			gameObject.SetActive(false);
		}

		public void Show()
		{
			Showup();

			this.AddShowEffect((Vector2)Assets.Game.Component.Page.MainPage.Instance.gOReforge.transform.position);

			// Refreshes the value label first, then empties all slots and Ids.
			Syn();
			Clear();
		}

		public override void Close()
		{
			base.Close();

			gameObject.SetActive(true);

			this.AddCloseEffect((Vector2)Assets.Game.Component.Page.MainPage.Instance.gOReforge.transform.position);
		}

		public void Syn()
		{
			// Shows the smelting value stored on the current client's Self.
			ulReforgeValue.text = GameRoot.Instance.CurClient.Self.ReforgeValue.ToString();
		}

		/// <summary>
		/// Empties Ids and resets all six slots to Id -1 with a blank Equip, reactivating each
		/// cell.
		/// </summary>
		public void Clear()
		{
			Ids.Clear();
			for (int i = 0; i < 6; i++)
			{
				_ESlots[i].Id = -1;
				_ESlots[i].Equip = new Equip();
				_ESlots[i].Cell.Sync(_ESlots[i].Equip, new EventDelegate(() => EquipChangeReforgePop.Instance.ShowReforge()));
				_ESlots[i].Cell.gameObject.SetActive(true);
			}
		}

		/// <summary>
		/// Indexes outside 0..5 are ignored. The given id is removed from Ids whether or not that
		/// slot actually holds it.
		/// </summary>
		public void ClearCell(int inIndex, int inESlotId)
		{
			if (inIndex < 0 || inIndex > 5)
			{
				return;
			}

			if (Ids.Contains(inESlotId))
			{
				Ids.Remove(inESlotId);
			}
			_ESlots[inIndex].Id = -1;
			_ESlots[inIndex].Equip = new Equip();
			_ESlots[inIndex].Cell.Sync(_ESlots[inIndex].Equip, new EventDelegate(() => EquipChangeReforgePop.Instance.ShowReforge()));
			_ESlots[inIndex].Cell.gameObject.SetActive(true);
		}

		public void AutoChose()
		{
			// Candidates are slots whose HId is null or empty and whose Equip.Eid is above 1000.
			_cand = GameRoot.Instance.CurClient.AllESlots.Values.Where(s => (string.IsNullOrEmpty(s.HId) && s.Equip.Eid > 1000)).ToList();

			_cand.Sort(new EquipScoreComparer());

			// Reversing after the comparer sort puts the comparer's last items first. With 8
			// candidates, the first six after reversal fill slots 0-5; with 3 candidates, slots
			// 3-5 are reset to empty.
			_cand.Reverse();

			Ids.Clear();
			for (int i = 0; i < 6; i++)
			{
				if (i < _cand.Count)
				{
					ESlot s = _cand[i];

					if (!Ids.Contains(s.Id))
					{
						Ids.Add(s.Id);
					}

					_ESlots[i].Id = s.Id;
					_ESlots[i].Equip = s.Equip;
					_ESlots[i].Cell.Sync(_ESlots[i].Equip, new EventDelegate(() => EquipChangeReforgePop.Instance.ShowReforge()));
				}
				else
				{
					_ESlots[i].Id = -1;
					_ESlots[i].Equip = new Equip();
					_ESlots[i].Cell.Sync(_ESlots[i].Equip, new EventDelegate(() => EquipChangeReforgePop.Instance.ShowReforge()));
				}
			}
		}

		/// <summary>
		/// Replaces the slot at position inIndex. A new id of 0 or less only removes the old id and
		/// empties the slot; otherwise the new slot is looked up in AllESlots and copied in.
		/// </summary>
		public void ChoseEquip(int inIndex, int inOldESlotId, int inNewESlotId)
		{
			ESlot s = _ESlots[inIndex];
			EquipCell cell = s.Cell;

			ESlot newS = inNewESlotId > 0 ? GameRoot.Instance.CurClient.AllESlots[inNewESlotId] : null;

			if (Ids.Contains(inOldESlotId))
			{
				Ids.Remove(inOldESlotId);
			}

			if (inNewESlotId <= 0)
			{
				s.Id = -1;
				s.Equip = new Equip();
				cell.Sync(s.Equip, new EventDelegate(() => EquipChangeReforgePop.Instance.ShowReforge()));
				return;
			}

			if (!Ids.Contains(newS.Id))
			{
				Ids.Add(newS.Id);
			}

			s.Id = newS.Id;
			s.Equip = newS.Equip;
			s.Cell.Sync(s.Equip, new EventDelegate(() => EquipChangeReforgePop.Instance.ShowReforge()));
		}

		/// <summary>
		/// Toggles one slot id. If it is already chosen, it is removed and the slot holding it is
		/// emptied. If not, it is added and placed in the first slot whose Id is below 0. Either
		/// way, EquipChangeReforgePop is resynced at the end.
		/// </summary>
		public void SelectEquip(int inNewESlotId)
		{
			if (Ids.Contains(inNewESlotId))
			{
				Ids.Remove(inNewESlotId);
				for (int i = 0; i < 6; i++)
				{
					ESlot s = _ESlots[i];
					if (s.Id == inNewESlotId)
					{
						s.Id = -1;
						s.Equip = new Equip();
						s.Cell.Sync(s.Equip, new EventDelegate(() => EquipChangeReforgePop.Instance.ShowReforge()));
						break;
					}
				}

			}
			else
			{
				Ids.Add(inNewESlotId);
				for (int i = 0; i < 6; i++)
				{
					ESlot s = _ESlots[i];
					ESlot newS = GameRoot.Instance.CurClient.AllESlots[inNewESlotId];
					if (s.Id < 0)
					{
						s.Id = newS.Id;
						s.Equip = newS.Equip;
						s.Cell.Sync(s.Equip, new EventDelegate(() => EquipChangeReforgePop.Instance.ShowReforge()));
						break;
					}
				}
			}

			EquipChangeReforgePop.Instance.Sync();
		}
	}
}
