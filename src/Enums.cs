namespace BrireLor
{
    /// <summary>
    /// The hand or slot a piece of equipment and its techniques belong to.
    /// </summary>
    public enum EquipableArea
    {
        Left,
        Right,
        Ability
    }

    /// <summary>
    /// How well a hit is blocked; StatisticsManager.ReceiveHit reduces damage by it.
    /// </summary>
    public enum ProtectionLevel
    {
        Unprotected,
        Partial,
        Full
    }

    /// <summary>
    /// A group of HUD elements that HUDManager shows and hides together.
    /// </summary>
    public enum HUDGroup
    {
        StatBarArea
    }

    /// <summary>
    /// The device whose bindings InputManager reads.
    /// </summary>
    public enum InputScheme
    {
        Xbox,
        PC
    }

    /// <summary>
    /// Which bindings InputManager routes this frame.
    /// </summary>
    public enum InputState
    {
        World,
        InGameMenu,
        OutGameMenu
    }

    /// <summary>
    /// What a NavigationOption selects.
    /// </summary>
    public enum NavigationButtonType
    {
        None,
        Tab,
        Page,
        Row
    }

    /// <summary>
    /// The kinds of WorldObject: a pickup item, a container or a generic interactable.
    /// </summary>
    public enum WorldObjectType
    {
        Item,
        Container,
        Interactable
    }

    /// <summary>
    /// The kind of damage a hit deals.
    /// </summary>
    public enum DamageType
    {
    }

    /// <summary>
    /// The piece of clothing or armour a hit lands on.
    /// </summary>
    public enum AparrelSlot
    {
    }
}
