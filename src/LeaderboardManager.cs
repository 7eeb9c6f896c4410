/*
 * Fetches the all-time public and social leaderboard scores through PlayServiceManager, turns each
 * score's user ID into a display name with Social.LoadUsers, and fills two row lists, one under
 * each list parent. Rows are spawned by coroutines one per frame, and each list remembers its rows
 * so that a later result with the same row count reuses them while a different count destroys and
 * rebuilds them. Start shows the global tab and requests both lists, and RefreshLeaderboard hides
 * the current rows before requesting both again. The tab methods only switch which panel is
 * visible and which button is clickable.
 */
using System.Collections;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine.UI;


public class LeaderboardManager : MonoBehaviour
{

    public Transform GlobalListParent;
    public Transform FriendsListParent;
    public GameObject Prefab;

    public Button GlobalsBtn;
    public Button FriendsBtn;

    public GameObject Globals;
    public GameObject Friends;
    /// <summary>
    /// Row i holds the entry ranked i+1. Both lists are created in Start, so the spawn coroutines
    /// and RefreshLeaderboard depend on Start having run first.
    /// </summary>
    private List<GameObject> SpawnedPrefabsGlobals;
    private List<GameObject> SpawnedPrefabsFriends;
    void Start()
    {
        Globals.SetActive(true);
        Friends.SetActive(false);
        GlobalsBtn.interactable = false;
        FriendsBtn.interactable = true;
        SpawnedPrefabsGlobals = new List<GameObject>();
        SpawnedPrefabsFriends = new List<GameObject>();
        // Both requests only start here, and the rows are built later in the callbacks.
        PopulateGlobalLeaderboard();
        PopulateFriendsLeaderboard();
    }

    public void PopulateGlobalLeaderboard()
    {
        PlayServiceManager.instance.GetLeaderboardUsers(LeaderboardCollection.Public, LeaderboardTimeSpan.AllTime, OnGlobalCreated);
    }
    public void PopulateFriendsLeaderboard()
    {
        PlayServiceManager.instance.GetLeaderboardUsers(LeaderboardCollection.Social, LeaderboardTimeSpan.AllTime, OnFriendsCreated);
    }

    /// <summary>
    /// A score whose user ID has no matching profile is dropped, so the rank numbers count only
    /// resolved users. For example, with scores A, B and C where B is unresolved, A is shown as
    /// "1." and C as "2.".
    /// </summary>
    public void OnGlobalCreated(LeaderboardScoreData Data)
    {
        List<LeaderboardUser> users = new List<LeaderboardUser>();
      

        List<string> Leaders = new List<string>();

        foreach (IScore score in Data.Scores)
        {
            Leaders.Add(score.userID);
           

        }

        // Rows are built once Social.LoadUsers has returned the profiles, in the order of
        // Data.Scores, not the order of the profiles.
        Social.LoadUsers(Leaders.ToArray(), Users =>
        {
            foreach (var score in Data.Scores)
            {
                IUserProfile user = FindUserById(Users, score.userID);
                if (user != null)
                {
                    users.Add(new LeaderboardUser(user.userName, score.value));
                }
            }
            // Reports how many names were resolved, for example "3 Found", before the rows start
            // appearing.
            MessageBox.singleton.ShowMessage(users.Count.ToString() + " Found");
            StartCoroutine(SlowSpawnGlobal(users.ToArray()));
        });
    }

    /// <summary>
    /// Does the same as OnGlobalCreated, but its rows go to the friends list.
    /// </summary>
    public void OnFriendsCreated(LeaderboardScoreData Data)
    {
        List<LeaderboardUser> users = new List<LeaderboardUser>();
      

        List<string> Leaders = new List<string>();

        foreach (IScore score in Data.Scores)
        {
            Leaders.Add(score.userID);

        }

        Social.LoadUsers(Leaders.ToArray(), Users =>
        {
            foreach (var score in Data.Scores)
            {
                IUserProfile user = FindUserById(Users, score.userID);
                if (user != null)
                {
                    users.Add(new LeaderboardUser(user.userName, score.value));
                }
            }
            MessageBox.singleton.ShowMessage(users.Count.ToString() + " Found");
            StartCoroutine(SlowSpawnFriends(users.ToArray()));
        });
    }



