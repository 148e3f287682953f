/*
 * Same menu flow as MainMenuManager, but without difficulty button colours or a tick. On load it
 * shows ads and the stored high score for the saved difficulty. Its handlers load scene 1 or 2,
 * quit, toggle the settings panel, or save the difficulty that the game scene reads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class NewMainMenuManager : MonoBehaviour
{
    private int HighScore;
    public GameObject MenuClickSound;
    public GameObject SettingWindow;

    // Start is called before the first frame update
    void Start()
    {
        // Not guarded: this throws if AdManager.Instance has not been set by an AdManager's Awake.
        AdManager.Instance.ShowBanner();
        AdManager.Instance.ShowVideo();
        int DifficultyLevel = PlayerPrefs.GetInt("DifficultyLevel");
        if (DifficultyLevel == 0)
        {
            HighScore = PlayerPrefs.GetInt("High Score Easy");
            GameObject.Find("txt_HighScore").GetComponent<Text>().text = "High Score (Easy) " + HighScore;
        }
        else if (DifficultyLevel == 1)
        {
            HighScore = PlayerPrefs.GetInt("High Score Medium");
            GameObject.Find("txt_HighScore").GetComponent<Text>().text = "High Score (Medium) " + HighScore;
        }
        else
        {
            HighScore = PlayerPrefs.GetInt("High Score Hard");
            GameObject.Find("txt_HighScore").GetComponent<Text>().text = "High Score (Hard) " + HighScore;
        }
        // Rewrites the same high-score text and also plays a click sound on load.
        SetDifficultyLevel(PlayerPrefs.GetInt("DifficultyLevel"));
    }

    // Update is called once per frame
    void Update()
    {

    }

     public void StartGame()
    {
        Instantiate(MenuClickSound);
        SceneManager.LoadScene(1);
        
    }

    public void HowToPlay()
    {
        Instantiate(MenuClickSound);
        SceneManager.LoadScene(2);
    }

    public void EndGame()
    {
        Instantiate(MenuClickSound);
        Application.Quit();
    }

    /// <summary>
    /// Saves the level and shows its high score; values other than 0 or 1 are stored as 2.
    /// </summary>
    public void SetDifficultyLevel(int i)
    {
        Instantiate(MenuClickSound);
        if(i == 0)
        {
            PlayerPrefs.SetInt("DifficultyLevel", 0);
            HighScore = PlayerPrefs.GetInt("High Score Easy");
            GameObject.Find("txt_HighScore").GetComponent<Text>().text = "High Score (Easy) " + HighScore;
        }
        else if(i == 1)
        {
            PlayerPrefs.SetInt("DifficultyLevel", 1);
            HighScore = PlayerPrefs.GetInt("High Score Medium");
            GameObject.Find("txt_HighScore").GetComponent<Text>().text = "High Score (Medium) " + HighScore;
        }
        else
        {
            PlayerPrefs.SetInt("DifficultyLevel", 2);
            HighScore = PlayerPrefs.GetInt("High Score Hard");
            GameObject.Find("txt_HighScore").GetComponent<Text>().text = "High Score (Hard) " + HighScore;
        }
    }

    public void OpenSettingWindow()
    {
        Instantiate(MenuClickSound);
        SettingWindow.SetActive(true);
    }

    public void CloseSettingWindow()
    {
        Instantiate(MenuClickSound);
        SettingWindow.SetActive(false);
    }
}
