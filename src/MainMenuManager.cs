/*
 * Drives the main menu. On load it shows a banner and an interstitial through AdManager, displays
 * the stored high score for the saved difficulty and highlights that difficulty. Its handlers load
 * scene 1 for the game or scene 2 for instructions, quit, open or close the settings panel, and
 * switch difficulty. The difficulty is saved in PlayerPrefs, where the game scene reads it for its
 * timer length and high-score key.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuManager : MonoBehaviour
{
    private int HighScore;
    public GameObject MenuClickSound;
    public GameObject SettingWindow;
    public GameObject Tick;
    public Button E, M, H;
    public Color DifficultyLevelColor, NotSelectedColor;

    // Start is called before the first frame update
    void Start()
    {
        // Not guarded, so this menu needs the AdManager to have run Awake already.
        AdManager.Instance.ShowBanner();
        // ShowVideo shows an interstitial only if one has already finished loading.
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
            GameObject.Find("txt_HighScore").GetComponent<Text>().text = "High Score (Medium) " + HighScore ;
        }
        else
        {
            HighScore = PlayerPrefs.GetInt("High Score Hard");
            GameObject.Find("txt_HighScore").GetComponent<Text>().text = "High Score (Hard) " + HighScore;
        }
        // Repeats the high-score text above and sets the button colours and tick; it also spawns a
        // click sound when the menu loads.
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
    /// Any value other than 0 or 1 is stored as 2, Hard. The tick keeps its x position and moves to
    /// the chosen button's height, and the high-score text switches to that level's key.
    /// </summary>
    public void SetDifficultyLevel(int i)
    {
        Instantiate(MenuClickSound);
        if(i == 0)
        {
            PlayerPrefs.SetInt("DifficultyLevel", 0);

            E.image.color = DifficultyLevelColor;
            Tick.transform.position = new Vector3(Tick.transform.position.x, E.transform.position.y, 0);
            M.image.color = NotSelectedColor;
            H.image.color = NotSelectedColor;
            HighScore = PlayerPrefs.GetInt("High Score Easy");
            GameObject.Find("txt_HighScore").GetComponent<Text>().text = "High Score (Easy) " + HighScore;
        }
        else if(i == 1)
        {
            PlayerPrefs.SetInt("DifficultyLevel", 1);
            Tick.transform.position = new Vector3(Tick.transform.position.x, M.transform.position.y, 0);
            E.image.color = NotSelectedColor;
            M.image.color = DifficultyLevelColor;
            H.image.color = NotSelectedColor;
            HighScore = PlayerPrefs.GetInt("High Score Medium");
            GameObject.Find("txt_HighScore").GetComponent<Text>().text = "High Score (Medium) " + HighScore ;
        }
        else
        {
            PlayerPrefs.SetInt("DifficultyLevel", 2);
            Tick.transform.position = new Vector3(Tick.transform.position.x, H.transform.position.y, 0);
            E.image.color = NotSelectedColor;
            M.image.color = NotSelectedColor;
            H.image.color = DifficultyLevelColor;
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
    private void GetPlayerData()
    {
       
    }
}
