namespace Assets.Game.Prototype
{
    /// <summary>
    /// Sent as a number in NewPlayerRQ; portraits are named c{career}{gender}, with c10 female and
    /// c11 male.
    /// </summary>
    public enum GENDER
    {
        FEMALE = 0,
        MALE = 1
    }
}
