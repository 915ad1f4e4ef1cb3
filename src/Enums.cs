/// <summary>
/// How a hut works; ObjectKeys maps each value to its config string.
/// </summary>
public enum HutType
{
    decorative,
    producing,
    producingInfluence
}

/// <summary>
/// Resources in the stock; nothing marks a hut that produces none.
/// </summary>
public enum ResourceName
{
    nothing,
    wood,
    stone,
    iron,
    meat,
    leather,
    fish,
    influence
}

public enum HutName
{
    fishHut,
    ironHut,
    meatHut,
    leatherHut,
    stoneHut,
    tower,
    stockade,
    woodHut,
    yarlHut
}

/// <summary>
/// What an upgrade raises: none for huts with a single upgrade.
/// </summary>
public enum UpgradeType
{
    none,
    rate,
    capacity
}
