/*
 * Collects the string identifiers for achievements and leaderboards in one static class, so calls
 * such as Social.ReportProgress in EnduranceCompleteUI name a constant instead of repeating a
 * literal. Achievements and leaderboards share one unordered list and are told apart only by the
 * achievement_ or leaderboard_ prefix.
 */
using UnityEngine;

/// <summary>
/// Holds only const fields. C# copies a const value into each assembly that uses it at compile
/// time, so after a value changes, every dependent assembly must be rebuilt to see it.
/// </summary>
public static class GPGSIds
{
    public const string achievement_miscalculation = "ACHIEVEMENT_MISCALCULATION_ID";
    public const string leaderboard_pathfinding = "LEADERBOARD_PATHFINDING_ID";
    public const string leaderboard_knot = "LEADERBOARD_KNOT_ID";
    /// <summary>
    /// The endurance leaderboards come as one remaining-time board and one number-of-moves board
    /// per difficulty. These use frenzied, the English label EnduranceCompleteUI shows for
    /// Difficulty.hard, where the enum says hard.
    /// </summary>
    public const string leaderboard_endurance_frenzied_remaining_time = "LEADERBOARD_ENDURANCE_FRENZIED_REMAINING_TIME_ID";
    public const string leaderboard_steps = "LEADERBOARD_STEPS_ID";
    public const string leaderboard_wings = "LEADERBOARD_WINGS_ID";
    public const string achievement_just_lucky = "ACHIEVEMENT_JUST_LUCKY_ID";
    public const string leaderboard_penrose_ii = "LEADERBOARD_PENROSE_II_ID";
    public const string leaderboard_tipping = "LEADERBOARD_TIPPING_ID";
    public const string leaderboard_endurance_frenzied_no_of_moves = "LEADERBOARD_ENDURANCE_FRENZIED_NO_OF_MOVES_ID";
    public const string achievement_oiled = "ACHIEVEMENT_OILED_ID";
    public const string leaderboard_hexagon = "LEADERBOARD_HEXAGON_ID";
    public const string leaderboard_show_me_the_euro = "LEADERBOARD_SHOW_ME_THE_EURO_ID";
    public const string leaderboard_ribbon = "LEADERBOARD_RIBBON_ID";
    public const string leaderboard_hourglass = "LEADERBOARD_HOURGLASS_ID";
    public const string leaderboard_hidden = "LEADERBOARD_HIDDEN_ID";
    public const string leaderboard_order = "LEADERBOARD_ORDER_ID";
    public const string achievement_survived_a_panic_attack = "ACHIEVEMENT_SURVIVED_A_PANIC_ATTACK_ID";
    public const string leaderboard_hash = "LEADERBOARD_HASH_ID";
    public const string leaderboard_heights = "LEADERBOARD_HEIGHTS_ID";
    public const string achievement_and_jill_came_tumbling_after = "ACHIEVEMENT_AND_JILL_CAME_TUMBLING_AFTER_ID";
    public const string leaderboard_endurance_normal_remaining_time = "LEADERBOARD_ENDURANCE_NORMAL_REMAINING_TIME_ID";
    public const string leaderboard_intersection = "LEADERBOARD_INTERSECTION_ID";
    /// <summary>
    /// Reported by EnduranceCompleteUI.Load when a hard run beats the stored best remaining time.
    /// </summary>
    public const string achievement_calm_under_pressure = "ACHIEVEMENT_CALM_UNDER_PRESSURE_ID";
    public const string leaderboard_endurance_easy_remaining_time = "LEADERBOARD_ENDURANCE_EASY_REMAINING_TIME_ID";
    public const string leaderboard_straightforward = "LEADERBOARD_STRAIGHTFORWARD_ID";
    public const string leaderboard_pizza = "LEADERBOARD_PIZZA_ID";
    public const string leaderboard_the_gap = "LEADERBOARD_THE_GAP_ID";
    public const string leaderboard_decoy = "LEADERBOARD_DECOY_ID";
    /// <summary>
    /// Reported by EnduranceCompleteUI.Load for a completed normal or hard run of at most 449
    /// moves.
    /// </summary>
    public const string achievement_professional_mapper = "ACHIEVEMENT_PROFESSIONAL_MAPPER_ID";
    public const string leaderboard_not_so_simple = "LEADERBOARD_NOT_SO_SIMPLE_ID";
    public const string leaderboard_sequence = "LEADERBOARD_SEQUENCE_ID";
    public const string leaderboard_trapezium = "LEADERBOARD_TRAPEZIUM_ID";
    public const string achievement_dust_to_diamonds = "ACHIEVEMENT_DUST_TO_DIAMONDS_ID";
    public const string achievement_puzzle_enthusiast = "ACHIEVEMENT_PUZZLE_ENTHUSIAST_ID";
    public const string leaderboard_shapeshifter = "LEADERBOARD_SHAPESHIFTER_ID";
    public const string achievement_getting_the_hang_of_it = "ACHIEVEMENT_GETTING_THE_HANG_OF_IT_ID";
    public const string leaderboard_b3081 = "LEADERBOARD_B3081_ID";
    public const string leaderboard_waterval_ii = "LEADERBOARD_WATERVAL_II_ID";
    public const string achievement_hacker = "ACHIEVEMENT_HACKER_ID";
    /// <summary>
    /// Reported when a normal run beats the stored best remaining time.
    /// </summary>
    public const string achievement_normally = "ACHIEVEMENT_NORMALLY_ID";
    public const string leaderboard_waterval = "LEADERBOARD_WATERVAL_ID";
    public const string leaderboard_show_me_the_money = "LEADERBOARD_SHOW_ME_THE_MONEY_ID";
    public const string leaderboard_interlock = "LEADERBOARD_INTERLOCK_ID";
    public const string leaderboard_insignia = "LEADERBOARD_INSIGNIA_ID";
    public const string achievement_treasure = "ACHIEVEMENT_TREASURE_ID";
    /// <summary>
    /// Reported when an easy run beats the stored best remaining time.
    /// </summary>
    public const string achievement_hiker = "ACHIEVEMENT_HIKER_ID";
    public const string achievement_baby_steps = "ACHIEVEMENT_BABY_STEPS_ID";
    public const string leaderboard_endurance_normal_no_of_moves = "LEADERBOARD_ENDURANCE_NORMAL_NO_OF_MOVES_ID";
    public const string leaderboard_sequence_ii = "LEADERBOARD_SEQUENCE_II_ID";
    public const string achievement_spoderman = "ACHIEVEMENT_SPODERMAN_ID";
    public const string leaderboard_falling_down = "LEADERBOARD_FALLING_DOWN_ID";
    public const string leaderboard_bowtie = "LEADERBOARD_BOWTIE_ID";
    public const string leaderboard_blindfolded = "LEADERBOARD_BLINDFOLDED_ID";
    /// <summary>
    /// Easy's number-of-moves board; with the normal and frenzied ones it makes three, one for each
    /// Difficulty value handled in EnduranceCompleteUI.
    /// </summary>
    public const string leaderboard_endurance_easy_no_of_moves = "LEADERBOARD_ENDURANCE_EASY_NO_OF_MOVES_ID";
    public const string leaderboard_penrose = "LEADERBOARD_PENROSE_ID";
    public const string leaderboard_crossroads = "LEADERBOARD_CROSSROADS_ID";
}
