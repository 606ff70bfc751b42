/*
 * Names leaderboard scopes, numbered in steps of one hundred from zero.
 */
namespace BRIREVAN.Leaderboards
{
    public enum LeaderboardKind
    {
        Local = 0,
        Global = 100,
        Friends = 200,
        GlobalMe = 300
    }
}
