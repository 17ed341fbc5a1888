namespace PrefabComponent.Model
{
    /// <summary>
    /// The five slots of a flexible title bar, from left to right.
    /// </summary>
    public enum SlotPosition
    {
        LeftMain = 1,
        LeftSecondary = 2,
        Center = 3,
        RightSecondary = 4,
        RightMain = 5
    }
}
