/*
 * Board component deriving from BehaviourBase that declares no members.
 */
namespace BRIREVAN.Boards
{
    public class BoardNetworkManager : BehaviourBase
    {

    }
}
