/*
 * Checks the dice game's rules through a GameSession built from a player count: the starting seats
 * and dice, the computer's opening bid, its raise and its call, the human's turn, counting faces
 * and removing a die, starting the next round, and turn order. Each test sets up state by writing
 * public session and player fields directly, such as the current seat, the last bidder, its bid
 * quantity and face, and the turns played. It then calls Turn, reset or NextPlayer and asserts on
 * the result. Tests whose outcome depends on random dice repeat twenty times.
 */
using System.Collections.Generic;
using System.Linq;
using LiarsDice;
using Xunit;

namespace LiarsDice.Tests
{
    public class RulesTests
    {
        // Puts a computer player in the current seat, as ShowAllDice does when it moves the turn.
        private static Player SeatComputer(GameSession session)
        {
            // Takes the first seat whose player is not a HumanPlayer; the seating test shows that
            // exactly one human is seated, so any game of two or more players has a computer seat.
            session.CurrentPlayerIndex = session.Players.FindIndex(p => !(p is HumanPlayer));
            return session.CurrentPlayer();
        }

        [Theory]
        [InlineData(2)]
        [InlineData(6)]
        public void BeginSeatsPlayersWithOneHumanAndFiveDiceEach(int numPlayers)
        {
            GameSession session = new GameSession(numPlayers);

            Assert.Equal(numPlayers, session.Players.Count);
            Assert.Equal(numPlayers, session.Players.Select(p => p.Name).Distinct().Count());
            HumanPlayer human = Assert.Single(session.Players.OfType<HumanPlayer>());
            Assert.Equal("You", human.Name);
            Assert.All(session.Players, p =>
            {
                Assert.Equal(5, p.Dice.Values.Count);
                Assert.All(p.Dice.Values, v => Assert.InRange(v, 1, 6));
            });
            Assert.Equal(0, session.CurrentPlayerIndex);
            // The last seat counts as the player from the last turn, so seat 0 opens with seat 5
            // as its predecessor in a six-player game.
            Assert.Same(session.Players[numPlayers - 1], session.PlayerFromLastTurn);
        }

        [Fact]
        public void ComputerOpensTheRoundWithAFaceItHolds()
        {
            // Repeated, since the opening bid picks at random between the lowest and the most
            // frequent face held.
            for (int i = 0; i < 20; i++)
            {
                GameSession session = new GameSession(2);
                Player computer = SeatComputer(session);

                Assert.Equal(Player.BID, session.CurrentPlayer().Turn(session));
                // Frequency is indexed by face, so this is how many dice of the bid face the
                // bidder holds itself; the bid must claim at least that many.
                int held = computer.Dice.Frequency()[computer.LastValue];
                Assert.True(held > 0);
                Assert.True(computer.LastQuantity >= held);
                // Turn counts the computer's move, taking TurnsPlayed from 0 to 1.
                Assert.Equal(1, session.TurnsPlayed);
            }
        }

        [Fact]
        public void ComputerRaisesALaterBid()
        {
            for (int i = 0; i < 20; i++)
            {
                GameSession session = new GameSession(2);
                Player computer = SeatComputer(session);
                // Sets up an earlier bid of 1x3 by the human, and TurnsPlayed of 1 shows the round
                // has already been opened.
                session.PlayerFromLastTurn = session.HumanPlayer();
                session.PlayerFromLastTurn.LastQuantity = 1;
                session.PlayerFromLastTurn.LastValue = 3;
                session.TurnsPlayed = 1;

                Assert.Equal(Player.BID, session.CurrentPlayer().Turn(session));
                // A raise is a higher quantity, or the same quantity with a higher face: 2x1 or
                // 1x4 passes, while 1x2 fails.
                Assert.True(computer.LastQuantity > 1 || (computer.LastQuantity == 1 && computer.LastValue > 3),
                    $"{computer.LastQuantity}x{computer.LastValue} does not raise 1x3");
            }
        }

        [Fact]
        public void ComputerCallsABidOfEveryDieFromTheThirdTurn()
        {
            GameSession session = new GameSession(3);
            SeatComputer(session);
            // The bid claims every die on the table (three players with five dice each gives 15),
            // all of face 2; from the third turn the computer must call it.
            session.PlayerFromLastTurn.LastQuantity = session.TotalDiceOnTable();
            session.PlayerFromLastTurn.LastValue = 2;
            session.TurnsPlayed = 2;

            Assert.Equal(Player.CALL, session.CurrentPlayer().Turn(session));
        }

