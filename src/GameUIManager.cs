/*
 * Drives the local player's in-game trading panel. It has a company picker cycled by Next and
 * Previous, a signed share amount changed in steps of 500 or typed in, and Play and Pass buttons
 * that are enabled only on the local seat's turn. NewAmount and the static currIndex are the
 * shared state, and every display method derives the sign label, colour and price (current value
 * times absolute amount) from them. Each frame Update mirrors money, XP, round text and lobby
 * waiting state from GameManager. The class also fills visual cards, routes special-card company
 * choices and flies XP stars to the XP icon, crediting XP as each one lands.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using StockExchange;
using UnityEngine.Networking;

public class GameUIManager : NetworkBehaviour
{

    #region SecMethods
    public Image CompanyLogo;
    public Text CompanyName;


    public InputField ToBuyOrSell;
    public Button Next;
    public Button Previous;


    public Button Add;
    public Button Subtract;


    public Button PlayButton;
    public Button PassButton;


    public Text AmountPayable;

    public Button LeaveLobbyBtn;

    public Button StartGameBtn;
    public Text WaitingText;

    public Text RoundText;


    /// <summary>
    /// Index into CompanyListHandler.singleton.ListOfCompany of the selected company; it is static,
    /// so every instance shares it.
    /// </summary>
    public static int currIndex = 0;
    public static GameUIManager singleton = null;

    /// <summary>
    /// Pending signed share count: positive buys, negative sells, and zero sends nothing when
    /// played.
    /// </summary>
    public long NewAmount = 0;

    public Text GameMoney;
    public Text PlayerXP;
    public Image XpImage;

    public List<Sprite> Avatars = new List<Sprite>();

    public GameObject band;

    public GameObject CompanySelectionBox;

    public Transform RightIssueParent;
    public GameObject RightIssuePrefab;


    /// <summary>
    /// Special card waiting for a company choice: OpenSelectionBox sets it, SelectCompany consumes
    /// it, and CloseSelectionBox clears it together with CardName.
    /// </summary>
    private VisualCard Card;
    private string CardName;

    private void OnEnable()
    {
 
    }

    private void OnDisable()
    {

    }

    private void SaveMoney()
    {
    }

    void Awake()
    {
        // A second instance destroys its own GameObject at once, so the first one stays the
        // singleton.
        if(singleton!=null)
        {
            DestroyImmediate(gameObject);
        }else
        {
            singleton = this;
        }
    }

    void Start()
    {

        
        // Runtime listeners are cleared before wiring so each click runs the handlers below only
        // once.
        Next.onClick.RemoveAllListeners();
        Next.onClick.AddListener(() => OnNext());
        
        Previous.onClick.RemoveAllListeners();
        Previous.onClick.AddListener(() => OnPrevious());
        
        
        Add.onClick.RemoveAllListeners();
        Add.onClick.AddListener(() => AddShares());
        
        Subtract.onClick.RemoveAllListeners();
        Subtract.onClick.AddListener(() => SubtractShares());
        
        
        PlayButton.onClick.RemoveAllListeners();
        PlayButton.onClick.AddListener(() => BuyOrSellShare());
        PlayButton.onClick.AddListener(() => SoundManager.Instance.PlayClickSound());
        
        
        PassButton.onClick.RemoveAllListeners();
        PassButton.onClick.AddListener(() => GameManager.LocalPlayer.Pass());
        PassButton.onClick.AddListener(() => SoundManager.Instance.PlayClickSound());
        
        StartGameBtn.onClick.RemoveAllListeners();
        StartGameBtn.onClick.AddListener(() => GameManager.singleton.CallCmdStartGame());
        StartGameBtn.onClick.AddListener(() => SoundManager.Instance.PlayClickSound());



        ToBuyOrSell.text = NewAmount.ToString();
        ToBuyOrSell.textComponent.color = Color.white;

        LeaveLobbyBtn.onClick.RemoveAllListeners();
        LeaveLobbyBtn.onClick.AddListener(() => ShowConfirmationMessage());
        // This needs at least one company at Start; with NewAmount 0 the price shown is 0.
        AmountPayable.text = "Amount Payable " +  MoneyManager.MoneyString((CompanyListHandler.singleton.ListOfCompany[currIndex].CurrentValue * ConvertToAbsolute(NewAmount)), "00");

        // Builds the pool of ten XP stars, one per frame; AddXpAnimation indexes into this pool.
        StartCoroutine(SlowSpawnStars());
    }

    public void ShowConfirmationMessage()
    {
        // Disconect is handed to the message box as its callback, and the click sound plays as
        // soon as the box is asked to show.
        MessageBox.singleton.ShowMessage("Are you sure you want to exit?", () => Disconect());
        PlayClickSound();
    }

    public void PlayClickSound()
    {
        SoundManager.Instance.PlayClickSound();
    }

    void Update()
    {

        // Until the local player has spawned there is no money or XP to show.
        if (GameManager.LocalPlayer != null)
        {
            GameMoney.text = MoneyManager.MoneyString(GameManager.LocalPlayer.Money, "00");
            PlayerXP.text = GameManager.LocalPlayer.PlayerXp.ToString();
        }
        // Round text is copied every frame even while hidden, so it is already current when the
        // game starts.
        RoundText.text = GameManager.singleton.RoundString;

        if (GameManager.singleton.HasGameStarted)
        {
            RoundText.gameObject.SetActive(true);
        }else
        {
            RoundText.gameObject.SetActive(false);
        }
        



        // When the local player has not spawned, the buttons keep whatever state they had.
        // Otherwise Play and Pass are usable only on the local seat's turn while GameManager
        // allows play.
        if(GameManager.LocalPlayer!=null)
        {
            if (GameManager.singleton.CurrentPlayingSeat == GameManager.LocalPlayer.SeatID && GameManager.singleton.CanPlay)
            {
                PlayButton.interactable = true;
                PassButton.interactable = true;
            }
            else
            {
                PlayButton.interactable = false;
                PassButton.interactable = false;
            }

        }





        // Non-host clients get the blocking band until the host starts, then while their player has
        // not spawned or their seat cannot play. The host returns early and leaves these widgets as they are.
        if (!isServer & !GameManager.singleton.HasGameStarted)
        {
            WaitingText.gameObject.SetActive(true);
            StartGameBtn.gameObject.SetActive(false);
            WaitingText.text = "Waiting for host to start the game";
            //Avoids interaction
            band.SetActive(true);
            
        }else if(!isServer && GameManager.singleton.HasGameStarted && (GameManager.LocalPlayer == null || !GameManager.LocalPlayer.seat.CanPlay))
        {
            WaitingText.text = "Waiting Bargain Period to complete";
            WaitingText.gameObject.SetActive(true);
            StartGameBtn.gameObject.SetActive(false);
            band.SetActive(true);
        }
        else
        {
            if (isServer)
                return;


            WaitingText.gameObject.SetActive(false);
            StartGameBtn.gameObject.SetActive(false);

            //Avoids interaction
            band.SetActive(false);
        }

    }


    /// <summary>
    /// Only the upper bound is checked, so an index past the end leaves the logo and name
    /// unchanged.
    /// </summary>
    public void ChangeCompany()
    {


        if (currIndex <= CompanyListHandler.singleton.ListOfCompany.Count-1)
        {
            CompanyLogo.sprite = CompanyListHandler.singleton.ListOfCompany[currIndex].CompanyLogo;
            CompanyName.text = CompanyListHandler.singleton.ListOfCompany[currIndex].Name;
        }

    }

    public void OnNext()
    {
        SoundManager.Instance.PlayClickSound();
        // Wraps around: with five companies, index 4 goes back to 0.
        if (currIndex < CompanyListHandler.singleton.ListOfCompany.Count -1)
        {
            currIndex += 1;
            ChangeCompany();
        }
        else
        {
            currIndex = 0;
            ChangeCompany();
        }

        // Reprices the unchanged amount at the newly selected company's value.
        UpdateValues();
    }

    public void OnPrevious()
    {

        SoundManager.Instance.PlayClickSound();
        // Wraps the other way: index 0 jumps to the last company, which is index 4 when there are
        // five.
        if (currIndex > 0)
        {
            currIndex -= 1;
            ChangeCompany();
        }
        else
        {
            currIndex = CompanyListHandler.singleton.ListOfCompany.Count - 1;
            ChangeCompany();
        }

        UpdateValues();
   }




   /// <summary>
   /// Raises the amount by 500 and redraws it. A positive amount gets a "+" prefix in green and is
   /// payable, a negative amount keeps its minus sign in red and is receivable, and zero is white
   /// and payable; for example, -500 becomes 0 and shows a payable amount of 0.
   /// </summary>
   public void AddShares()
    {
        NewAmount = NewAmount + 500;
        if (NewAmount > 0)
        {
            ToBuyOrSell.text = "+" + NewAmount.ToString();
            ToBuyOrSell.textComponent.color = Color.green;
            ToBuyOrSell.gameObject.SetActive(true);
            // Price is the company's current value times the absolute amount; a value of 12 with
            // +1000 shares gives 12000.
            AmountPayable.text = "Amount Payable " + MoneyManager.MoneyString((CompanyListHandler.singleton.ListOfCompany[currIndex].CurrentValue * ConvertToAbsolute(NewAmount)), "00");
        }
        else if (NewAmount < 0)
        {
            ToBuyOrSell.text = NewAmount.ToString();
            ToBuyOrSell.textComponent.color = Color.red;
            ToBuyOrSell.gameObject.SetActive(true);
            AmountPayable.text = "Amount Receivable " + MoneyManager.MoneyString((CompanyListHandler.singleton.ListOfCompany[currIndex].CurrentValue * ConvertToAbsolute(NewAmount)), "00");
        }
        else
        {
            ToBuyOrSell.text = NewAmount.ToString();
            ToBuyOrSell.textComponent.color = Color.white;
            AmountPayable.text = "Amount Payable " + MoneyManager.MoneyString((CompanyListHandler.singleton.ListOfCompany[currIndex].CurrentValue * ConvertToAbsolute(NewAmount)), "00");
        }
        PlayClickSound();
    }

    /// <summary>
    /// Same three-way display as AddShares, but it leaves the amount unchanged and plays no sound.
    /// It is called after a company change or card generation so the price follows the selected
    /// company.
    /// </summary>
    public void UpdateValues()
    {
        if (NewAmount > 0)
        {
            ToBuyOrSell.text = "+" + NewAmount.ToString();
            ToBuyOrSell.textComponent.color = Color.green;
            ToBuyOrSell.gameObject.SetActive(true);
            AmountPayable.text = "Amount Payable " + MoneyManager.MoneyString((CompanyListHandler.singleton.ListOfCompany[currIndex].CurrentValue * ConvertToAbsolute(NewAmount)), "00");
        }
        else if (NewAmount < 0)
        {
            ToBuyOrSell.text = NewAmount.ToString();

            ToBuyOrSell.textComponent.color = Color.red;
            ToBuyOrSell.gameObject.SetActive(true);
            // ConvertToAbsolute keeps the price positive, so -1000 shares at a value of 12 shows a
            // receivable amount of 12000.
            AmountPayable.text = "Amount Receivable " + MoneyManager.MoneyString((CompanyListHandler.singleton.ListOfCompany[currIndex].CurrentValue * ConvertToAbsolute(NewAmount)), "00");
        }
        else
        {
            ToBuyOrSell.text = NewAmount.ToString();
            ToBuyOrSell.textComponent.color = Color.white;
            AmountPayable.text = "Amount Payable " + MoneyManager.MoneyString((CompanyListHandler.singleton.ListOfCompany[currIndex].CurrentValue * ConvertToAbsolute(NewAmount)), "00");

        }
    }

    /// <summary>
    /// Mirror of AddShares: lowers the amount by 500, so 0 becomes -500 and the display switches to
    /// red and receivable.
    /// </summary>
    public void SubtractShares()
    {
        NewAmount = NewAmount - 500;

        if (NewAmount > 0)
        {
            ToBuyOrSell.text = "+" + NewAmount.ToString();
            ToBuyOrSell.textComponent.color = Color.green;
            ToBuyOrSell.gameObject.SetActive(true);
            AmountPayable.text = "Amount Payable " + MoneyManager.MoneyString((CompanyListHandler.singleton.ListOfCompany[currIndex].CurrentValue * ConvertToAbsolute(NewAmount)), "00");
        }
        else if (NewAmount < 0)
        {
            ToBuyOrSell.text = NewAmount.ToString();
            ToBuyOrSell.textComponent.color = Color.red;
            ToBuyOrSell.gameObject.SetActive(true);
            AmountPayable.text = "Amount Receivable " +  MoneyManager.MoneyString((CompanyListHandler.singleton.ListOfCompany[currIndex].CurrentValue * ConvertToAbsolute(NewAmount)),"00");
        }
        else
        {
            ToBuyOrSell.text = NewAmount.ToString();
            ToBuyOrSell.textComponent.color = Color.white;
            AmountPayable.text = "Amount Payable " +  MoneyManager.MoneyString((CompanyListHandler.singleton.ListOfCompany[currIndex].CurrentValue * ConvertToAbsolute(NewAmount)),"00");
        }
        PlayClickSound();
    }



    public void BuyOrSellShare()
    {
        // A positive amount is bought. A negative amount goes to SellShares still negative, not as
        // its absolute value. Zero sends nothing but is still reset below.
        if (NewAmount > 0)
        {
            GameManager.LocalPlayer.BuyShares(NewAmount, CompanyListHandler.singleton.ListOfCompany[currIndex], string.Empty,false);
        }
        else if (NewAmount < 0)
        {
            GameManager.LocalPlayer.SellShares(NewAmount, CompanyListHandler.singleton.ListOfCompany[currIndex], string.Empty,false);
        }


        // The amount resets after every play, so the next turn starts from 0 shares and a zero
        // price.
        NewAmount = 0;


        AmountPayable.text = "Amount Payable " + MoneyManager.MoneyString((CompanyListHandler.singleton.ListOfCompany[currIndex].CurrentValue * ConvertToAbsolute(NewAmount)), "00");
        ToBuyOrSell.text = NewAmount.ToString();
        ToBuyOrSell.textComponent.color = Color.white;
        PlayClickSound();
    }





    /// <summary>
    /// Copies each seat card's data onto the visual card at the same index. The loop makes a single
    /// pass: isdone is set true after the first pass whether or not the player and seat exist, and
    /// the coroutine then ends after one yielded frame.
    /// </summary>
    public IEnumerator ApplyCardValues()
    {
        bool isdone = false;
        while (!isdone)
        {
            // Without a spawned player and seat, no card is filled in.
            if (GameManager.LocalPlayer != null && GameManager.LocalPlayer.seat != null)
            {


                #region GetCardData

                //Get all cards available to the player
                if (GameManager.LocalPlayer.seat.CardsOnSeat.Count > 0)
                {
                    //Loops for all the cards
                    for (int a = 0; a < VisualCardList.singleton.VisualCardsList.Count; a++)
                    {
                        #region StandardCard
                        // Cards whose type is neither standard nor special leave their visual card
                        // untouched.
                        if (GameManager.LocalPlayer.seat.CardsOnSeat[a].Type == cardtype.standard)
                        {
                            //sets the value of the text
                            VisualCardList.singleton.VisualCardsList[a].ValueText.text = GameManager.LocalPlayer.seat.CardsOnSeat[a].CardValue.ToString();
                            //sets the company logo
                            VisualCardList.singleton.VisualCardsList[a].CompanyLogo.sprite =  CompanyListHandler.FindCompanyByName(GameManager.LocalPlayer.seat.CardsOnSeat[a].CompanyName).CompanyLogo;
                            //sets the company name
                            VisualCardList.singleton.VisualCardsList[a].CompanyName.text = GameManager.LocalPlayer.seat.CardsOnSeat[a].CompanyName;
                            //Sets the inner border corresponding to the company logo fetched
                            VisualCardList.singleton.VisualCardsList[a].InnerBorder.color = CompanyListHandler.FindCompanyByName( GameManager.LocalPlayer.seat.CardsOnSeat[a].CompanyName).InnerBorderColor;
                            // OnCardsGenerated runs only after every field of the card has been
                            // set, for both card types.
                            VisualCardList.singleton.VisualCardsList[a].OnCardsGenerated();
                        }
                        #endregion
                        #region SpecialCard
                        else if (GameManager.LocalPlayer.seat.CardsOnSeat[a].Type == cardtype.special)
                        {
                            //sets the company name as special card name
                            VisualCardList.singleton.VisualCardsList[a].CompanyName.text = GameManager.LocalPlayer.seat.CardsOnSeat[a].SpecialCard;
                            //sets the company icon
                            VisualCardList.singleton.VisualCardsList[a].CompanyLogo.sprite = SpecialCardList.findByName(GameManager.LocalPlayer.seat.CardsOnSeat[a].SpecialCard).Icon;
                            // A special card has no company, so the border is reset to white and
                            // the value text is cleared in case this visual card last showed a
                            // standard card.
                            VisualCardList.singleton.VisualCardsList[a].InnerBorder.color = Color.white;

                            VisualCardList.singleton.VisualCardsList[a].ValueText.text = string.Empty;

                            VisualCardList.singleton.VisualCardsList[a].OnCardsGenerated();
                        }
                        #endregion




                    }
                }
                #endregion
            }
            isdone = true;
            yield return null;
        }
    }

    /// <summary>
    /// StartCoroutine runs ApplyCardValues up to its first yield at once, so the cards are filled
    /// before UpdateValues redraws the amount.
    /// </summary>
    public void OnGameCardsGenerated()
    {
        StartCoroutine(ApplyCardValues());
        UpdateValues();
    }

    /// <summary>
    /// Reconciles typed text with NewAmount. Unsigned text takes the sign of the previous amount:
    /// if NewAmount was -500 and "700" is typed, the text becomes "-700" and NewAmount becomes
    /// -700, shown red as receivable. Signed text is parsed as typed. A failed parse sets NewAmount
    /// to 0, because TryParse writes 0 on failure.
    /// </summary>
    public void OnInputChanged()
    {
        if (!ToBuyOrSell.text.Contains("+") && !ToBuyOrSell.text.Contains("-"))
        {
            if (NewAmount > 0)
            {
                if (!ToBuyOrSell.text.Contains("+") && !ToBuyOrSell.text.Contains("-"))
                {
                    // The prefix is added before parsing, so the parsed value keeps the previous
                    // positive sign.
                    ToBuyOrSell.text = "+" + ToBuyOrSell.text;
                    ToBuyOrSell.textComponent.color = Color.green;
                    long.TryParse(ToBuyOrSell.text, out NewAmount);

                    AmountPayable.text = "Amount Payable " + MoneyManager.MoneyString((CompanyListHandler.singleton.ListOfCompany[currIndex].CurrentValue * ConvertToAbsolute(NewAmount)), "00");
                }
                else if (!ToBuyOrSell.text.Contains("-"))
                {
                    ToBuyOrSell.textComponent.color = Color.green;
                    long.TryParse(ToBuyOrSell.text, out NewAmount);

                    AmountPayable.text = "Amount Payable " + MoneyManager.MoneyString((CompanyListHandler.singleton.ListOfCompany[currIndex].CurrentValue * ConvertToAbsolute(NewAmount)), "00");
                }
            }
            else if (NewAmount < 0)
            {
                if (!ToBuyOrSell.text.Contains("-"))
                {
                    ToBuyOrSell.text = "-" + ToBuyOrSell.text;
                    ToBuyOrSell.textComponent.color = Color.red;
                    long.TryParse(ToBuyOrSell.text, out NewAmount);

                    AmountPayable.text = "Amount Receivable " + MoneyManager.MoneyString((CompanyListHandler.singleton.ListOfCompany[currIndex].CurrentValue * ConvertToAbsolute(NewAmount)), "00");
                }
                else if (!ToBuyOrSell.text.Contains("+"))
                {
                    ToBuyOrSell.textComponent.color = Color.red;
                    long.TryParse(ToBuyOrSell.text, out NewAmount);

                    AmountPayable.text = "Amount Receivable " + MoneyManager.MoneyString((CompanyListHandler.singleton.ListOfCompany[currIndex].CurrentValue * ConvertToAbsolute(NewAmount)), "00");

                }
            }
            else
            {
                // The previous amount was zero, so the unsigned text is parsed as it is and the
                // colour is left unchanged.
                long.TryParse(ToBuyOrSell.text, out NewAmount);

                AmountPayable.text = "Amount Payable " + MoneyManager.MoneyString((CompanyListHandler.singleton.ListOfCompany[currIndex].CurrentValue * ConvertToAbsolute(NewAmount)), "00");

            }

        }
        else
        {
            // Signed text such as "+1500" parses directly; a result of 0 leaves the colour and
            // price label as they were.
            long.TryParse(ToBuyOrSell.text, out NewAmount);

            if (NewAmount > 0)
            {
                ToBuyOrSell.textComponent.color = Color.green;
                AmountPayable.text = "Amount Payable " + MoneyManager.MoneyString((CompanyListHandler.singleton.ListOfCompany[currIndex].CurrentValue * ConvertToAbsolute(NewAmount)), "00");
            }
            else if (NewAmount < 0)
            {
                ToBuyOrSell.textComponent.color = Color.red;
                AmountPayable.text = "Amount Receivable " + MoneyManager.MoneyString((CompanyListHandler.singleton.ListOfCompany[currIndex].CurrentValue * ConvertToAbsolute(NewAmount)), "00");
            }



        }

    }

    /// <summary>
    /// Sells all shares, then saves XP and game data, and only then shuts the network down, so the
    /// sale and the saves run while the session is still up.
    /// </summary>
    public void Disconect()
    {
        SoundManager.Instance.PlayClickSound();
        GameManager.LocalPlayer.sellAllShares();

        DataSaver.SaveXp();
        PlayServiceManager.instance.SaveGameData();
        NetworkManager.Shutdown();
    }

    /// <summary>
    /// Remembers which card opened the box so that SelectCompany knows which card to play.
    /// </summary>
    public void OpenSelectionBox(string CardName, VisualCard Card)
    {
        CompanySelectionBox.SetActive(true);
        this.CardName = CardName;
        this.Card = Card;
    }


    public void CloseSelectionBox()
    {
        CompanySelectionBox.SetActive(false);
        CardName = string.Empty;
        Card = null;
    }

    /// <summary>
    /// Out of turn a card does nothing and stays unused. A Debenture card is marked used only when the
    /// chosen company is bankrupt (its value zero or below); any other card is always marked used.
    /// </summary>
    public void SelectCompany(string companyName)
    {
        if (GameManager.singleton.CurrentPlayingSeat != GameManager.LocalPlayer.SeatID)
        {
            CloseSelectionBox();
            return;
        }
        GameManager.LocalPlayer.UseSpecialCard(CardName, companyName);


        if (CardName == "Debenture")
        {
            // The company's value is read after UseSpecialCard has been called.
            if (CompanyListHandler.FindCompanyByName(companyName).CurrentValue <= 0)
            {
                Card.SetUsed();
            }
        }else
        {
            Card.SetUsed();
        }

        
        CloseSelectionBox();
    }

    public void AddRightIssue(string CompanyName)
    {
        // Each call adds another entry under RightIssueParent, tagged with the company name.
        GameObject prefab = Instantiate(RightIssuePrefab, RightIssueParent);
        RightIssuePrefab script = prefab.GetComponent<RightIssuePrefab>();
        script.CoName = CompanyName;
    }
    #endregion


    /// <summary>
    /// For example, -1500 gives 1500, while 0 and positive values pass through unchanged.
    /// </summary>
    public long ConvertToAbsolute(long Value)
    {
        long Abs = Value;

        if (Value < 0)
        {
            Abs = -Value;
        }
        return Abs;
    }

    /// <summary>
    /// Launches at most ten stars, one per frame, each slower than the last: the speeds passed are
    /// 9.5, 9.0 and so on down to 5.0 for the tenth. Each star also receives the count still
    /// unawarded after it, so with 25 XP star 0 gets 24 and star 9 gets 15. A zero or negative
    /// Amount launches nothing.
    /// </summary>
    public IEnumerator AddXpAnimation(int Amount)
    {
        Vector2 StartPos = GameManager.LocalPlayer.transform.position;
        Vector2 EndPoint = XpImage.transform.position;
        float Speed = 10;
        float Gap = 0.5f;
        int iterations = 0;
        int Added = 0;

        if (Amount > 10)
        {
            iterations = 10;
        }else
        {
            iterations = Amount;
        }

        for (int i = 0; i < iterations; i++)
        {
            
            // Reuses pooled stars from SlowSpawnStars, moving each back to the player's position
            // before showing it.
            SpawnedXpStars[i].transform.position = StartPos;
            SpawnedXpStars[i].SetActive(true);
            Added++;

            StartCoroutine(MoveTowards(SpawnedXpStars[i].transform, StartPos,  EndPoint,Speed - Gap,i, Amount - Added, Amount));

            Speed = Speed - Gap;

            
            yield return null;
        }
        
    }

 



    public GameObject XpStarPrefab;

    public Transform XpStarParent;

    List<GameObject> SpawnedXpStars = new List<GameObject>();
    /// <summary>
    /// Creates exactly ten inactive stars, one per frame, matching the ten-star cap in
    /// AddXpAnimation.
    /// </summary>
    private IEnumerator SlowSpawnStars()
    {
        for (int i = 0; i < 10; i++)
        {
            GameObject clone = Instantiate(XpStarPrefab, XpStarParent);
            clone.SetActive(false);
            SpawnedXpStars.Add(clone);

            yield return null;
        }
    }


    /// <summary>
    /// Moves a star at time units per second until it is within 0.005 of the icon, then credits XP.
    /// Stars 0 to 8 add 1 each and star 9 adds remaining+1; with Amount 25, nine stars add 9 and
    /// star 9 adds 16, for 25 in total. The popup comes from the last star, which starts last and
    /// moves slowest: star Amount-1 when Amount is below 10, otherwise star 9.
    /// </summary>
    public IEnumerator MoveTowards(Transform player, Vector2 StartPoint, Vector2 Endpoint, float time, int IterationNum, int remaining, int Amount)
    {
        while (Vector2.Distance(player.position, Endpoint) > 0.005f)
        {

            
                player.position = Vector2.MoveTowards(player.position, Endpoint, time * Time.deltaTime);
                yield return null;
            
        }

        if (IterationNum < 9)
        {
            XpManager.AddXp(1, false);
            if (IterationNum == Amount -1)
            {
                PopManager.Instance.Pop(XpPopPos, 10f,20f, "+" + Amount, Color.white);
            }
            
        }
        else
        {
            XpManager.AddXp(remaining+1, false);
            PopManager.Instance.Pop(XpPopPos, 10f, 20f, "+" + Amount, Color.white);
        }
        // Each arrival pulses the XP icon and hides the star, returning it to the pool.
        StartCoroutine(PlayHitAnim());
        player.gameObject.SetActive(false);
    }

    bool IsXpIconBusy = false;
    /// <summary>
    /// Grows the icon from scale 1 to 1.3 and back at 20 units per second, then forces the scale to
    /// exactly 1.
    /// </summary>
    public IEnumerator PlayHitAnim()
    {
        // A hit arriving while the pulse is running skips the pulse and leaves the running one as it is.
        if (!IsXpIconBusy)
        {
            
            IsXpIconBusy = true;
            XpImage.transform.localScale = Vector3.one;

            Vector3 StartSize = Vector3.one;

            Vector3 EndSize = StartSize + Vector3.one * 0.3f;
            
            while (XpImage.transform.localScale != EndSize )
            {

                XpImage.transform.localScale = Vector3.MoveTowards(XpImage.transform.localScale, EndSize,  20f * Time.deltaTime);
                yield return null ;
            }

            EndSize = StartSize;
            while (XpImage.transform.localScale != EndSize)
            {

                XpImage.transform.localScale = Vector3.MoveTowards(XpImage.transform.localScale, EndSize, 20f * Time.deltaTime);
                yield return null;
            }

            IsXpIconBusy = false;
            XpImage.transform.localScale = Vector3.one;
        }
    }




    /// <summary>
    /// Position where the "+Amount" XP popup appears.
    /// </summary>
    public Transform XpPopPos;

}
