/*
 * Shows a progress bar while the next scene loads in the background. On the first startup it sends
 * the player to the Tutorial scene, clears the first-startup flag and saves settings. The load
 * starts with scene activation held back, the slider eases toward the reported progress each
 * frame, and activation is allowed once the slider nears 0.9. Awake keeps only the first instance
 * in the static field.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadingScreen : MonoBehaviour
{

    public static LoadingScreen instance;
    public Slider LoadingBar;
    public Text PercentText;
    public string Levelname = "MainLobbyNew";
    private void Awake()
    {

        if(instance != null)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            instance = this;
        }

    }

    // Use this for initialization
    void Start()
    {
        StartCoroutine(LoadLevel());
    }

    // Update is called once per frame
    void Update()
    {

       
    }


    public IEnumerator LoadLevel()
    {
        DataSaver.LoadSettings();
        if (DataSaver.IsFirstStartup())
        {
            Levelname = "Tutorial";
            // The flags are saved before the load starts, so the next launch goes to the Levelname
            // default.
            StockExchange.Settings.isFirstStartup = false;
            StockExchange.Settings.WasFirstStartup = true;
            DataSaver.SaveSettings();
        }
        AsyncOperation loading = SceneManager.LoadSceneAsync(Levelname);

        LoadingBar.maxValue = 1f;
        LoadingBar.minValue = 0f;

        loading.allowSceneActivation = false;
        // Unity stops progress at 0.9 while allowSceneActivation is false. Lerp with deltaTime
        // closes about a sixtieth of the gap per frame at 60 fps, so the bar never quite reaches
        // 0.9, which is why the threshold sits just below it.
        while (LoadingBar.value < 0.899f)
        {

            LoadingBar.value = Mathf.Lerp(LoadingBar.value, loading.progress, Time.deltaTime);
            // The text shows the raw load progress rather than the bar, so it climbs to about 90%
            // while the bar is still catching up.
            PercentText.text = (loading.progress * 100.0f).ToString() + "%";
            yield return null;
        }

        loading.allowSceneActivation = true;
    }
}
