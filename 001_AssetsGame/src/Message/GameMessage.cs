namespace Assets.Game.Message
{
    /// <summary>
    /// Reply code of the mercenary page: the whole mercenary list, sent after a change that
    /// removes mercenaries (InheritRQ 332). 333 is LearnRQ and 334 the single mercenary update,
    /// so it takes 335.
    /// </summary>
    public enum GameMessage : short
    {
        MercenaryUpdateRP = 335
    }
}
