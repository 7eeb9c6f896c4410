/*
 * Networked player for a turn-based share-trading game built on UNet. Each client's own instance
 * sends its name, avatar, money and XP to the server through Command methods, and the server
 * relays them to every copy through ClientRpc methods that write the SyncVar-backed Network
 * properties. Update attaches the player to its seat once SeatID arrives, draws the turn timer for
 * the seat whose turn it is, and plays an XP animation when money rises. Successful buys and
 * sells, passes and the Debenture card end by calling PlayNext, which moves GameManager's seat and
 * round counters to the next seat that can play.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Networking;
using StockExchange;
public class Player : NetworkBehaviour {

	public Text PlayerName;
	public Image Avatar;
	public Image Fill;
	[SerializeField]
	public Seat seat;
	[SyncVar]
	public long SeatID;
	[SyncVar]
	public string GamingName;
	[SyncVar]
	public long Money;
	[SyncVar]
	public long PlayerXp;
	public PlayerShares Shares;
	public List<Card> CurrentCards = new List<Card>();
	[SyncVar]
	public int AvatarIndex;
	private bool Applied;
	private bool SoundPlayed;
	/// <summary>
	/// Money level already rewarded with XP; Update compares Money against it so each rise triggers
	/// one XP animation.
	/// </summary>
	private long MoneyCheckPoint;
		// Use this for initialization
	void Start () {
		
		Shares = GetComponent<PlayerShares> ();
		if (isLocalPlayer) {
			// Only the owning client publishes its identity and starting money; the Cmd/Rpc round
			// trip then writes the SyncVars on every copy.
			NetworkAvatarIndex = Settings.AvatarIndex;
			CmdUpdateGamingName (UserData.GamingName, AvatarIndex);
			GameManager.LocalPlayer = this;
			NetworkMoney = GameManager.singleton.StartingMoney;
			CmdSetMoney (Money, XpManager.GetXp());
			// Whenever XP changes, the new XP is resent together with the current money and posted
			// to the leaderboard.
			XpManager.OnXpChanged = delegate {
				NetworkPlayerXp = XpManager.GetXp();
				CmdSetMoney(Money, PlayerXp);
				PlayServiceManager.instance.PostScoreToLeaderboard(XpManager.GetXp() );
			};
		}
		// Sets the baseline so the starting money itself does not count as a gain.
		MoneyCheckPoint = Money;
	}
	
	// Update is called once per frame
	void Update () {
		PlayerName.text = GamingName;
		Avatar.sprite = GameUIManager.singleton.Avatars[AvatarIndex];

		if (isLocalPlayer) {
			// Only increases are rewarded and the checkpoint never moves down, so money lost and
			// then regained up to the old checkpoint earns nothing.
			if (Money > MoneyCheckPoint) {
				OnMoneyCheckPointCrossed (MoneyCheckPoint);
				MoneyCheckPoint = Money;
			}
		}

		if (isLocalPlayer && Input.GetKeyDown (KeyCode.B)) {
			OnMoneyCheckPointCrossed (MoneyCheckPoint-50000);
		}

		// The seat arrives as a SyncVar id, so the player attaches to the matching seat on the
		// first frame the id is positive. It is reparented with unit scale and zero offset to sit
		// in the seat's layout, and only the server marks the seat occupied.
		if (seat == null && SeatID>0) {
			Assign (GameManager.singleton.FindSeatByID (SeatID));
			if (transform.parent != seat.transform) {
				transform.SetParent (seat.transform);
				transform.localScale = new Vector3 (1, 1, 1);
				transform.localPosition = Vector3.zero;
				seat.AssignedPlayer = this;
				if (isServer) {
					seat.OccupieSeat();
				}
			}
		}
		if (GameManager.singleton.CurrentPlayingSeat == SeatID) {
			
			// SoundPlayed limits the turn sound to once per turn; PlayNext resets it on the
			// instance that calls it.
			if (!SoundPlayed && GameManager.singleton.HasGameStarted) {
				SoundManager.Instance.PlayChanceSound ();
				SoundPlayed = !SoundPlayed;
			}
			// The ring shows currentTime as a share of MaxTime: red under a quarter, green
			// otherwise.
			Fill.fillAmount = GameManager.singleton.currentTime / GameManager.singleton.MaxTime;
			if (Fill.fillAmount < 0.25) {
				Fill.color = Color.red;
			} else {
				Fill.color = Color.green;
			}
		} else {
			Fill.fillAmount = 0;
		}

		// After round 3 the server puts the game on hold, clears the playing seat and schedules
		// CalculateAndRestart two seconds later.
		if(isServer && GameManager.singleton.CurrentRound>3){
			GameManager.singleton.NetworkRoundString = "Please Wait";
			GameManager.singleton.NetworkCurrentRound = 0;
			GameManager.singleton.NetworkIsGameOnWait = true;
			GameManager.singleton.NetworkCurrentPlayingSeat = 0;
			Invoke("CallCalculation",2);
		}
		if(!isLocalPlayer){
			return;
		}
	}

	void CallCalculation(){
		GameManager.singleton.CalculateAndRestart ();
	}

	/// <summary>
	/// In single player the XP steps scale with the gain in thousands, rounded: a rise from 20000
	/// to 32600 gives a difference of 12600 and 13 steps. Multiplayer gives one step per rise.
	/// </summary>
	void OnMoneyCheckPointCrossed(long LastCheckPoint){
		if (LANManager.instance.IsSinglePlayer) {
			var difference = Mathf.Abs(Money - LastCheckPoint);
			var CrossedByThousand = Mathf.RoundToInt((float)difference/1000);
			StartCoroutine (GameUIManager.singleton.AddXpAnimation(CrossedByThousand));
		} else {
			StartCoroutine (GameUIManager.singleton.AddXpAnimation (1));
		}
	}
	public void Assign(Seat S){
		seat = S;
	}

	/// <summary>
	/// The id travels client to server to all clients so every copy's SeatID SyncVar is set.
	/// </summary>
	public void AssignID(long ID){
		CmdAssignID (ID);
	}
	[Command]
	void CmdAssignID(long ID){
		RpcAssignID (ID);
	}
	[ClientRpc]
	void RpcAssignID(long ID){
		NetworkSeatID = ID;
	}

	/// <summary>
	/// Runs only while rounds 1 to 3 are in progress. Seat numbers start at 1; seat 0 or the last
	/// seat wraps to seat 1 and starts a new round. A seat whose CanPlay is false is stepped over
	/// by recursing. With 4 seats and seat 4 playing, the next seat is 1 and the round goes up; if
	/// Seats[0] cannot play, the recursion moves on to seat 2. If no seat can play, each wrap
	/// raises the round until it passes 3 and the recursion stops without sending anything.
	/// </summary>
	public void PlayNext(){
		if(GameManager.singleton.CurrentRound <=3){
			if(GameManager.singleton.CurrentPlayingSeat <1){
				if(GameManager.singleton.Seats[0].CanPlay){
					GameManager.singleton.NetworkCurrentPlayingSeat = 1;
				}else{
					GameManager.singleton.NetworkCurrentPlayingSeat = 1;
					GameManager.singleton.NetworkCurrentRound ++;
					PlayNext();
					return;
				}
				GameManager.singleton.NetworkCurrentRound ++;
			}else if(GameManager.singleton.CurrentPlayingSeat>=GameManager.singleton.Seats.Count){
				if(GameManager.singleton.Seats[0].CanPlay){
					GameManager.singleton.NetworkCurrentPlayingSeat = 1;
				}else{
					GameManager.singleton.NetworkCurrentPlayingSeat = 1;
					GameManager.singleton.NetworkCurrentRound ++;
					PlayNext();
					return;
				}
				GameManager.singleton.NetworkCurrentRound ++;
			}
			else {
				if(GameManager.singleton.Seats[(int)GameManager.singleton.CurrentPlayingSeat].CanPlay){
					GameManager.singleton.NetworkCurrentPlayingSeat ++;
				}else{
					GameManager.singleton.NetworkCurrentPlayingSeat ++;
					PlayNext();
					return;
				}
			}
			SoundPlayed = false;
			// The seat and round computed here are sent to the server, which also resets the timer
			// to MaxTime and sets the round label.
			CmdPlayNext(GameManager.singleton.CurrentPlayingSeat,GameManager.singleton.CurrentRound);
		}
	}

	[Command]
	public void CmdPlayNext(long NextSeat,long CurrentRound){
		
		GameManager.singleton.NetworkCurrentPlayingSeat = NextSeat;
		GameManager.singleton.NetworkCurrentRound = CurrentRound;
		GameManager.singleton.NetworkcurrentTime = GameManager.singleton.MaxTime;
		GameManager.singleton.NetworkRoundString = "ROUND " + CurrentRound;
	}
	/// <summary>
	/// Value is the share count. A right issue prices each share at a flat 10 instead of the
	/// company's current value. For example, 5 shares at 200 need Money of at least 1000 and leave
	/// Money minus 1000. The ledger records the cost as a negative amount, and the turn passes only
	/// on success.
	/// </summary>
	public virtual void BuyShares(long Value, Company company,string Extra = "",bool UsingRightIssue = false){

		long calculateMoney = Money;
		if (company.CurrentValue > 0) {
			if (calculateMoney >= Value * (UsingRightIssue ? 10 : company.CurrentValue)) {
				Shares.CmdUpdateShareQuantity (company.Name, Value);
				if (!UsingRightIssue) {
					calculateMoney = calculateMoney - (Value * company.CurrentValue);
					CmdSetMoney (calculateMoney, PlayerXp);
					DataList.GetInstance ().MakeEntry (company.Name, GameUIManager.singleton.ConvertToAbsolute (Value), 
						company.CurrentValue, 0, -GameUIManager.singleton.ConvertToAbsolute (Value) * company.CurrentValue, calculateMoney);
				} else {

					calculateMoney = calculateMoney - (Value * 10);
					CmdSetMoney (calculateMoney, PlayerXp);
					DataList.GetInstance ().MakeEntry (company.Name, GameUIManager.singleton.ConvertToAbsolute (Value), 
						10, 0, -GameUIManager.singleton.ConvertToAbsolute (Value) * 10, calculateMoney);
				}
				CmdBuyPop (company.Name, Value,Extra);
				SoundManager.Instance.PlayMoneyEarnedSound ();
				PlayNext ();
			} else {
				MessageBox.singleton.ShowMessage ("Sorry You Dont Have Enough Money");
				SoundManager.Instance.PlayErrorSound ();
			}
		} else {
			MessageBox.singleton.ShowMessage ("Bankrupted company's Share cannot be bought");
			SoundManager.Instance.PlayErrorSound ();
		}
	}

	/// <summary>
	/// The holdings check compares -Value with the shares held, so a normal sale passes a negative
	/// Value to CmdUpdateShareQuantity.
	/// </summary>
	public virtual void SellShares(long Value, Company company,string Extra = "",bool DirectSell = false){
		long calculateMoney = Money;
		if (!DirectSell) {
			if (company.CurrentValue > 0) {
				if (-Value <= Shares.GetShareStatus (company.Name)) {
					Shares.CmdUpdateShareQuantity (company.Name, Value);
					calculateMoney = calculateMoney + ((GameUIManager.singleton.ConvertToAbsolute (Value)) * company.CurrentValue);
					CmdSetMoney (calculateMoney, PlayerXp);
					CmdSellPop (company.Name, GameUIManager.singleton.ConvertToAbsolute (Value),Extra);
					DataList.GetInstance ().MakeEntry (company.Name, GameUIManager.singleton.ConvertToAbsolute (Value), 
						company.CurrentValue, GameUIManager.singleton.ConvertToAbsolute (Value) * company.CurrentValue, 0, calculateMoney);
					SoundManager.Instance.PlayMoneyEarnedSound ();
					PlayNext ();
				} else {
					MessageBox.singleton.ShowMessage ("Sorry You Dont Have Enough Shares To Sell");
					SoundManager.Instance.PlayErrorSound ();
				}
			} else {
				MessageBox.singleton.ShowMessage ("Chance Lost, Bankrupted company's Share cannot be sold");
				SoundManager.Instance.PlayErrorSound ();
			}
		} else {
			// DirectSell only credits Value times the current price and leaves the share count
			// unchanged; a bankrupt company credits nothing.
			if (company.CurrentValue > 0) {
				AddMoney (Value * company.CurrentValue);
			}
		}
	}
	public void CmdUpdateValue(long Value,string CompanyName){
		var company = CompanyListHandler.FindCompanyByName(CompanyName);
		company.CmdUdateValue(Value);
	}

	public virtual void Pass(){
		CmdPass ();
	}

	[Command]
	void CmdPass(){
		RpcPass ();
		PlayNext ();
	}

	[ClientRpc]
	void RpcPass(){
		PopManager.Instance.Pop(transform,5,1,"Passed",Color.white);
	}

	[Command]
	void CmdBuyPop(string company,long Value,string Extra){
		RpcBuyPop (company, Value,Extra);
	}
	[ClientRpc]
	void RpcBuyPop(string company,long Value,string Extra){
		PopManager.Instance.Pop(transform,5,1,"Bought " + Value + " Shares of " + company + Extra,Color.green);
	}
	[Command]
	void CmdSellPop(string company,long Value,string Extra){
		RpcSellPop (company, Value,Extra);
	}
	[ClientRpc]
	void RpcSellPop(string company,long Value,string Extra){
		PopManager.Instance.Pop(transform,5,1,"Sold " + Value + " Shares of " + company + Extra,Color.red);
	}




	#region Special
	/// <summary>
	/// Requests are ignored unless it is this player's turn, and card names not listed here do
	/// nothing.
	/// </summary>
	public void UseSpecialCard(string CardName,string CompanyName = ""){
		if (GameManager.singleton.CurrentPlayingSeat == SeatID) {
			if (CardName == "Right Issue") {
				CmdApplyRightIssue (CompanyName);
			} else if (CardName == "Debenture") {
				CmdApplyDebenture (CompanyName);
			} else if (CardName == "Suspend") {
				CmdApplySuspend (CompanyName);
			}else if (CardName == "Load Stock Matured") {
				CmdApplyLoadStockMatured();
			}
		}
	}
	[Command]
	public void CmdApplyDebenture(string companyName){
		RpcApplyDebenture (companyName);
	}
	[ClientRpc]
	public void RpcApplyDebenture(string companyName){
		// Only the owning client acts, since only it can issue the follow-up Commands.
		if (!isLocalPlayer)
			return;
		var money = Money;
		Company company = CompanyListHandler.FindCompanyByName (companyName);
		// A bankrupt company's shares are paid out at the first CompanyinfoList value and then
		// cleared: 30 shares at 150 add 4500.
		if (company.CurrentValue <= 0) {
			money = money + (Shares.GetShareStatus (company.Name) * company.CompanyinfoList [0].Value);
			CmdSellPop(company.Name,Shares.GetShareStatus(company.Name)," using Debenture");
			Shares.CmdUpdateShareQuantity(company.Name,-Shares.GetShareStatus(company.Name));
			CmdSetMoney (money, PlayerXp);
			PlayNext ();
		} else {
			MessageBox.singleton.ShowMessage ("Debenture can only be used on bankrupt companies");
			SoundManager.Instance.PlayErrorSound ();
		}
	}


	[Command]
	public void CmdApplyRightIssue (string companyName){
		RpcApplyRightIssue (companyName);
	}
	[ClientRpc]
	public void RpcApplyRightIssue (string companyName){
		GameUIManager.singleton.AddRightIssue (companyName);
	}
	[Command]
	public void CmdApplySuspend (string companyName){
		RpcApplySuspend (companyName);

	}


	[ClientRpc]
	public void RpcApplySuspend (string companyName){
		// Resets the company's current value to its first CompanyinfoList entry on every client.
		CompanyListHandler.FindCompanyByName (companyName).NetworkCurrentValue = 
			CompanyListHandler.FindCompanyByName (companyName).CompanyinfoList [0].Value;
		PopManager.Instance.Pop(transform,5,1,"Suspended " + companyName,Color.red);

	}

	public void CmdApplyLoadStockMatured(){
		RpcApplyLoadStockMatured ();

	}
	public void RpcApplyLoadStockMatured(){
		if (isLocalPlayer) {
			CmdPop ("Used Load Stock Matured");
			// Raising the checkpoint by the same 10000 keeps this bonus from earning XP.
			MoneyCheckPoint = MoneyCheckPoint + 10000;
			AddMoney(10000);
		}
	}
	[Command]
	public void CmdPop(string Message){
		RpcPop (Message);
	}
	[ClientRpc]
	public void RpcPop(string Message){
		PopManager.Instance.Pop(transform,10,1,Message,Color.white);
	}
	#endregion
	#region Gaming Name Sync


	[Command]
	void CmdUpdateGamingName(string Name,int AvatarIndex){
		RpcUpdateGamingName (Name,AvatarIndex);
	}
	[ClientRpc]
	void RpcUpdateGamingName(string Name,int AvatarIndex){
		NetworkGamingName = Name;
		NetworkAvatarIndex = AvatarIndex;
	}

	[Command]
	void CmdSetMoney(long Value,long Xp ){
		RpcSetMoney (Value,Xp);
	}
	[ClientRpc]
	void RpcSetMoney(long Value,long Xp){
		NetworkMoney = Value;
		NetworkPlayerXp = Xp;
	}

	#endregion
	public void sellAllShares()
	{
		// Cashes out every holding at current prices through the DirectSell path.
		foreach (PlayerCompanyDetails companyDetails in Shares.playerDetails) {
			SellShares(Shares.GetShareStatus(companyDetails.CompanyName),CompanyListHandler.FindCompanyByName(companyDetails.CompanyName),string.Empty,true);
		}
	}
	/// <summary>
	/// Writes the local copy first, then syncs the new total through the server.
	/// </summary>
	public void AddMoney(long Value){
		NetworkMoney = Money + Value;
		CmdSetMoney (Money,PlayerXp);
	}
	public void SubtractMoney(long Value){
		NetworkMoney = Money - Value;
		CmdSetMoney (Money,PlayerXp);
	}
	/// <summary>
	/// Each property writes its field through SetSyncVar with its own dirty bit (1, 2, 4, 8, 16),
	/// so only changed fields are marked for sending.
	/// </summary>
	public long NetworkSeatID{
		get{
			return SeatID;
		}
		set{
			SetSyncVar<long>(value,ref SeatID,1);

		}
	}
	public string NetworkGamingName{
		get{
			return GamingName;
		}
		set{
			SetSyncVar<string>(value,ref GamingName,2);

		}
	}
	public long NetworkMoney{
		get{
			return Money;
		}
		set{
			SetSyncVar<long>(value,ref Money,4);

		}
	}

	public long NetworkPlayerXp{
		get{
			return PlayerXp;
		}
		set{
			SetSyncVar<long>(value,ref PlayerXp,8);

		}
	}
	public int NetworkAvatarIndex{
		get{
			return AvatarIndex;
		}
		set{
			SetSyncVar<int>(value,ref AvatarIndex,16);

		}
	}
}
