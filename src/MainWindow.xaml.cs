/*
 * Code-behind for the main window: it builds a GuiManager from the named XAML controls, hands it
 * to a new GameMaster and forwards mouse clicks. Selector arrows go to the GuiManager step
 * methods, while bid, call, next round and new game go to GameMaster. The human's move is stored
 * on the HumanPlayer before ContinuePlayingAsync(true) is called, so that its Turn can return it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
// This file will detect user interactions with the UI elements

namespace LiarsDice
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        private GuiManager gui;
        private GameMaster game;

        public MainWindow()
        {
            InitializeComponent();

            // The GuiManager must exist first, since GameMaster receives it in its constructor.
            this.gui = InitGui();
            this.game = new GameMaster(this.gui);
        }

        private GuiManager InitGui()
        {
            // The list entries are collection initializers, which call Add on the lists the
            // GuiManager constructor created, so name0, status0 and wins0 all land at index 0 for
            // the same player.
            GuiManager gui = new GuiManager
            {
                Names = { name0TextBlock, name1TextBlock, name2TextBlock, name3TextBlock, name4TextBlock, name5TextBlock },
                PlayerStatus = { status0TextBlock, status1TextBlock, status2TextBlock, status3TextBlock, status4TextBlock, status5TextBlock },
                Wins = { wins0TextBlock, wins1TextBlock, wins2TextBlock, wins3TextBlock, wins4TextBlock, wins5TextBlock },
                GameGrid = this.gameGrid,
                Status = this.statusTextBlock,
                PlayerDice = this.playerDiceTextBlock,
                Bid = this.bidTextBlock,
                Call = this.callTextBlock,
                QuantitySelector = this.quantitySelectorTextBlock,
                DiceSelector = this.diceSelectorTextBlock,
                BidMenu = bidMenuGrid,
                IntroGrid = this.introGrid,
                NumPlayersSelector = this.numPlayersTextBlock,
                ShowDice = this.showDiceTextBlock,
                NextRound = this.nextRoundTextBlock,
                NewGame = this.newGameTextBlock
            };
            return gui;
        }

        private void QuantitySelectorLeft_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.gui.DecrementQuantitySelector();
        }
        private void QuantitySelectorRight_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.gui.IncrementQuantitySelector();
        }
        private void DiceSelectorLeft_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.gui.DecrementDiceSelector();
        }
        private void DiceSelectorRight_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.gui.IncrementDiceSelector();
        }
        private void NumPlayersSelectorLeft_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.gui.DecrementNumPlayersSelector();
        }
        private void NumPlayersSelectorRight_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.gui.IncrementNumPlayersSelector();
        }
        private void Begin_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.game.Begin();
        }
        private void Bid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            HumanPlayer humanPlayer = this.game.Session.HumanPlayer();
            int quantity = this.gui.QuantitySelectorValue;
            int value = this.gui.DiceSelectorValue;
            int prevQuantity = this.game.Session.GetPreviousActivePlayer().LastQuantity;
            int prevValue = this.game.Session.GetPreviousActivePlayer().LastValue;
            // A bid passes if either its quantity or its face is higher than the previous active
            // player's last bid, e.g. after 3×⚃ both 3×⚄ and 4×⚁ pass but 3×⚃ is rejected.
            if (quantity > prevQuantity || value > prevValue) {
                // Recorded before the game continues, since HumanPlayer.Turn only returns
                // LastPlayType and Player.Turn reads the previous player's LastQuantity and
                // LastValue.
                humanPlayer.LastPlayType = Player.BID;
                humanPlayer.LastQuantity = this.gui.QuantitySelectorValue;
                humanPlayer.LastValue = this.gui.DiceSelectorValue;
                this.game.ContinuePlayingAsync(true);
            } else {
                this.gui.Status.Text = "Either the quantity or dice value must be greater than the previous";
            }
        }

        private void Call_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // A call needs no quantity or face, only the play type.
            this.game.Session.HumanPlayer().LastPlayType = Player.CALL;
            this.game.ContinuePlayingAsync(true);
        }

        private void showDice_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.game.ShowAllDice();
        }

        private void nextRoundTextBlock_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.game.NextRound();
            // These two handlers pass false to ContinuePlayingAsync, while the bid and call
            // handlers pass true after storing a human move.
            this.game.ContinuePlayingAsync(false);
        }

        private void newGameTextBlock_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.game.NewGame();
            this.game.ContinuePlayingAsync(false);
        }
    }
}
