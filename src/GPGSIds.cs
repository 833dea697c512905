/// <summary>
/// Holds 29 achievement identifier strings as public constants in a static class, so they are
/// reached as GPGSIds.achievement_name with no instance. Each field name is a lowercase
/// achievement_ name, and its value is the matching uppercase ACHIEVEMENT_ID_ string. Because the
/// fields are const, the C# compiler copies their values into every call site at build time. Code
/// in another assembly keeps the old string until that assembly is rebuilt. Renaming a field breaks
/// any caller that refers to it by name, while changing a value only changes which ID is sent.
/// </summary>
public static class GPGSIds
{
    public const string achievement_end_of_the_beginning = "ACHIEVEMENT_ID_END_OF_THE_BEGINNING";
    public const string achievement_jumptastic = "ACHIEVEMENT_ID_JUMPTASTIC";
    public const string achievement_master_collector = "ACHIEVEMENT_ID_MASTER_COLLECTOR";
    public const string achievement_task_overlord = "ACHIEVEMENT_ID_TASK_OVERLORD";
    public const string achievement_spender = "ACHIEVEMENT_ID_SPENDER";
    public const string achievement_looter = "ACHIEVEMENT_ID_LOOTER";
    public const string achievement_this_seems_familiar = "ACHIEVEMENT_ID_THIS_SEEMS_FAMILIAR";
    public const string achievement_u_done_did_it = "ACHIEVEMENT_ID_U_DONE_DID_IT";
    public const string achievement_meet_your_maker = "ACHIEVEMENT_ID_MEET_YOUR_MAKER";
    public const string achievement_rocketry = "ACHIEVEMENT_ID_ROCKETRY";
    public const string achievement_jump_forrest_jump = "ACHIEVEMENT_ID_JUMP_FORREST_JUMP";
    public const string achievement_task_master = "ACHIEVEMENT_ID_TASK_MASTER";
    public const string achievement_overpowered = "ACHIEVEMENT_ID_OVERPOWERED";
    public const string achievement_devs_intervention = "ACHIEVEMENT_ID_DEVS_INTERVENTION";
    public const string achievement_toast = "ACHIEVEMENT_ID_TOAST";
    public const string achievement_repeater = "ACHIEVEMENT_ID_REPEATER";
    public const string achievement_making_progress = "ACHIEVEMENT_ID_MAKING_PROGRESS";
    public const string achievement_been_there_done_that = "ACHIEVEMENT_ID_BEEN_THERE_DONE_THAT";
    public const string achievement_shopping_day = "ACHIEVEMENT_ID_SHOPPING_DAY";
    public const string achievement_scavenger = "ACHIEVEMENT_ID_SCAVENGER";
    public const string achievement_getting_there = "ACHIEVEMENT_ID_GETTING_THERE";
    public const string achievement_resilient = "ACHIEVEMENT_ID_RESILIENT";
    public const string achievement_space_merchant = "ACHIEVEMENT_ID_SPACE_MERCHANT";
    public const string achievement_orbit_mathematics = "ACHIEVEMENT_ID_ORBIT_MATHEMATICS";
    public const string achievement_task_novice = "ACHIEVEMENT_ID_TASK_NOVICE";
    public const string achievement_trickster = "ACHIEVEMENT_ID_TRICKSTER";
    public const string achievement_jumpocalypse = "ACHIEVEMENT_ID_JUMPOCALYPSE";
    public const string achievement_powered_up = "ACHIEVEMENT_ID_POWERED_UP";
    public const string achievement_never_give_up = "ACHIEVEMENT_ID_NEVER_GIVE_UP";
}
