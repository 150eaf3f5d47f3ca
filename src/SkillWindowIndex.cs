/// <summary>
/// Make-skill indices into gameManager.pcSkillLevel (src/UI_AnvilWorkbench.cs:839-933).
/// pcSkillLevel indices 0, 1, 4-7 and 18-24 are other skills read as plain numbers, so the ten
/// make skills take the run 8-17. This agrees with the plain numbers the same method uses for
/// rows of the same kind: [12] read as make_armhead_lv and [13] as make_armfoot_lv
/// (src/UI_AnvilWorkbench.cs:901, 907), [10] a make skill (:893).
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
