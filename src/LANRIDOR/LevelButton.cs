/*
 * Sets up one level-select button from saved progress. Start raises the "levelMax" pref to at
 * least this levelNumber. A level is shown open with its stored star count when it is level 1 or
 * the level before it has stars, and locked otherwise. SetStars draws either the locked look, with
 * hints chosen by per-level flag arrays, or the open look with n filled stars. LoadLevel stores
 * levelNumber as "levelCurrent", which GameManager reads, and loads the Game scene.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LANRIDOR
{
public class LevelButton : MonoBehaviour {

	public int levelNumber;
	public Text textLevelNumber;


	public Sprite spriteButtonOpened, spriteButtonLocked;
	public Image locker;


	public GameObject needInfo;
	public GameObject buyLevel;


	public GameObject starsBack;
	public GameObject[] starsOpened;
	public GameObject[] starsLocked;

	// A level is open when it is the first or the level before it has stars.
	void Start()
	{
		// Ends up as the highest levelNumber among the buttons that have started;
		// GameManager.ButtonNextLevel stops advancing there.
		PlayerPrefs.SetInt("levelMax", Mathf.Max(PlayerPrefs.GetInt("levelMax"), levelNumber));
		if (levelNumber == 1 || PlayerPrefs.GetInt("levelStars" + (levelNumber - 1)) > 0)
		{
			SetStars(PlayerPrefs.GetInt("levelStars" + levelNumber));
		}
		else
		{
			SetStars(-1);
		}
	}

	public void LoadLevel()
	{
		Time.timeScale = 1;
		PlayerPrefs.SetInt("levelCurrent", levelNumber);

		Debug.Log("<color=yellow><b><i>Уровень " + levelNumber.ToString() + " загружен</i></b></color>");
		// Time is restarted first, since it may still be 0 from a pause or a result screen.
		Application.LoadLevel("Game");
	}

	public bool[] needInfoFlags;
	public bool[] buyLevelFlags;

	public void SetStars(int n)
	{
		// для закрытых уровней
		if (n == -1)
		{
            starsBack.SetActive(false);
            needInfo.SetActive(false);
            buyLevel.SetActive(false);

            // Both flag arrays are indexed by levelNumber - 1, so each needs at least levelNumber
            // entries.
            if (needInfoFlags[levelNumber - 1])
            {
                needInfo.SetActive(true);
            }
            if (buyLevelFlags[levelNumber - 1])
            {
                buyLevel.SetActive(true);
            }

            GetComponent<Image>().sprite = spriteButtonLocked;
            for (int i = 0; i < 3; i++)
            {
                starsOpened[i].SetActive(false);
                starsLocked[i].SetActive(false);
            }
            // Disabling the Button component makes a locked level unclickable and leaves its text
            // empty.
            GetComponent<Button>().enabled = false;
            textLevelNumber.text = string.Empty;
		}
		else // для открытых
		{
			locker.GetComponent<Image>().enabled = false;
			needInfo.SetActive(false);
            buyLevel.SetActive(false);

            GetComponent<Image>().sprite = spriteButtonOpened;

			// Example: n = 2 hides locked stars 0 and 1, shows opened stars 0 and 1, and hides
			// opened star 2. With n = 0, only the last loop acts, hiding every opened star.
			for (int i = 0; i <= n - 1; i++)
			{
				starsLocked[i].SetActive(false);
			}

			for (int i = 0; i < n; i++) // n- количество звезд, которое получил игрок
			{
				starsOpened[i].SetActive(true);
			}

			for (int i = n; i < 3; i++) // n- количество звезд, которое получил игрок
			{
				starsOpened[i].SetActive(false);
			}

			textLevelNumber.text = levelNumber.ToString();
		}


	}
}
}
