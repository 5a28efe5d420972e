/*
 * Holds the WPF controls of the game screen and three selector values: bid quantity, bid face and
 * player count. Each value is kept in step with its text block. The step methods move a value by
 * one only while it stays within its bounds, and each value setter writes the number, or the die
 * glyph for the face, into its TextBlock. Changing a bound clamps the linked value, so bounds and
 * values must go through the properties for the display to follow. Static helpers render a
 * player's dice as glyphs and fade text blocks with opacity animations.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace LiarsDice
{
    public class GuiManager
    {
        /// <summary>
        /// Indexed by face value, so glyph i shows face i; slot 0 is what a face of zero displays.
        /// </summary>
        private static string[] diceUnicode = new string[] { "?", "⚀", "⚁", "⚂", "⚃", "⚄", "⚅" };

        private Grid gameGrid;
        private List<TextBlock> names;
        private List<TextBlock> playerStatus;
        private List<TextBlock> wins;
        private TextBlock status;
        private TextBlock playerDice;
        private TextBlock bid;
        private TextBlock call;
        private TextBlock quantitySelector;
        private TextBlock diceSelector;
        private Grid bidMenu;
        private Grid introGrid;
        private TextBlock numPlayersSelector;
        private TextBlock showDice;
        private TextBlock nextRound;
        private TextBlock newGame;

        /// <summary>
        /// Current bid selection; the constructor gives quantity the range 1 to 20 and face the
        /// range 1 to 6.
        /// </summary>
        private int quantitySelectorValue;
        private int quantitySelectorLowerBound;
        private int quantitySelectorUpperBound;
        private int diceSelectorValue;
        private int diceSelectorLowerBound;
        private int diceSelectorUpperBound;
        /// <summary>
        /// Player count picked on the intro screen, kept between 2 and 6 by the step methods.
        /// </summary>
        private int numPlayersSelectorValue;

        public GuiManager()
        {
            this.names = new List<TextBlock>();
            this.playerStatus = new List<TextBlock>();
            this.wins = new List<TextBlock>();

            // Only these controls are created here; showDice, nextRound and newGame stay null
            // until assigned through their properties.
            this.gameGrid = new Grid();
            this.status = new TextBlock();
            this.playerDice = new TextBlock();
            this.bid = new TextBlock();
            this.call = new TextBlock();
            this.quantitySelector = new TextBlock();
            this.diceSelector = new TextBlock();
            this.bidMenu = new Grid();
            this.numPlayersSelector = new TextBlock();
            this.introGrid = new Grid();

            // Backing fields are written directly, so no selector text is set here; only the
            // player count below goes through its setter and writes its text.
            this.quantitySelectorValue = 1;
            this.diceSelectorValue = 1;
            this.diceSelectorLowerBound = 1;
            this.diceSelectorUpperBound = 6;
            this.quantitySelectorLowerBound = 1;
            this.quantitySelectorUpperBound = 20;

            // set GUI values
            this.NumPlayersSelectorValue = 4;
        }

        //METHODS

        public void IncrementQuantitySelector()
        {
            int newValue = this.QuantitySelectorValue + 1;
            // Out-of-range steps are ignored rather than wrapped, e.g. at 20 the increment leaves
            // the value at 20.
            if (newValue <= this.QuantitySelectorUpperBound)
            {
                this.QuantitySelectorValue = newValue;
            }
        }

        public void DecrementQuantitySelector()
        {
            int newValue = this.QuantitySelectorValue - 1;
            if (newValue >= this.QuantitySelectorLowerBound)
            {
                this.QuantitySelectorValue = newValue;
            }
        }

        public void IncrementDiceSelector()
        {
            int newValue = this.DiceSelectorValue + 1;
            if (newValue <= this.DiceSelectorUpperBound)
            {
                this.DiceSelectorValue = newValue;
            }
        }

        public void DecrementDiceSelector()
        {
            int newValue = this.DiceSelectorValue - 1;
            if (newValue >= this.DiceSelectorLowerBound)
            {
                this.DiceSelectorValue = newValue;
            }
        }

        public void IncrementNumPlayersSelector()
        {
            int newValue = this.NumPlayersSelectorValue + 1;
            // Player count limits are fixed at 2 and 6 here rather than kept in bound fields.
            if (newValue <= 6)
            {
                this.NumPlayersSelectorValue = newValue;
            }
        }

        public void DecrementNumPlayersSelector()
        {
            int newValue = this.NumPlayersSelectorValue - 1;
            if (newValue >= 2)
            {
                this.NumPlayersSelectorValue = newValue;
            }
        }

        public void setBidMenuRow(int row)
        {
            // Places the bid menu one grid row below the given index, e.g. row 2 puts it in grid
            // row 3.
            Grid.SetRow(BidMenu, row + 1);
        }

        public static void DisplayDiceAtTextBlock(Dice dice, TextBlock tb)
        {
            // Rebuilds the text from scratch, one glyph per die in list order, e.g. {1,6} shows
            // ⚀⚅.
            tb.Text = "";
            foreach (int i in dice.Values)
            {
                tb.Text += diceUnicode[i];
            }
        }

        public void ShowBid(int quantity, int value, int playerIndex)
        {
            // The list index is the player index, so PlayerStatus must hold a block for every
            // player that can bid.
            TextBlock textBlock = this.PlayerStatus[playerIndex];
            // Example: quantity 3 and face 5 give "3×⚄".
            textBlock.Text = quantity.ToString() + "×" + diceUnicode[value];

            // create animations
            int fadeInLength = 1; // seconds
            DoubleAnimation fadeIn = new()
            {
                From = 0,
                To = 1,
                Duration = TimeSpan.FromSeconds(fadeInLength)
            };

            int fadeLength = 8; // seconds
            // Begins once the fade-in has finished at one second, then dims the text to 30% over
            // eight seconds.
            DoubleAnimation fadeTo30 = new()
            {
                From = 1,
                To = 0.3,
                BeginTime = TimeSpan.FromSeconds(fadeInLength),
                Duration = TimeSpan.FromSeconds(fadeLength)
            };

            // form storyboard
            Storyboard storyboard = new();
            storyboard.Children.Add(fadeIn);
            Storyboard.SetTarget(fadeIn, textBlock);
            Storyboard.SetTargetProperty(fadeIn, new PropertyPath(TextBlock.OpacityProperty));

            storyboard.Children.Add(fadeTo30);
            Storyboard.SetTarget(fadeTo30, textBlock);
            Storyboard.SetTargetProperty(fadeTo30, new PropertyPath(TextBlock.OpacityProperty));

            storyboard.Begin();
        }

        public static async Task TextBlockFadeIn(TextBlock textBlock, int seconds)
        {
            DoubleAnimation fadeIn = new DoubleAnimation
            {
                From = 0,
                To = 1,
                Duration = TimeSpan.FromSeconds(seconds)
            };

            // The delay below lets a caller await the end of the fade, e.g. two seconds for
            // seconds = 2.
            textBlock.BeginAnimation(TextBlock.OpacityProperty, fadeIn);
            textBlock.Visibility = Visibility.Visible;

            await Task.Delay(seconds * 1000);
        }

        public static void TextBlockFadeOut(TextBlock textBlock, int seconds)
        {
            DoubleAnimation fadeTo30 = new DoubleAnimation
            {
                From = 1,
                To = 0.3,
                Duration = TimeSpan.FromSeconds(seconds)
            };

            // Starts from full opacity, so a block that is already dimmed jumps back to 1 before
            // fading.
            textBlock.BeginAnimation(TextBlock.OpacityProperty, fadeTo30);
        }

        public void RemoveFadeEffectsFromPlayerInfo(int index)
        {
            // An animated opacity overrides the local value, so the animation is removed with null
            // before opacity 1 can take effect.
            this.names[index].BeginAnimation(TextBlock.OpacityProperty, null);
            this.names[index].Opacity = 1;
            this.Wins[index].BeginAnimation(TextBlock.OpacityProperty, null);
            this.Wins[index].Opacity = 1;
        }

        public void ClearAllPlayerStatus()
        {
            // Only the text is cleared; any running fade on these blocks keeps going.
            foreach (TextBlock tb in this.playerStatus)
            {
                tb.Text = "";
            }
        }

        //PROPERTIES

        public Grid GameGrid
        {
            get { return this.gameGrid; }
            set { this.gameGrid = value; }
        }
        /// <summary>
        /// Filled by MainWindow through Add, so index i of Names, PlayerStatus and Wins all belong
        /// to the same player.
        /// </summary>
        public List<TextBlock> Names
        {
            get { return this.names; }
            set { this.names = value; }
        }
        public List<TextBlock> PlayerStatus
        {
            get { return this.playerStatus; }
            set { this.playerStatus = value; }
        }
        public List<TextBlock> Wins
        {
            get { return this.wins; }
            set { this.wins = value; }
        }
        public TextBlock Status
        {
            get { return this.status; }
            set { this.status = value; }
        }
        public TextBlock PlayerDice
        {
            get { return this.playerDice; }
            set { this.playerDice = value; }
        }
        public TextBlock Bid
        {
            get { return this.bid; }
            set { this.bid = value; }
        }
        public TextBlock Call
        {
            get { return this.call; }
            set { this.call = value; }
        }
        public TextBlock QuantitySelector
        {
            get { return this.quantitySelector; }
            set { this.quantitySelector = value; }
        }
        public Grid BidMenu
        {
            get { return this.bidMenu; }
            set { this.bidMenu = value; }
        }

        public TextBlock DiceSelector
        {
            get { return this.diceSelector; }
            set { this.diceSelector = value; }
        }

        public Grid IntroGrid
        {
            get { return this.introGrid; }
            set { this.introGrid = value; }
        }

        public TextBlock NumPlayersSelector
        {
            get { return this.numPlayersSelector; }
            set { this.numPlayersSelector = value; }
        }

        public int NumPlayersSelectorValue
        {
            get { return this.numPlayersSelectorValue; }
            set
            {
                this.numPlayersSelectorValue = value;
                // Writes the count into its TextBlock, so NumPlayersSelector must be assigned
                // before the value is set.
                this.NumPlayersSelector.Text = value.ToString();
            }
        }

        public int DiceSelectorValue
        {
            get { return this.diceSelectorValue; }
            set
            {
                this.diceSelectorValue = value;
                // Looks up the glyph by value, so the value must be 0 to 6.
                this.DiceSelector.Text = diceUnicode[value];
            }
        }

        public int QuantitySelectorValue
        {
            get { return this.quantitySelectorValue; }
            set
            {
                this.quantitySelectorValue = value;
                this.QuantitySelector.Text = value.ToString();
            }
        }

        public int QuantitySelectorLowerBound
        {
            get { return this.quantitySelectorLowerBound; }
            set
            {
                // Setting a lower bound always resets the value to that bound, even when the value
                // was already above it, e.g. value 7 with new lower bound 3 becomes 3.
                this.quantitySelectorLowerBound = value;
                this.QuantitySelectorValue = value;
            }
        }

        public int QuantitySelectorUpperBound
        {
            get { return this.quantitySelectorUpperBound; }
            set
            {
                this.quantitySelectorUpperBound = value;
                // Only a value above the new upper bound is pulled down; a lower value is kept.
                if (QuantitySelectorValue > value)
                {
                    this.QuantitySelectorValue = value;
                }
            }
        }

        public int DiceSelectorLowerBound
        {
            get { return this.diceSelectorLowerBound; }
            set
            {
                this.diceSelectorLowerBound = value;
                // Raises the face only when it is below the new bound, e.g. face 2 with lower
                // bound 4 becomes 4.
                if (this.DiceSelectorValue < value)
                {
                    this.DiceSelectorValue = value;
                }
            }
        }
        public int DiceSelectorUpperBound
        {
            get { return this.diceSelectorUpperBound; }
            set
            {
                this.diceSelectorUpperBound = value;
                if (this.DiceSelectorValue > value)
                {
                    this.DiceSelectorValue = value;
                }
            }
        }

        public TextBlock ShowDice
        {
            get { return this.showDice; }
            set { this.showDice = value; }
        }

        public TextBlock NextRound
        {
            get { return this.nextRound; }
            set { this.nextRound = value; }
        }

        public TextBlock NewGame
        {
            get { return this.newGame; }
            set { this.newGame = value; }
        }
    }
}