        [Fact]
        public void HumanTurnReturnsThePlayTheClickSet()
        {
            GameSession session = new GameSession(2);
            HumanPlayer human = session.HumanPlayer();

            human.LastPlayType = Player.BID;
            Assert.Equal(Player.BID, human.Turn(session));
            human.LastPlayType = Player.CALL;
            Assert.Equal(Player.CALL, human.Turn(session));
            // Turn counts the human's turns too, so the two calls leave TurnsPlayed at 2.
            Assert.Equal(2, session.TurnsPlayed);
        }

        [Fact]
        public void ShowDiceCountsFacesAcrossPlayersAndRemovesADie()
        {
            Dice first = new Dice(0) { Values = new List<int> { 1, 3, 3 } };
            Dice second = new Dice(0) { Values = new List<int> { 3, 6 } };

            int[] frequency = Dice.FrequencyFromAllDice(new List<Dice> { first, second });
            // Index 0 is an empty slot for the unused face; faces 1, 3 and 6 appear 1, 3 and 1
            // times across both hands.
            Assert.Equal(new[] { 0, 1, 0, 3, 0, 0, 1 }, frequency);

            // RemoveADice returns the count that remains, 3 down to 2, and here one of the two 3s
            // is removed.
            Assert.Equal(2, first.RemoveADice());
            Assert.Equal(new[] { 1, 3 }, first.Values);
        }

        [Fact]
        public void NextRoundRerollsRemainingDiceAndClearsBids()
        {
            GameSession session = new GameSession(3);
            // Seat 0 loses a die before the round ends, so the counts after reset are 4, 5 and 5:
            // reset keeps each player's number of dice and only re-rolls them.
            session.Players[0].Dice.RemoveADice();
            foreach (Player p in session.Players)
            {
                // Face 0 is never rolled, so any 0 left shows a die that was not re-rolled.
                p.Dice.Values = Enumerable.Repeat(0, p.Dice.Values.Count).ToList();
                p.LastQuantity = 4;
                p.LastValue = 5;
            }
            session.TurnsPlayed = 3;
            session.SessionActive = false;

            // reset sets every bid back to quantity 0 of face 1, sets the turn count to zero and
            // makes the session active again.
            session.reset();

            Assert.Equal(new[] { 4, 5, 5 }, session.Players.Select(p => p.Dice.Values.Count));
            Assert.All(session.Players, p =>
            {
                Assert.All(p.Dice.Values, v => Assert.InRange(v, 1, 6));
                Assert.Equal(0, p.LastQuantity);
                Assert.Equal(1, p.LastValue);
            });
            Assert.Equal(0, session.TurnsPlayed);
            Assert.True(session.SessionActive);
        }

        [Fact]
        public void TurnOrderWrapsAndSkipsPlayersWithNoDice()
        {
            GameSession session = new GameSession(4);
            session.Players[1].Dice.Values.Clear();

            // Seat 1 has no dice, so moving on from seat 0 skips to seat 2, and seat 0 becomes the
            // player from the last turn.
            session.NextPlayer();
            Assert.Equal(2, session.CurrentPlayerIndex);
            Assert.Same(session.Players[0], session.PlayerFromLastTurn);
            Assert.Same(session.Players[0], session.GetPreviousActivePlayer());

            session.CurrentPlayerIndex = 3;
            // Moving on from the last seat wraps the index round to 0.
            session.NextPlayer();
            Assert.Equal(0, session.CurrentPlayerIndex);
            Assert.Same(session.Players[3], session.GetPreviousActivePlayer());

            // A player with no dice is passed over without becoming the last bidder.
            session.CurrentPlayerIndex = 1;
            // Starting from the empty seat 1 leaves seat 3, set by the previous move, as the
            // player from the last turn.
            session.NextPlayer();
            Assert.Equal(2, session.CurrentPlayerIndex);
            Assert.Same(session.Players[3], session.PlayerFromLastTurn);
        }
    }
}
