namespace Assets.Game.Prototype
{
    /// <summary>
    /// Sect of a player, mercenary or equip limit. The numbers are the career digit the server
    /// sends (Player.Career, Equip.Limit) and the first digit of a skill id. GAIB has no text,
    /// portrait or skills anywhere in the client.
    /// </summary>
    public enum CAREER
    {
        MINGJ = 1,
        TANGM = 2,
        WUD = 3,
        GAIB = 4
    }
}
