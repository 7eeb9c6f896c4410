/*
 * Models one tradable company in a networked game: it holds a synced current value and a
 * replicated history of (bargain period, value) records. Each frame it shows the value and a
 * gain/loss arrow, found by comparing the value with the record for the previous period.
 * OnBargainPeriodChanged must run once per period so that lookup has something to find. Clicking
 * either button opens the shared info window, but only after the game has started. The struct list
 * classes carry the history and per-player holdings over the network.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using StockExchange;

public class Company : NetworkBehaviour
{
    public string Name;
    [SerializeField]
    [SyncVar]
    public long CurrentValue;
    public Sprite CompanyLogo;
    public Color InnerBorderColor;

    public Text ShareNameText;
    public Text ShareCurrentValueText;
    public Image PandLIcon;

    public Button Info;
    public Button Parent;

    public CompanyDataList CompanyinfoList = new CompanyDataList();

    public Company() { }

    public Company(string Name, long Value)
    {
        this.Name = Name;
        this.CurrentValue = Value;
    }

    void Start()
    {
        ShareNameText.text = Name;
        PandLIcon.enabled = false;

        // RemoveAllListeners clears listeners added at runtime, so each click adds just the two
        // handlers below: the info box and the click sound.
        Info.onClick.RemoveAllListeners();
        Info.onClick.AddListener(delegate {
            OpenInfoBox();
        });
        Info.onClick.AddListener(delegate
        {
            SoundManager.Instance.PlayClickSound();
        });

        Parent.onClick.RemoveAllListeners();
        Parent.onClick.AddListener(delegate {
            OpenInfoBox();
        });
        Parent.onClick.AddListener(delegate
        {
            SoundManager.Instance.PlayClickSound();
        });
    }

    public void OnBargainPeriodChanged()
    {
        // Snapshots the current value under the current period. If this runs twice in one period,
        // the record added later is the one getCompanyValue finds.
        CompanyData Data = new CompanyData(GameManager.singleton.BarginPeriod, CurrentValue);
        CompanyinfoList.Add(Data);
    }

    void Update() {

        if (GameManager.singleton.BarginPeriod > 1)
        {
            // If no record exists for the previous period, the lookup returns 0, so any positive
            // value shows green. For example, previous 100 and current 120 gives a green arrow at
            // 90 degrees, and 120 against 150 gives a red one at -90.
            if (getCompanyValue(GameManager.singleton.BarginPeriod - 1) < this.CurrentValue)
            {
                PandLIcon.enabled = true;
                PandLIcon.color = Color.green;
                PandLIcon.transform.rotation = Quaternion.Euler(0, 0, 90);
            }
            else if (getCompanyValue(GameManager.singleton.BarginPeriod - 1) > this.CurrentValue)
            {
                PandLIcon.enabled = true;
                PandLIcon.color = Color.red;
                PandLIcon.transform.rotation = Quaternion.Euler(0, 0, -90);
            }
            else
            {
                PandLIcon.enabled = false;
            }
        }

        // The text refreshes every frame, even in period 1, where the arrow logic is skipped.
        ShareCurrentValueText.text = this.CurrentValue.ToString();
    }

    void OpenInfoBox()
    {
        // Clicks before the game starts do nothing.
        if (GameManager.singleton.HasGameStarted)
            CompanyInfoList.instance.OpenList(this);
    }

    /// <summary>
    /// Scans the whole history linearly, so the last matching record wins. It returns 0 when no
    /// record matches.
    /// </summary>
    public long getCompanyValue(long BargainPeriod)
    {
        long Value = 0;
        foreach (CompanyData d in CompanyinfoList)
            if(d.BargainPeriod == BargainPeriod)
            Value = d.Value;

        return Value;
    }

    // Called when we are on the client to update values
    [Command]
    public void CmdUdateValue(long Value)
    {
        // As a UNET Command this body runs on the server, and assigning the SyncVar there sends
        // the value to clients.
        this.CurrentValue = Value;
    }

    public class CompanyDataList : SyncListStruct<CompanyData>
    {
    }

    public long NetworkCurrentValue
    {
        get
        {
            return CurrentValue;
        }
        set
        {
            // SetSyncVar stores the value and flags dirty bit 1 so the change is sent.
            SetSyncVar<long>(value, ref CurrentValue, 1);
        }
    }
}

public struct CompanyData
{
    public long BargainPeriod;
    public long Value;

    public CompanyData(long barginPeriod, long value)
    {
        BargainPeriod = barginPeriod;
        Value = value;
    }
}

public struct PlayerCompanyDetails
{
    public string CompanyName;
    public long ShareValue;

    public PlayerCompanyDetails(string CompanyName, long ShareValue)
    {
        this.CompanyName = CompanyName;
        this.ShareValue = ShareValue;
    }

    public void SubtractShareValue(long Value)
    {
        this.ShareValue -= Value;
    }

    public void AddShareValue(long Value)
    {
        this.ShareValue += Value;
    }
}

public class SyncPlayerCompanyDetails : SyncListStruct<PlayerCompanyDetails>
{
    public override void SerializeItem(NetworkWriter writer, PlayerCompanyDetails item)
    {
        writer.Write(item.CompanyName);
        // Packed encoding takes ulong, so the long is reinterpreted. A negative share value still
        // round-trips through the cast back in DeserializeItem, though it packs into more bytes.
        writer.WritePackedUInt64((ulong)item.ShareValue);
    }

    public override PlayerCompanyDetails DeserializeItem(NetworkReader reader)
    {
        // Fields are read in the same order SerializeItem writes them.
        return new PlayerCompanyDetails()
        {
            CompanyName = reader.ReadString(),
            ShareValue = (long)reader.ReadPackedUInt64(),
        };
    }
}
