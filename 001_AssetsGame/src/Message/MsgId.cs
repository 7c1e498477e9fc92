namespace Assets.Game.Message
{
    /// <summary>
    /// Reply codes of the combat page. A normal or boss fight (Combat1RQ 301) and a quick fight
    /// (QuickCombatRQ 303) are answered one above the request; a fight with a player comes back
    /// on 307, the free code after the equip change pair 305/306.
    /// </summary>
    public enum MsgId : short
    {
        S2C_COM1 = 302,
        S2C_QUICKCOM = 304,
        S2C_PVP1 = 307
    }
}
