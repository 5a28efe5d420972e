/*
 * Stands for the person at the window: Turn makes no choice, only counts the turn and returns the
 * play type the window stored in LastPlayType.
 */
namespace LiarsDice
{
    public class HumanPlayer : Player
    {
        private int lastPlayType;
        public HumanPlayer(string name) : base(name) {}

        public int LastPlayType
        {
            get { return this.lastPlayType; }
            set { this.lastPlayType = value; }
        }
        public override int Turn(GameSession session)
        {
            session.TurnsPlayed++;
            return this.lastPlayType;
        }
    }
}
