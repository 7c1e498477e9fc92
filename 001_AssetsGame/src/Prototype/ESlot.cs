/*
 * Binds one equipment slot's data to an optional on-screen EquipCell. Setting Equip, or binding
 * Cell, pushes the current Equip into the cell along with a click handler. A click then opens a
 * popup chosen by the Eid range. A new slot starts with a placeholder Equip whose Eid is -1, which
 * OnCellClick treats as empty.
 */
using MsgPack.Serialization;
using Assets.Game.Component;
using Assets.Game.Component.Popup;

namespace Assets.Game.Prototype
{
    /// <summary>
    /// 装备栏		                       
    /// </summary>
    public class ESlot
    {
        [MessagePackMember(0)]
        public int Id 
        { get; set; }

        [MessagePackMember(1)]
        public string HId//服务器标识
        { get; set; }

        public Equip _equip;
        [MessagePackMember(2)]
        public Equip Equip
        {
            // Every assignment through this setter refreshes a bound cell; while no cell is bound,
            // only the field changes.
            set
            {
                _equip = value;
                if (Cell == null) return;
                Cell.Sync(Equip, new EventDelegate(OnCellClick));
            }
            get { return _equip; }
        }

        public EquipCell _cell;
        public EquipCell Cell
        {
            // Only the first assignment takes effect, and later ones are ignored, so a slot stays
            // tied to its first cell. The cell is initialized before it is stored and synced.
            set
            {
                if (_cell != null)
                    return;
                value.Initialize();
                _cell = value;
                _cell.Sync(Equip, new EventDelegate(OnCellClick));
            }
            get { return _cell; }
        }

        public ESlot()
        {
            _equip = new Equip() { Eid = -1 };
        }

        public void OnCellClick()
        {
            // An Eid below 0 is the empty placeholder. Eids from 0 to 999 open the change popup,
            // and 1000 or more opens the detail popup; for example, Eid 1200 shows details for
            // this slot's Id.
            if (Equip.Eid < 0)
                return;
            if (Equip.Eid < 1000)
            {
                //游戏装备提示
                EquipChangePop.Instance.ShowEquipChange(Id);
            }
            else
            {
                //游戏装备详细
                EquipDetailPop.Instance.Show(Id, null, true); 
            }
            // Clears the new-item mark after either popup opens. It uses _cell directly, so this
            // relies on a cell already being bound.
            _cell.IsEquipNew = false;
        }
    }
}
