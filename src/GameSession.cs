/*
 * Holds the state of one game: the seated players, whose turn it is, the previous player with
 * dice, and whether play is active. The constructor seats numPlayers random distinct names and
 * swaps one random seat for the human. NextPlayer advances the turn past players without dice, and
 * the query methods count dice and active players across every seat.
 */
namespace LiarsDice;

using System;
using System.Collections.Generic;

/// <summary>
/// This class hold the state of the game session, including game name, player list, player turn, sessionActive, and other variables as needed. It also includes a method to return the current player.
/// </summary>
public class GameSession
{
	private List<string> nameBank;

	private List<Player> players;

	private int currentPlayerIndex;

	private bool sessionActive;

	private Player playerFromLastTurn;

	private int turnsPlayed;

	public GameSession(int numPlayers)
	{
		nameBank = [
			"One-Eye",
			"Big Pete",
			"Monty",
			"Sally",
			"Scupper Scott",
			"Halyard Hank",
			"Cutlass Carl",
		];

		players = [];
		CurrentPlayerIndex = 0;
		sessionActive = true;
		turnsPlayed = 0;

		Random rand = new Random();

		for (int i = 0; i < numPlayers; i++)
		{
			// Removing each chosen name keeps names unique, so numPlayers must not exceed the
			// seven names in the bank.
			int indexInBank = rand.Next(0, nameBank.Count);
			Players.Add(new Player(nameBank[indexInBank]));
			nameBank.RemoveAt(indexInBank);
		}

		// The human replaces an already seated player, so the count stays numPlayers.
		int humanPlayerIndex = rand.Next(0, Players.Count);
		Players[humanPlayerIndex] = new HumanPlayer("You");

		// Before the first turn, the last seat counts as the previous player for index 0.
		PlayerFromLastTurn = Players[Players.Count - 1];
	}

	public void reset()
	{
		foreach (Player p in players)
		{
			p.reset();
			sessionActive = true;
			turnsPlayed = 0;
		}
	}

	public void NextPlayer()
	{
		// A player left with no dice is never recorded as the previous player.
		if (players[CurrentPlayerIndex].Dice.Values.Count != 0)
		{
			this.playerFromLastTurn = Players[currentPlayerIndex];
		}

		this.CurrentPlayerIndex++;

		if (CurrentPlayerIndex >= Players.Count)
		{
			CurrentPlayerIndex = 0;
		}

		// Recurses until it reaches a player with dice; with three players at index 2 it wraps to
		// 0, and if player 0 has no dice it moves on to 1.
		if (players[CurrentPlayerIndex].Dice.Values.Count == 0)
		{
			NextPlayer();
		}
	}

	public Player GetPreviousActivePlayer()
	{
		int indexOfPlayer = currentPlayerIndex;

		do
		{
			--indexOfPlayer;

			if (indexOfPlayer < 0)
			{
				indexOfPlayer = players.Count - 1;
			}

		}
		while (players[indexOfPlayer].Dice.Values.Count == 0); 

		return players[indexOfPlayer];
	}

	#region getters and setters
	public List<Player> Players
	{
		get { return players; }
		set { players = value; }
	}

	public int CurrentPlayerIndex
	{
		get { return currentPlayerIndex; }
		set { currentPlayerIndex = value; }
	}

	public bool SessionActive
	{
		get { return sessionActive; }
		set { sessionActive = value; }
	}

	public Player PlayerFromLastTurn
	{
		get { return playerFromLastTurn; }
		set { playerFromLastTurn = value; }
	}

	public int TurnsPlayed
	{
		get { return this.turnsPlayed; }
		set { this.turnsPlayed = value; }
	}
	#endregion

	public Player CurrentPlayer()
	{
		return Players[currentPlayerIndex];
	}

	public HumanPlayer HumanPlayer()
	{
		foreach (Player p in this.players)
		{
			if (p is LiarsDice.HumanPlayer)
			{
				return p as HumanPlayer;
			}
		}

		return new HumanPlayer("ERROR");
	}

	public int TotalDiceOnTable()
	{
		int countTotalDice = 0;

		foreach (Player p in this.players)
		{
			countTotalDice += p.Dice.Values.Count;
		}

		return countTotalDice;
	}

	public int ActivePlayerCount()
	{
		int countActivePlayers = 0;

		foreach (Player p in this.players)
		{
			if (p.Dice.Values.Count > 0)
			{
				countActivePlayers++;
			}
		}

		return countActivePlayers;
	}
}
