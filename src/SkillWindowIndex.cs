/// <summary>
/// Make-skill indices into gameManager.pcSkillLevel (src/UI_AnvilWorkbench.cs:839-933).
/// pcSkillLevel indices 0, 1, 4-7 and 18-24 are other skills read as plain numbers, so the ten
/// make skills take the run 8-17. UI_AnvilWorkbench reads ARMHEAD_MAKE and ARMFOOT_MAKE by
/// these names, and [10] as a make skill.
/// </summary>
public enum SkillWindowIndex
{
    WEAPON_MAKE = 8,
    SHIELD_MAKE = 9,
    HELMET_MAKE = 10,
    ROBE_MAKE = 11,
    ARMHEAD_MAKE = 12,
    ARMFOOT_MAKE = 13,
    ARMLESS_MAKE = 14,
    HEL_MAKE = 15,
    STORMPEAK_MAKE = 16,
    NIXCREVASSE_MAKE = 17,
}
