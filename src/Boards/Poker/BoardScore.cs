using BRIREVAN.Events;
using BRIREVAN.Events.Poker;
using BRIREVAN.Players;

namespace BRIREVAN.Boards.Poker
{
    /// <summary>
    /// Scores each hand for the player who owns it: the hand joins the player's hands and adds its
    /// points, (rank + 1) x 100, the weight the computer player gives it.
    /// </summary>
    public class BoardScore : EventHandler
    {
        public override void SubscribeEvents()
        {
            Events.AddListener<BoardHandEvent>(OnBoardHand);
        }

        public override void UnsubscribeEvents()
        {
            Events.RemoveListener<BoardHandEvent>(OnBoardHand);
        }

        protected virtual void OnBoardHand(BoardHandEvent e)
        {
            var player = e.Campaign.Players.Find(p => p.Id == e.Hand.Owner) as Players.Poker.Player;
            if (player == null)
            {
                Log.Error(string.Format("Poker.BoardScore.OnBoardHand() no poker player owns hand {0}", e.Hand));
                return;
            }
            player.Hands.Add(e.Hand.Id);
            player.Score += ((int)e.Hand.Id + 1) * 100;
            Events.Raise(new BoardScoreEvent
            {
                Board = e.Board,
                Campaign = e.Campaign,
                Player = player,
                Score = player.Score
            });
        }
    }
}
