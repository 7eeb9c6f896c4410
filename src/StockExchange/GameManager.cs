using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace StockExchange
{
	/// <summary>
	/// Runs the table on the host: seats and bots, dealing, the turn timer and the bargain periods. A bargain
	/// period is three rounds; Player.PlayNext passes the turns and Player.Update ends the period after round 3.
	/// </summary>
	public class GameManager : NetworkBehaviour
	{
		public static GameManager singleton;
		public static Player LocalPlayer;

		public List<Seat> Seats = new List<Seat>();
		public int SelectedTier;
		public long StartingMoney;
		public float MaxTime;
		public GameObject BotPrefab;

		[SyncVar]
		public bool HasGameStarted;
		[SyncVar]
		public bool CanPlay;
		[SyncVar]
		public bool IsGameOnWait;
		[SyncVar]
		public long CurrentPlayingSeat;
		[SyncVar]
		public long CurrentRound;
		[SyncVar]
		public long BarginPeriod;
		[SyncVar]
		public float currentTime;
		[SyncVar]
		public string RoundString;

		void Awake()
		{
			singleton = this;
		}

		// The turn passes when its time runs out.
		void Update()
		{
			if (isServer && HasGameStarted && !IsGameOnWait && CurrentPlayingSeat > 0)
			{
				currentTime -= Time.deltaTime;
				if (currentTime <= 0)
					LocalPlayer.PlayNext();
			}
		}

		public Seat FindSeatByID(long ID)
		{
			return Seats[(int)ID - 1];
		}

		public void CallCmdStartGame()
		{
			CmdStartGame();
		}

		/// <summary>
		/// Starts the game once. In single player a bot takes each free seat.
		/// </summary>
		[Command]
		void CmdStartGame()
		{
			if (HasGameStarted)
				return;
			if (LANManager.instance.IsSinglePlayer)
			{
				for (int i = 0; i < Seats.Count; i++)
				{
					if (!Seats[i].IsOccupied)
					{
						BotPlayer Bot = Instantiate(BotPrefab, Seats[i].transform).GetComponent<BotPlayer>();
						Bot.SeatID = i + 1;
						Bot.seat = Seats[i];
						Seats[i].OccupieSeat();
					}
				}
			}
			BarginPeriod = 1;
			HasGameStarted = true;
			CanPlay = true;
			StartBargainPeriod();
		}

		/// <summary>
		/// Each company's value moves by the sum of the cards dealt for it on all seats in this period; then the
		/// next period begins, and the seats that waited play in it.
		/// </summary>
		public void CalculateAndRestart()
		{
			foreach (Company company in CompanyListHandler.singleton.ListOfCompany)
			{
				long Change = 0;
				foreach (Seat seat in Seats)
				{
					foreach (Card card in seat.CardsOnSeat)
					{
						if (card.CompanyName == company.Name)
							Change += card.CardValue;
					}
				}
				company.NetworkCurrentValue = company.CurrentValue + Change;
			}
			BarginPeriod++;
			foreach (Seat seat in Seats)
				seat.CanPlay = seat.IsOccupied;
			IsGameOnWait = false;
			StartBargainPeriod();
		}

		// Each company records the period, each taken seat gets new cards, and round 1 starts with the first seat.
		void StartBargainPeriod()
		{
			foreach (Company company in CompanyListHandler.singleton.ListOfCompany)
				company.OnBargainPeriodChanged();
			foreach (Seat seat in Seats)
			{
				seat.CardsOnSeat.Clear();
				for (int i = 0; seat.IsOccupied && i < VisualCardList.singleton.VisualCardsList.Count; i++)
					seat.CardsOnSeat.Add(new Card().GenerateRandom());
			}
			NetworkCurrentPlayingSeat = 0;
			NetworkCurrentRound = 0;
			LocalPlayer.PlayNext();
			RpcCardsGenerated();
		}

		[ClientRpc]
		void RpcCardsGenerated()
		{
			GameUIManager.singleton.OnGameCardsGenerated();
		}

		public bool NetworkIsGameOnWait
		{
			get { return IsGameOnWait; }
			set { SetSyncVar<bool>(value, ref IsGameOnWait, 4); }
		}
		public long NetworkCurrentPlayingSeat
		{
			get { return CurrentPlayingSeat; }
			set { SetSyncVar<long>(value, ref CurrentPlayingSeat, 8); }
		}
		public long NetworkCurrentRound
		{
			get { return CurrentRound; }
			set { SetSyncVar<long>(value, ref CurrentRound, 16); }
		}
		public float NetworkcurrentTime
		{
			get { return currentTime; }
			set { SetSyncVar<float>(value, ref currentTime, 64); }
		}
		public string NetworkRoundString
		{
			get { return RoundString; }
			set { SetSyncVar<string>(value, ref RoundString, 128); }
		}
	}
}
