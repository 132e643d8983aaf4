using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game screen's texts and images: money, records, control buttons, the fade and the progress
/// bar.
/// </summary>
public class UIController : MonoBehaviour
{
    public static UIController Instance;

    public MapController mapController;

    public Text moneyText;

    [Header("Records")]
    public Text metersText;
    public Text killedText;
    public Text spawnedText;
    public Text totalText;

    public GameObject controlButtons;
    public Image fadeImage;
    public Image progressBar;

    private Coroutine fadeCoroutine;
    private Coroutine progressCoroutine;

    void Awake()
    {
        Instance = this;
    }

    public void SetMoney(int money)
    {
        moneyText.text = money.ToString();
    }

    public void ShowTotalRecords(int meters, int killed, int spawned, int total)
    {
        metersText.text = meters.ToString();
        killedText.text = killed.ToString();
        spawnedText.text = spawned.ToString();
        totalText.text = total.ToString();
    }

    public void SetControlButtons(bool show)
    {
        controlButtons.SetActive(show);
    }

    /// <summary>
    /// Fades on real time, so it also runs while the time scale is 0.
    /// </summary>
    public void FadeTo(Color color, float seconds)
    {
        if (fadeCoroutine != null)
        {
            StopCoroutine(fadeCoroutine);
        }
        fadeCoroutine = StartCoroutine(Fade(color, seconds));
    }

    IEnumerator Fade(Color to, float seconds)
    {
        Color from = fadeImage.color;
        float start = Time.realtimeSinceStartup;
        float t;
        while ((t = (Time.realtimeSinceStartup - start) / seconds) < 1f)
        {
            fadeImage.color = Color.Lerp(from, to, t);
            yield return null;
        }
        fadeImage.color = to;
    }

    /// <summary>
    /// Shows the bar and fills it from one value to another over the seconds, then hides it.
    /// </summary>
    public void ShowProgressBar(Sprite sprite, float from, float to, float seconds, bool realtime)
    {
        SetProgress(sprite, from);
        progressBar.gameObject.SetActive(true);
        progressCoroutine = StartCoroutine(Progress(from, to, seconds, realtime));
    }

    public void ResetProgressBar(Sprite sprite, float value)
    {
        SetProgress(sprite, value);
    }

    /// <summary>
    /// Shows the value, and hides the bar once hideAfterSeconds pass with no newer value.
    /// </summary>
    public void ShowProgress(Sprite sprite, float value, float hideAfterSeconds, bool realtime)
    {
        ShowProgressBar(sprite, value, value, hideAfterSeconds, realtime);
    }

    void SetProgress(Sprite sprite, float value)
    {
        if (progressCoroutine != null)
        {
            StopCoroutine(progressCoroutine);
        }
        progressBar.sprite = sprite;
        progressBar.fillAmount = value;
    }

    IEnumerator Progress(float from, float to, float seconds, bool realtime)
    {
        float start = realtime ? Time.realtimeSinceStartup : Time.time;
        float t;
        while ((t = ((realtime ? Time.realtimeSinceStartup : Time.time) - start) / seconds) < 1f)
        {
            progressBar.fillAmount = Mathf.Lerp(from, to, t);
            yield return null;
        }
        progressBar.fillAmount = to;
        progressBar.gameObject.SetActive(false);
    }
}
