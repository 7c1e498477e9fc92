namespace Assets.Game.Prototype
{
    /// <summary>
    /// Equipment slot kind, in the order of the ten character slots. It travels as a number in
    /// Equip.Type and keys CombatUnit.ESlots; 0 is left for an equip without a type.
    /// </summary>
    public enum EQUIP_TYPE
    {
        MAIN_HAND = 1,
        OFF_HAND = 2,
        HELMET = 3,
        CLOTH = 4,
        BRACER = 5,
        LEGGING = 6,
        SHOE = 7,
        ACCESSORY = 8,
        RING = 9,
        NECKLACE = 10
    }
}