    /// <summary>
    /// The scan never stops early, so if two profiles share an ID the last one wins, and null is
    /// returned when none matches.
    /// </summary>
    private IUserProfile FindUserById(IUserProfile[] users, string userid)
    {
        IUserProfile profile = null;

        for (int i = 0; i < users.Length; i++)
        {
            if (users[i].id == userid)
            {
                profile = users[i];
            }
        }
        return profile;

    }

    private IEnumerator SlowSpawnGlobal(LeaderboardUser[] users)
    {
        // For example, with 10 rows already spawned, a 10-user result rewrites those rows in
        // place, while a 12-user result destroys all 10 and creates 12 new ones.
        if (SpawnedPrefabsGlobals.Count != users.Length)
        {
            foreach (GameObject SpawnedPrefab in SpawnedPrefabsGlobals)
            {

                Destroy(SpawnedPrefab);

            }
            SpawnedPrefabsGlobals.Clear();

            for (int i = 0; i < users.Length; i++)
            {
                LeaderboardItem clone = Instantiate(Prefab, GlobalListParent).GetComponent<LeaderboardItem>();
                SpawnedPrefabsGlobals.Add(clone.gameObject);
                clone.Id.text = (i + 1).ToString() + ".";
                clone.PlayerName.text = users[i].Playername;
                clone.PlayerScore.text = users[i].PlayerXp.ToString();
                // Waiting one frame per row spreads the instantiation cost over frames.
                yield return null;
            }
        }
        else
        {
            for (int i = 0; i < users.Length; i++)
            {
                LeaderboardItem clone = SpawnedPrefabsGlobals[i].GetComponent<LeaderboardItem>();
                clone.Id.text = (i + 1).ToString() + ".";
                clone.PlayerName.text = users[i].Playername;
                clone.PlayerScore.text = users[i].PlayerXp.ToString();
                // Reactivation is needed because RefreshLeaderboard hides the rows, and each row
                // reappears only when the loop reaches it.
                clone.gameObject.SetActive(true);
                yield return null;
            }
        }

    }

    /// <summary>
    /// Does the same as SlowSpawnGlobal, but for the friends list and SpawnedPrefabsFriends.
    /// </summary>
    private IEnumerator SlowSpawnFriends(LeaderboardUser[] users)
    {
        if (SpawnedPrefabsFriends.Count != users.Length)
        {
            foreach (GameObject SpawnedPrefab in SpawnedPrefabsFriends)
            {

                Destroy(SpawnedPrefab);

            }
            SpawnedPrefabsFriends.Clear();

            for (int i = 0; i < users.Length; i++)
            {
                LeaderboardItem clone = Instantiate(Prefab, FriendsListParent).GetComponent<LeaderboardItem>();
                SpawnedPrefabsFriends.Add(clone.gameObject);
                clone.Id.text = (i + 1).ToString() + ".";
                clone.PlayerName.text = users[i].Playername;
                clone.PlayerScore.text = users[i].PlayerXp.ToString();
                yield return null;
            }
        }
        else
        {
            for (int i = 0; i < users.Length; i++)
            {
                LeaderboardItem clone = SpawnedPrefabsFriends[i].GetComponent<LeaderboardItem>();
                clone.Id.text = (i + 1).ToString() + ".";
                clone.PlayerName.text = users[i].Playername;
                clone.PlayerScore.text = users[i].PlayerXp.ToString();
                clone.gameObject.SetActive(true);
                yield return null;
            }
        }

    }

    /// <summary>
    /// The hidden rows stay hidden until the new results reach them. If the new count differs, for
    /// example an empty result, the rows are destroyed instead of shown again.
    /// </summary>
    public void RefreshLeaderboard()
    {
        foreach(var gob in SpawnedPrefabsFriends)
        {
            gob.SetActive(false);
        }
        foreach(var gob in SpawnedPrefabsGlobals)
        {
            gob.SetActive(false);
        }
        PopulateFriendsLeaderboard();
        PopulateGlobalLeaderboard();
    }

    /// <summary>
    /// Leaves the same state Start sets up. The disabled button marks the tab that is open.
    /// </summary>
    public void OpenGlobalTab()
    {
        Globals.SetActive(true);
        Friends.SetActive(false);
        GlobalsBtn.interactable = false;
        FriendsBtn.interactable = true;
        SoundManager.Instance.PlayClickSound();
    }
    public void OpenFriendsTab()
    {
        Globals.SetActive(false);
        Friends.SetActive(true);
        GlobalsBtn.interactable = true;
        FriendsBtn.interactable = false;
        SoundManager.Instance.PlayClickSound();
    }
}
