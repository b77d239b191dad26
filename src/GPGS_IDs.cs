/// <summary>
/// Groups five achievement ID strings with three float goals (10 dishes served, 500 money, 15
/// levels won); all are const, so their values cannot change at run time.
/// </summary>
public static class GPGSIds
{
    public const string achievement_win_x_levels = "ACHIEVEMENT_ID_WIN_X_LEVELS";
    public const string achievement_buy_somethins = "ACHIEVEMENT_ID_BUY_SOMETHING";
    public const string achievement_serve_x_dishes = "ACHIEVEMENT_ID_SERVE_X_DISHES";
    public const string achievement_earn_x_money = "ACHIEVEMENT_ID_EARN_X_MONEY";
    public const string achievement_burn_something = "ACHIEVEMENT_ID_BURN_SOMETHING";

    public const float amountOfDishesToServe = 10f;
    public const float moneyToCollect = 500f;
    public const float levelsToWin = 15f;

}
