/*
 * Pages through four instruction images with Next and Previous, wrapping from last to first and
 * back, and returns to scene 0 on request.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class HowToPlayController : MonoBehaviour
{
    public GameObject[] Images = new GameObject[4];
    /// <summary>
    /// Starts at 0, matching the image Start shows.
    /// </summary>
    private int Current;
    public GameObject MenuClickSound;

    // Start is called before the first frame update
    void Start()
    {
        ShowImage(0);
    }

    public void Next()
    {
        Instantiate(MenuClickSound);
        Current++;
        if (Current == 4)
        {
            Current = 0;
        }
        ShowImage(Current);
    }

    public void Previous()
    {
        Instantiate(MenuClickSound);
        Current--;
        if (Current == -1)
        {
            Current = 3;
        }
        ShowImage(Current);
    }

    /// <summary>
    /// Hides every image except c, then shows c; c must be 0 to 3.
    /// </summary>
    public void ShowImage(int c)
    {
        for (int i = 0; i < 4; i++)
        {
            if(i == c)
            {
                continue;
            }
            Images[i].SetActive(false);
        }
        Images[c].SetActive(true);
    }


    public void LoadMenu()
    {
        Instantiate(MenuClickSound);
        SceneManager.LoadScene(0);
    }

}
