namespace LiarsDice;

using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using System.Windows.Controls;

/// <summary>
/// This class controls the operation of the game. It gets the input from the GUI then tells the player objects how to act and checks to ensure that what the player did was legal.
/// </summary>
public class GameMaster
{
	#region fields
	private GuiManager gui;
	private GameSession session;
	#endregion

	/// <summary>
	/// GameMaster constructor method. Shows the intro grid and hides the game grid.
	/// </summary>
	public GameMaster(GuiManager gui)
	{
		this.gui = gui;
		gui.IntroGrid.Visibility = System.Windows.Visibility.Visible;
		gui.GameGrid.Visibility = System.Windows.Visibility.Hidden;
	}

	#region getters and setters
	public GameSession Session { get => session; set => session = value; }
	#endregion


	// ****************************************************
	#region Methods
	// ****************************************************

	public void Begin()
	{
		Session = new GameSession(gui.NumPlayersSelectorValue);
		this.UpdatePlayersDisplay();
		gui.IntroGrid.Visibility = System.Windows.Visibility.Hidden;
		gui.GameGrid.Visibility = System.Windows.Visibility.Visible;
		// This call is not awaited, so Begin returns once the loop reaches its first delay or the
		// human's turn.
		ContinuePlayingAsync(); // This will call an async task that keeps the game running.
	}

	/// <summary>
	/// This method controls the loop where one player object takes the turn then calls the next player to take the turn, etc.
	/// </summary>
	public async Task ContinuePlayingAsync(bool calledByHuman = false)
	{
		gui.QuantitySelectorUpperBound = session.TotalDiceOnTable();

		// This next block is to make sure dead players have lower opacity. Otherwise, the value of player status opacity was not working as expected when the next round started.
		for (int i = 0; i < session.Players.Count; i++)
		{
			if (session.Players[i].Dice.Values.Count == 0)
			{
				// Passing null to BeginAnimation removes any running animation. Without that, the
				// animation keeps overriding the Opacity set here.
				gui.RemoveFadeEffectsFromPlayerInfo(i);
				gui.Names[i].Opacity = .3;
				gui.Wins[i].Opacity = .3;
				gui.PlayerStatus[i].BeginAnimation(TextBlock.OpacityProperty, null);
				gui.PlayerStatus[i].Opacity = .3;
			}
		}

		// Main loop
		while (Session.SessionActive)
		{
			gui.Status.Text = "";
			Player currentPlayer = Session.CurrentPlayer();
			// The GUI arrays are indexed in the same order as Players, so the seat index is found
			// by reference.
			int currPlayerIndex = session.Players.IndexOf(currentPlayer);

			// Next player if the player is dead
			if (currentPlayer.Dice.Values.Count == 0)
			{
				Session.NextPlayer();
				continue;
			}

            if (!calledByHuman)
            {
				// A LastQuantity of 0 means no bid has been made yet, so there is nothing to fade.
				if(session.PlayerFromLastTurn.LastQuantity != 0)
                {
                    GuiManager.TextBlockFadeOut(gui.Names[session.Players.IndexOf(session.PlayerFromLastTurn)], 8);
                    GuiManager.TextBlockFadeOut(gui.Wins[session.Players.IndexOf(session.PlayerFromLastTurn)], 8);
                }

				

				// Returning here stops the loop until it is called again with calledByHuman true.
				// That call skips this block, so the human's Turn runs.
				if (currentPlayer is HumanPlayer)
				{
					if (session.PlayerFromLastTurn.LastQuantity != 0)
					{
                        await Task.Delay(3000);
                    }
                    gui.Status.Text = "Your turn";
					
						
					// Bidding is offered only while the last quantity is below the dice on the
					// table, which is the selector's upper bound.
					if (session.PlayerFromLastTurn.LastQuantity != this.session.TotalDiceOnTable())
					{
						gui.BidMenu.Visibility = System.Windows.Visibility.Visible;
						gui.PlayerStatus[currPlayerIndex].Visibility = System.Windows.Visibility.Hidden;
						gui.Bid.Visibility = System.Windows.Visibility.Visible;
					}
                    // Calling is offered only once there is a bid to challenge.
                    if (session.PlayerFromLastTurn.LastQuantity != 0)
                    {
						gui.Call.Visibility = System.Windows.Visibility.Visible;
					}

					TextBlock tbName = gui.Names[currPlayerIndex];
					tbName.BeginAnimation(TextBlock.OpacityProperty, null);
					tbName.Opacity = 1;

					TextBlock tbWins = gui.Wins[currPlayerIndex];
					tbWins.BeginAnimation(TextBlock.OpacityProperty, null);
					tbWins.Opacity = 1;

					return;
				}
			}
			else
			{
                gui.BidMenu.Visibility = System.Windows.Visibility.Hidden;
                gui.PlayerStatus[currPlayerIndex].Visibility = System.Windows.Visibility.Visible;
                gui.Bid.Visibility = System.Windows.Visibility.Hidden;
                gui.Call.Visibility = System.Windows.Visibility.Hidden;
            }

			if (!(currentPlayer is HumanPlayer))
			{
				await Task.Delay(3000); // wait 3 seconds for the next AI player to make a bid.
			}

			int returnCode = currentPlayer.Turn(session); // Current player to take their turn.

            // Any return code other than a bid or a call just moves to the next player.
            if (returnCode == Player.BID)
            {
                gui.ShowBid(currentPlayer.LastQuantity, currentPlayer.LastValue, session.Players.IndexOf(currentPlayer));
                // Sets the quantity selector's lower bound to the last quantity, so the next bid
                // cannot name fewer dice.
                gui.QuantitySelectorLowerBound = currentPlayer.LastQuantity;

            }
			else if (returnCode == Player.CALL) // if, on their turn, the current player calls their predecessor a liar.
			{
				TextBlock tb = this.gui.PlayerStatus[Session.CurrentPlayerIndex];

				gui.Status.Text = $"{currentPlayer.Name} called {session.PlayerFromLastTurn.Name}";
				tb.Text = "LIAR!";
				gui.PlayerDice.Visibility = System.Windows.Visibility.Hidden;
				gui.ShowDice.Visibility = System.Windows.Visibility.Visible;

				tb.BeginAnimation(TextBlock.OpacityProperty, null);
				tb.Opacity = 1;

				// Breaking before NextPlayer leaves the caller as CurrentPlayer and the bidder as
				// PlayerFromLastTurn, which ShowAllDice reads.
				break;
			}

            this.Session.NextPlayer(); // Increment turn iteration to the next player
			// Cleared so later human turns are prompted instead of played straight through.
			calledByHuman = false;
		}
	}

