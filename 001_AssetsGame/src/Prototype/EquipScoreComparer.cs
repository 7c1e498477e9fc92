/*
 * Orders equipment slots best first: more secondary attributes win, ties go to the higher
 * enhancement Level, and then to the higher Score.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Game.Prototype
{
    public class EquipScoreComparer:Comparer<ESlot>
    {
        override public int Compare(ESlot x, ESlot y)
        {
            // t stays 0 only when all three keys are equal. For example, x with 3 VA entries
            // against y with 2 gives -1, so x sorts ahead. Both slots need an Equip with VA set.
            int t = 0;
            if(x.Equip.VA.Count < y.Equip.VA.Count)
            {
                t = 1;
            }
            else if(x.Equip.VA.Count > y.Equip.VA.Count)
            {
                t = -1;
            }
            else if(x.Equip.Level < y.Equip.Level)
            {
                t = 1;
            }
            else if(x.Equip.Level > y.Equip.Level)
            {
                t = -1;
            }
            else if(x.Equip.Score < y.Equip.Score)
            {
                t = 1;
            }
            else if(x.Equip.Score > y.Equip.Score)
            {
                t = -1;
            }
            return t;
        }
    }
}
