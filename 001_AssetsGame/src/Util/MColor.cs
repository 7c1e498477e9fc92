namespace Assets.Game.Util
{
    /// <summary>
    /// Keys of Res.MColors, the NGUI colour tags of the texts. Q0 to Q4 are the quality tiers.
    /// </summary>
    public enum MColor
    {
        Q0,
        Q1,
        Q2,
        Q3,
        Q4,
        LogNormal,
        LogGold,
        ActiveGreen,
        InactiveGrey,
        InvaildRed,
        EquipGreen,
        EquipRed,
        EquipScore,
        EquipTag
    }
}