	// Just some code to make the display look nice
	private void UpdatePlayersDisplay()
	{
		for (int i = 0; i < Session.Players.Count; i++)
		{
			gui.Names[i].Text = Session.Players[i].Name;
			gui.Wins[i].Text = $"{Session.Players[i].Dice.Values.Count} dice \t{Session.Players[i].Wins} wins";
			if (Session.Players[i] is HumanPlayer)
			{
				gui.setBidMenuRow(i);
				GuiManager.DisplayDiceAtTextBlock(Session.Players[i].Dice, gui.PlayerDice);
				gui.PlayerDice.Visibility = System.Windows.Visibility.Visible;
			}

			gui.ClearAllPlayerStatus();
		}
	}


	/// <summary>
	/// Code to show all of the players' dice when the final, official decision of L.I.A.R. has been determined by the two end players.
	/// </summary>
	public void ShowAllDice()
	{
		for (int i = 0; i < this.session.Players.Count; i++)
		{
			TextBlock tb = this.gui.PlayerStatus[i];
			GuiManager.DisplayDiceAtTextBlock(this.session.Players[i].Dice, tb);
			tb.BeginAnimation(TextBlock.OpacityProperty, null);
			tb.Opacity = 1;

			TextBlock tbWins = this.gui.Wins[i];

			tbWins.BeginAnimation(TextBlock.OpacityProperty, null);
			tbWins.Opacity = 1;
		}

		Player playerCalled = this.session.PlayerFromLastTurn;
		Player playerCalling = this.session.CurrentPlayer();


		List<Dice> allDice = [];
		foreach (Player p in this.session.Players)
		{
			if (p.Dice.Values.Count > 0)
			{
				allDice.Add(p.Dice);
			}
		}

		// The bid stands if the table holds at least LastQuantity dice of LastValue. For example,
		// a bid of four threes with five threes showing makes the caller lose a die.
		if (Dice.FrequencyFromAllDice(allDice)[playerCalled.LastValue] >= playerCalled.LastQuantity)
		{
			if (playerCalled is HumanPlayer)
			{
				gui.Status.Text = "You were tellin the truth. You win the round.";
			}
			else
			{
				gui.Status.Text = $"{playerCalled.Name} was telling the truth. {playerCalled.Name} wins the round.";
			}
			playerCalling.Dice.RemoveADice();

		}
		else
		{
			if (playerCalling is HumanPlayer)
			{
				gui.Status.Text = $"{playerCalled.Name} lied. You win the round.";
			}
			else
			{
				gui.Status.Text = $"{playerCalled.Name} lied. {playerCalling.Name} wins the round.";

			}
			playerCalled.Dice.RemoveADice();
			// The turn moves to the called player only while they still hold dice. NextRound then
			// advances from this index.
			if (playerCalled.Dice.Values.Count > 0)
			{
				this.session.CurrentPlayerIndex = session.Players.IndexOf(playerCalled);
			}

		}

		// end game when only one player has dice left and show win
		Player lastPlayerStanding = new Player("ERROR");
		int remainingPlayers = 0;
		foreach (Player p in session.Players)
		{
			if (p.Dice.Values.Count > 0)
			{
				++remainingPlayers;
				lastPlayerStanding = p;
			}
		}

		// The check uses <= 1, so the game also ends if no player holds dice.
		if (remainingPlayers <= 1)
		{
			this.session.SessionActive = false;
			gui.NewGame.Visibility = System.Windows.Visibility.Visible;
			if (lastPlayerStanding is HumanPlayer)
			{
				gui.Status.Text = "You win the game";
			}
			else
			{
				gui.Status.Text = $"{lastPlayerStanding.Name} wins the game";
			}
			lastPlayerStanding.Wins++;
		}
		else
		{
			gui.NextRound.Visibility = System.Windows.Visibility.Visible;
		}

		gui.ShowDice.Visibility = System.Windows.Visibility.Hidden;

	}

