/// <summary>
/// Holds Google Play Games identifier strings as compile-time constants, one per event or
/// achievement, for use wherever these services take a string id. Because they are const, their
/// values are copied into the code that uses them when it compiles, so changing a value takes
/// effect only after that code is rebuilt.
/// </summary>
public static class GPGSIds
{
    /// <summary>
    /// Constants prefixed event_ name events, and those prefixed achievement_ name achievements.
    /// The two kinds are mixed in no particular order, so look up entries by name rather than by
    /// position.
    /// </summary>
    public const string event_mission_completed__campaign = "PLACEHOLDER_event_mission_completed__campaign";
    public const string achievement_travelled_to_egypt = "PLACEHOLDER_achievement_travelled_to_egypt";
    public const string achievement_oil_sheikh = "PLACEHOLDER_achievement_oil_sheikh";
    public const string event_opened_game = "PLACEHOLDER_event_opened_game";
    public const string achievement_ultimate_collector = "PLACEHOLDER_achievement_ultimate_collector";
    public const string achievement_double_ace = "PLACEHOLDER_achievement_double_ace";
    public const string achievement_test_pilot = "PLACEHOLDER_achievement_test_pilot";
    public const string achievement_demolition_expert = "PLACEHOLDER_achievement_demolition_expert";
    public const string event_campaign_bought = "PLACEHOLDER_event_campaign_bought";
    public const string achievement_warthog_killer = "PLACEHOLDER_achievement_warthog_killer";
    public const string achievement_tank_buster = "PLACEHOLDER_achievement_tank_buster";
    public const string achievement_special_pilot = "PLACEHOLDER_achievement_special_pilot";
    public const string achievement_conquered_egypt = "PLACEHOLDER_achievement_conquered_egypt";
    public const string achievement_drone_killer = "PLACEHOLDER_achievement_drone_killer";
    public const string achievement_elite_korea_conqueror = "PLACEHOLDER_achievement_elite_korea_conqueror";
    public const string achievement_elite_egypt_conqueror = "PLACEHOLDER_achievement_elite_egypt_conqueror";
    public const string achievement_ace = "PLACEHOLDER_achievement_ace";
    public const string achievement_triple_ace = "PLACEHOLDER_achievement_triple_ace";
    public const string achievement_annihilator = "PLACEHOLDER_achievement_annihilator";
    public const string achievement_elite_special_pilot = "PLACEHOLDER_achievement_elite_special_pilot";
    /// <summary>
    /// In the mission-completed event names, a double underscore separates the event from the
    /// mission kind: campaign, free flight or survival.
    /// </summary>
    public const string event_mission_completed__free_flight = "PLACEHOLDER_event_mission_completed__free_flight";
    public const string achievement_first_steps = "PLACEHOLDER_achievement_first_steps";
    public const string achievement_collector = "PLACEHOLDER_achievement_collector";
    public const string achievement_shipwreck = "PLACEHOLDER_achievement_shipwreck";
    public const string achievement_elite_advanced_pilot = "PLACEHOLDER_achievement_elite_advanced_pilot";
    public const string achievement_one_thousand_deaths = "PLACEHOLDER_achievement_one_thousand_deaths";
    /// <summary>
    /// Purchase events here and campaign_bought above use the same event_ prefix as the mission
    /// events.
    /// </summary>
    public const string event_airplane_bought = "PLACEHOLDER_event_airplane_bought";
    public const string achievement_survivalist = "PLACEHOLDER_achievement_survivalist";
    public const string achievement_getting_the_hang = "PLACEHOLDER_achievement_getting_the_hang";
    public const string achievement_conquered_korea = "PLACEHOLDER_achievement_conquered_korea";
    public const string event_mission_completed__survival = "PLACEHOLDER_event_mission_completed__survival";
    public const string achievement_advanced_pilot = "PLACEHOLDER_achievement_advanced_pilot";
    public const string achievement_stealth_killer = "PLACEHOLDER_achievement_stealth_killer";
}
