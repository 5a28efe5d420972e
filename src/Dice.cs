/*
 * Keeps one player's dice as a list of face values from 1 to 6. It can reroll them at the same
 * count, drop the last die, and count how many of each face appear for one player or for a whole
 * list of players. Frequency arrays have seven slots indexed by face value, so slot 0 stays zero
 * for rolled dice.
 */
using System;
using System.Collections.Generic;

namespace LiarsDice
{
    public class Dice
    {
        private List<int> values;

        public Dice(int numDice)
        {
            this.values = Dice.GenerateRoll(numDice);
        }

        // METHODS
        private static List<int> GenerateRoll(int numDice)
        {
            Random random = new Random();
            List<int> rolls = new List<int>();
            for (int i = 0; i < numDice; i++)
            {
                // The upper bound of Next is exclusive, so each die is 1 to 6.
                rolls.Add(random.Next(1, 7));
            }

            return rolls;
        }

        public void Roll()
        {
            this.Values = Dice.GenerateRoll(this.Values.Count);
        }

        public int RemoveADice()
        {
            this.Values.RemoveAt(this.Values.Count - 1);
            return this.Values.Count;
        }

        public static int[] FrequencyFromAllDice(List<Dice> diceList)
        {
            // Example: dice {2,2,5} and {5} give [0,0,2,0,0,2,0].
            int[] frequency = new int[7];
            foreach (Dice dice in diceList)
            {
                foreach (int value in dice.Values)
                {
                    frequency[value]++;
                }
            }
            return frequency;
        }

        public int[] Frequency()
        {
            int[] frequency = new int[7];
            foreach (int value in this.Values)
            {
                frequency[value]++;
            }
            return frequency;
        }

        // PROPERTIES
        public List<int> Values
        {
            get { return this.values; }
            set { this.values = value; }
        }
    }
}