	public void NextRound()
	{
		gui.NextRound.Visibility = System.Windows.Visibility.Hidden;

		foreach (TextBlock tb in gui.PlayerStatus)
		{
			tb.Text = "";
		}

		for (int i = 0; i < this.session.Players.Count; i++)
		{
			if (this.session.Players[i].Dice.Values.Count > 0) {
				gui.RemoveFadeEffectsFromPlayerInfo(i);
			}
		}
		// Recomputed because the challenge removed a die.
		gui.QuantitySelectorUpperBound = session.TotalDiceOnTable();
		gui.QuantitySelectorLowerBound = 1;
        this.session.reset();
		this.UpdatePlayersDisplay();
		// Advances from the index ShowAllDice left, and also records the last bidder.
		this.session.NextPlayer();
	}

	public void NewGame()
	{
		gui.NewGame.Visibility = System.Windows.Visibility.Hidden;
		for (int i = 0; i < this.session.Players.Count; i++)
		{
			// Every player, including eliminated ones, gets five new dice. The Player objects are
			// kept, so Wins carry over.
			session.Players[i].Dice = new(5);
			gui.RemoveFadeEffectsFromPlayerInfo(i);
		}
		// Computed after the dice are restored, so the bound covers the full table.
		gui.QuantitySelectorUpperBound = session.TotalDiceOnTable();
		gui.QuantitySelectorLowerBound = 1;
		this.session.reset();
		this.UpdatePlayersDisplay();
    }
    #endregion
}
