using Assets.Game.Prototype;

namespace Assets.Game.Util
{
    /// <summary>
    /// One row of the config's equipPops table; Res.EquipPops keeps flag by id.
    /// </summary>
    public class EquipPops
    {
        public AID id { get; set; }

        public bool flag { get; set; }
    }
}
