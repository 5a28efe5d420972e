/*
 * Holds one player's dice, dice count, name, wins and last bid, stored as a quantity and a face.
 * Turn decides a computer player's move: it reads the previous player's bid and the dice total
 * from the session and compares them with its own face counts. It then either returns CALL or
 * stores a new bid and returns BID. HumanPlayer overrides Turn, and reset restores the starting
 * bid and rerolls.
 */
using System;
using System.Linq;

namespace LiarsDice
{
    public class Player
    {
        private int lastQuantity;
        private int lastValue;
        private Dice dice;
        private int numDice;
        private string name;
        private int type;
        private int wins;

        /// <summary>
        /// Play types returned by Turn and stored in HumanPlayer.LastPlayType.
        /// </summary>
        public const int BID = 0;
        public const int CALL = 1;

        public Player(string name)
        {
            // Quantity 0 of face 1 is the bid held before anyone has bid, so any first bid of
            // quantity 1 or more beats it.
            this.lastQuantity = 0;
            this.lastValue = 1;
            this.numDice = 5;
            this.dice = new Dice(5);

            this.name = name;
            this.Wins = 0;
        }

        // METHODS

        public void reset()
        {
            lastQuantity = 0;
            lastValue = 1;
            dice.Roll();
        }

        public virtual int Turn(GameSession session)
        {
            int bidValue = 1;
            int bidQuantity = 1;

            Player prevPlayer = session.PlayerFromLastTurn;
            int totalDice = session.TotalDiceOnTable();
            int prevQty = prevPlayer.lastQuantity;
            int prevVal = prevPlayer.lastValue;

            // Read before the increment below, so 0 means no turn has yet been counted in the
            // session.
            int turnsPlayed = session.TurnsPlayed;

            var frequency = this.Dice.Frequency();

            int freq = frequency[prevPlayer.LastValue];
            // prevQty - freq is how many of the bid face must lie among the other players' dice; 0
            // or less means this player's own dice already cover the bid.
            bool coveredByOwnDice = prevQty - freq <= 0;

            Random random = new Random();
            int maxValue = frequency.Max();
            int maxIndex = Array.IndexOf(frequency, maxValue);

            bool shortByOne = prevQty - freq == 1;
            bool shareBelowQuarter = ((prevQty - freq) / Convert.ToDouble(totalDice)) < 0.25;
            bool shareAboveFifth = ((prevQty - freq) / Convert.ToDouble(totalDice)) > 0.2f;
            // Example: a bid of 6 of a face, 1 held, 20 dice on the table leaves 5 missing, a
            // share of 0.25, so not below a quarter but above a fifth; once two turns are counted
            // this returns CALL.
            bool shareAboveSevenTenths = ((prevQty - freq) / Convert.ToDouble(totalDice)) > 0.7f;

            session.TurnsPlayed++;
            if (turnsPlayed >= 2 || shareAboveSevenTenths)
            {
                if (prevQty == totalDice)
                {
                    // A bid that equals every die on the table is called whenever this branch is
                    // reached.
                    return Player.CALL;
                }
                else if (!coveredByOwnDice && !shortByOne && !shareBelowQuarter)
                {    
                    if (shareAboveFifth)
                    {
                        return Player.CALL;
                    }

                    if (Chance(0.3))
                    {
                        return Player.CALL;
                    }
                }

            }

            if (turnsPlayed == 0)
            {
                if (Chance(0.5))
                {
                    // Slot 0 is zero, so the first positive count belongs to the lowest face held
                    // and IndexOf finds that same slot.
                    foreach (int value in frequency)
                    {
                        if (value > 0)
                        {
                            bidValue = Array.IndexOf(frequency, value);
                            // Next excludes its upper bound, so 20 dice add 0 to 3 extra, while
                            // fewer than 5 dice add nothing.
                            bidQuantity = frequency[bidValue] + (random.Next(0, totalDice / 5));

                            break;
                        }
                    }
                }
                else
                {
                    // IndexOf picks the lowest face among those tied for the highest count.
                    bidValue = maxIndex;
                    bidQuantity = maxValue + (random.Next(0, totalDice / 5));
                }

            }
            else {
                if (freq - prevQty > 0)
                {
                    bidQuantity = prevQty + 1;
                    bidValue = prevVal;
                }
                else if (freq > 0)
                {
                    if (Chance(0.5))
                    {
                        bidQuantity = prevQty + 1;
                        bidValue = prevVal;
                    }
                    else
                    {
                        bidQuantity = prevQty + 1;
                        bidValue = prevVal;
                    }

                }
                else //freq == 0
                {
                    if (Chance(0.5))
                    {
                        bidQuantity = prevQty + 1;
                        bidValue = prevVal;
                    }
                    else if (maxIndex > prevVal)
                    {
                        // Moving to a higher face keeps the quantity, e.g. after 4×⚂ with ⚄ as the
                        // most common face the bid becomes 4×⚄; otherwise the quantity rises by
                        // one.
                        bidQuantity = prevQty;
                        bidValue = maxIndex;
                    }
                    else
                    {
                        bidQuantity = prevQty + 1;
                        bidValue = maxIndex;
                    }

                }
                
            }

            lastValue = bidValue;
            lastQuantity = bidQuantity;
            return Player.BID;
        }

        private static bool Chance(double probability)
        {
            var random = new Random();
            // NextDouble returns a value in [0, 1), so Chance(0.3) is true about 30% of the time.
            return random.NextDouble() < probability;
        }

        // PROPERTIES
        public int LastQuantity
        {
            get { return this.lastQuantity; }
            set { this.lastQuantity = value; }
        }

        public int LastValue
        {
            get { return this.lastValue; }
            set { this.lastValue = value; }
        }

        public Dice Dice
        {
            get { return this.dice; }
            set { this.dice = value; }
        }

        public int NumDice
        {
            get { return this.numDice; }
            set { this.numDice = value; }
        }

        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }
        public int Type
        {
            get { return this.type; }
            set { this.type = value; }
        }

        public int Wins
        {
            get { return this.wins; }
            set { this.wins = value; }
        }

    }
}
