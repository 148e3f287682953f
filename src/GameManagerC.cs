/*
 * Runs one round-based number puzzle on 16 button cells. GenerateQuestion picks four distinct
 * numbers and a target shown in TA. InitializeButtons writes those numbers into four random cells,
 * resets the countdown and snapshots the grid through SaveButtons so reset can restore it. Button
 * and Operator, wired to UI clicks, set the selection state (b1, firstOperand, operatorSelected)
 * that CalculateResult uses to merge two cells into one. The game ends through GameOver when
 * Update's timer reaches zero or when only one cell is left and it does not match the target.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class GameManagerC : MonoBehaviour
{

    public bool firstOperand,operatorSelected,op1Selected,op2Selected;
    public int operand1,operand2,result;
    public bool opAdd,opSub,opMul,opDiv;
    /// <summary>
    /// Indexed by cell number: btns[i] must be the button whose text child is the object named
    /// "Text i", because Button, CalculateResult and reset pair them that way.
    /// </summary>
    public Button[] btns = new Button[16];
    public Button b1,b2,BA,BS,BM,BD;
    public int Score;
    public int C;
    public float Timer;
    public int RandomOP1,RandomOP2,RandomOP3,RandomOP4,Answer;
    /// <summary>
    /// Snapshot used by reset: entries 0 to 15 hold the cell texts and entry 16 holds the target
    /// text.
    /// </summary>
    public string[] ResetNums = new string[17];
    public bool GameStop;
    public Text TA,txt_Time,txt_Score;
    public Color OperatorColor, TimerColor,ScoreColor,NumbersColor,TimerDefaultColor;
    public GameObject gameOver,areYouSure;
    private float p;
    public GameObject CorrectAnswerSound,NumberClickSound,WrongAnswerSound,NewGameStart,TimeOut,MenuClickSound,ResetSound,admanager;
    private string cellText = string.Empty;


    // Start is called at starting
    void Start()
    {
        // Guarded because AdManager.Instance is null if this scene starts without the ad object
        // having run Awake.
        try { AdManager.Instance.ShowBanner();  }
        catch { Debug.Log("Error Showing banner"); }
        Instantiate(NewGameStart, Vector3.zero, Quaternion.identity); //initiate the object
        operatorSelected = false;
        firstOperand = true;
        op1Selected =false; op2Selected=false;
        GameStop = false;
        opAdd = false; opSub = false;
        opMul = false; opDiv = false;
        NumbersColor = Color.cyan; 
        ScoreColor = Color.green;
        OperatorColor = Color.magenta;
        // These lookups need scene objects with exactly these names; GameObject.Find returns null
        // otherwise, and the GetComponent call would then throw.
        BA = GameObject.Find("btn add").GetComponent<Button>();
        BS = GameObject.Find("btn sub").GetComponent<Button>();
        BM = GameObject.Find("btn mul").GetComponent<Button>();
        BD = GameObject.Find("btn div").GetComponent<Button>();
        txt_Time = GameObject.Find("txt_time").GetComponent<Text>();
        txt_Score = GameObject.Find("txt_Score").GetComponent<Text>();
        gameOver.SetActive(false);
        areYouSure.SetActive(false);
        Score = 0;
        // GenerateQuestion must run first, because InitializeButtons writes the RandomOP values it
        // chooses into the grid.
        GenerateQuestion();
        InitializeButtons();

    }

    // Update is called once per frame
    void Update()
    {
        // if the game is not stopped reduce the value of timer
        if (GameStop) return;

        Timer -= Time.deltaTime;
        // Shown as whole seconds, truncated, so 10.9 displays as 10.
        txt_Time.text = ((int)Timer).ToString();

        // change the colour of the timer to red when little time is left
        if (Timer <= 11)
        {
            GameObject.Find("btn_Time").GetComponent<Button>().image.color = Color.red;
        }

        // if the time runs out then save the score and display the gameover gameobject
        if (Timer <= 0) 
        {
            txt_Score.text = "" + Score;
            // GameOver sets GameStop, so this branch runs only once.
            GameOver();
        }
    }

    /// <summary>
    /// Click handler for cell i. With no operand held or no operator chosen, a non-empty cell
    /// becomes operand1 and b1, and clicking b1 again releases it. Once an operator is chosen and
    /// an operand is held, the click goes to CalculateResult.
    /// </summary>
    public void Button(int i) // refer to each numbered button on by one!
    {
        Button Btn = btns[i];

        //if b1 is not empty and if b1 == Btn then deselect  
        if (b1 != null && b1==Btn)
        {
            Instantiate(NumberClickSound, Vector3.zero, Quaternion.identity);
            Btn.image.color = Color.white;
            firstOperand = true;
            b1 = null;
            return;
        }
        
        else if (firstOperand || (!operatorSelected))
        {
            cellText = GameObject.Find("Text " + i).GetComponent<Text>().text;
            // Empty cells are ignored, which also keeps Int32.Parse from receiving an empty
            // string.
            if (cellText.Equals(string.Empty))
            {
                return;
            }
            operand1 = Int32.Parse(cellText);
            Instantiate(NumberClickSound, Vector3.zero, Quaternion.identity);
            // Picking another cell before choosing an operator clears the old highlight.
            if (b1 != null && b1.image.color == NumbersColor)
            {
                b1.image.color = Color.white;
            }
            Btn.image.color = NumbersColor;
            b1 = Btn;
            firstOperand = false;
        }
        else if (operatorSelected)
        {
            CalculateResult(i);
        }
    }

    // calculates the value of the Expression with the help of operators pressed
    private void CalculateResult(int i)
    {
        // Merges the held operand (operand1, in b1) with cell i. The result replaces cell i's text
        // and b1 is emptied, so each step removes one number from the grid, and the result becomes
        // the next operand.
        cellText = GameObject.Find("Text " + i).GetComponent<Text>().text;
        if (cellText.Equals(string.Empty))
        {
            return;
        }

        operand2 = Int32.Parse(cellText);

        // if the operator is division and operand is zero then keep them in the box
        if (opDiv && operand2 == 0)
        {
            // Division by zero is refused: b1 keeps its number and no state changes.
            b1.gameObject.transform.GetChild(0).gameObject.GetComponent<Text>().text = operand1 + "";
            return;
        }

        b2 = btns[i];
        b2.image.color = Color.red;
        if (opAdd)
            result = operand1 + operand2;
        if (opSub)
            result = operand1 - operand2;
        if (opMul)
            result = operand1 * operand2;
        // Integer division truncates, so 7 / 2 gives 3; subtraction can go negative, so 9 - 12
        // gives -3.
        if (opDiv && operand2 != 0)
            result = operand1 / operand2;


        b1.gameObject.transform.GetChild(0).gameObject.GetComponent<Text>().text = "";
        b2.gameObject.transform.GetChild(0).gameObject.GetComponent<Text>().text = result + "";
        //set the colour of b1 and b2 back to normal
        b1.image.color = Color.white; 
        b2.image.color = NumbersColor;
        // operatorSelected stays true, so the next non-empty cell clicked is combined with this
        // result using the same operator unless Operator is called again.
        operand1 = result;
        op1Selected = true;
        op2Selected = false;
        firstOperand = false;
        b1 = b2;

        // if after calculation the result matches with the answer
        if (result == Answer)
        {
            Instantiate(CorrectAnswerSound);    // play the correct answer sound
            // Points equal the whole seconds left, so a match with 42.7 seconds remaining adds 42.
            Score = Score + (int)Timer;         // increase the Score
            txt_Score.text = Score.ToString();  // display Score
            // clear and deselect the answer cell so the new round starts with no operand
            b2.gameObject.transform.GetChild(0).gameObject.GetComponent<Text>().text = "";
            b2.image.color = Color.white;
            b1 = null;
            firstOperand = true;
            // The four new numbers are written over four random cells, empty or not; any other
            // leftover numbers stay on the grid.
            GenerateQuestion();                 // generate new Question
            InitializeButtons();                // intialize new buttons
        }
        else
        {
            Instantiate(NumberClickSound);      //otherwise play the clicking sound
        }

        //after i click the numbered buttons
        //check the total number of elements present on the buttons
        //and game-over if number is 15
        if(Count() == 15)
        {
            // Fifteen empty cells means one number is left and it is not the target. A match has
            // already refilled the grid before this check, so this ends the round that cannot go
            // on, placing a fresh question before GameOver.
            GenerateQuestion();
            InitializeButtons();
            txt_Score.text = Score.ToString();
            GameOver();
        }

    } // end of calculate result method


    /// <summary>
    /// Called with the operator button's name; any string other than the three checked ones selects
    /// division. Exactly one op flag ends up set, and only its button is tinted.
    /// </summary>
    public void Operator(String i)
    {
        if (i.Equals("btn add"))
        {
            opAdd = true;
            opSub = false;
            opMul = false;
            opDiv = false;
            BA.image.color = OperatorColor;
            BS.image.color = Color.white;
            BM.image.color = Color.white;
            BD.image.color = Color.white;
        }
        else if (i.Equals("btn sub"))
        {
            opAdd = false;
            opSub = true;
            opMul = false;
            opDiv = false;
            BA.image.color = Color.white;
            BS.image.color = OperatorColor;
            BM.image.color = Color.white;
            BD.image.color = Color.white;
        }
        else if (i.Equals("btn mul"))
        {
            opAdd = false;
            opSub = false;
            opMul = true;
            opDiv = false;
            BA.image.color = Color.white;
            BS.image.color = Color.white;
            BM.image.color = OperatorColor;
            BD.image.color = Color.white;
        }
        else
        {
            opAdd = false;
            opSub = false;
            opMul = false;
            opDiv = true;
            BA.image.color = Color.white;
            BS.image.color = Color.white;
            BM.image.color = Color.white;
            BD.image.color = OperatorColor;
        }
        operatorSelected = true;
    }

    /// <summary>
    /// RandomOP1 is drawn from 1 to 19 (int Range excludes the maximum) and the other three from 1
    /// to 20, each redrawn until all four differ. The target starts as OP1 + OP2, then OP3 and OP4
    /// are each added or subtracted on a coin flip, since Range(1, 3) yields 1 or 2. For example,
    /// 5, 12, 7, 3 with + then - gives 5 + 12 + 7 - 3 = 21. The target can be zero or negative.
    /// </summary>
    public void GenerateQuestion()
    {
        RandomOP1 = UnityEngine.Random.Range(1, 20);
        do
        {
            RandomOP2 = UnityEngine.Random.Range(1, 21);
        }
        while (RandomOP1 == RandomOP2);
        do
        {
            RandomOP3 = UnityEngine.Random.Range(1, 21);
        }
        while (RandomOP1 == RandomOP3 || RandomOP2 == RandomOP3);
        do
        {
            RandomOP4 = UnityEngine.Random.Range(1, 21);
        }
        while (RandomOP1 == RandomOP4 || RandomOP2 == RandomOP4 || RandomOP3 == RandomOP4);


        int r = UnityEngine.Random.Range(1, 3);
        if (r == 1)
            Answer = RandomOP1 + RandomOP2;
        else
            Answer = RandomOP1 + RandomOP2;//multiplication removed

        r = UnityEngine.Random.Range(1, 3);
        if (r == 1)
        {
            Answer += RandomOP3;
        }
        else
        {
            Answer -= RandomOP3;
        }

        r = UnityEngine.Random.Range(1, 3);
        if (r == 1)
        {
            Answer += RandomOP4;
        }
        else
        {
            Answer -= RandomOP4;
        }
        TA.text = Answer + "";
    }

    /// <summary>
    /// Picks four distinct cell indices and writes the four numbers there, then resets the timer
    /// colour and length and saves the snapshot that reset restores.
    /// </summary>
    public void InitializeButtons()
    {
        int RandomA, RandomB, RandomC, RandomD;
        RandomA = (int)UnityEngine.Random.Range(0f, 16f);      // so that there are no repeated buttons
        do
        {
            RandomB = (int)UnityEngine.Random.Range(0f, 16f);
        }
        while (RandomA == RandomB);
        do
        {
            RandomC = (int)UnityEngine.Random.Range(0f, 16f);
        }
        while (RandomA == RandomC || RandomB == RandomC);
        do
        {
            RandomD = (int)UnityEngine.Random.Range(0f, 16f);
        }
        while (RandomA == RandomD || RandomB == RandomD || RandomC == RandomD);

        GameObject.Find("Text " + RandomA).GetComponent<Text>().text = "" + RandomOP1;
        GameObject.Find("Text " + RandomB).GetComponent<Text>().text = "" + RandomOP2;
        GameObject.Find("Text " + RandomC).GetComponent<Text>().text = "" + RandomOP3;
        GameObject.Find("Text " + RandomD).GetComponent<Text>().text = "" + RandomOP4;

        GameObject.Find("btn_Time").GetComponent<Button>().image.color = TimerDefaultColor;
        // Level 0 gives 31 + 2×15 = 61 seconds, level 1 gives 46 and level 2 gives 31; an unset
        // level reads as 0.
        Timer = 31 + ((2-PlayerPrefs.GetInt("DifficultyLevel"))* 15);
        SaveButtons();
 }

    /// <summary>
    /// Returns the number of cells with empty text, from 0 to 16; C keeps the last count.
    /// </summary>
    public int Count()//Checks Number of Empty Buttons
    {
        C = 0;
        for (int i = 0; i < 16; i++)
        {
            if (GameObject.Find("Text " + i).GetComponent<Text>().text.Equals(string.Empty))
            {
                C++;
            }
        }
        return C;
    }

    /// <summary>
    /// Stores Score as the high score for the current difficulty when it beats the saved value;
    /// levels other than 0 and 1 use the Hard key.
    /// </summary>
    public void GameOver()
    {
        //if it's a new high score after the current game 
        //then save the new score
        int DifficultyLevel = PlayerPrefs.GetInt("DifficultyLevel");
        int HighScore;
        if(DifficultyLevel == 0)
        {
            HighScore = PlayerPrefs.GetInt("High Score Easy");
            if (HighScore < Score)
            {
                PlayerPrefs.SetInt("High Score Easy", Score);
            }
        }
        else if(DifficultyLevel == 1)
        {
            HighScore = PlayerPrefs.GetInt("High Score Medium");
            if (HighScore < Score)
            {
                PlayerPrefs.SetInt("High Score Medium", Score);
            }
        }
        else
        {
            HighScore = PlayerPrefs.GetInt("High Score Hard");
            if (HighScore < Score)
            {
                PlayerPrefs.SetInt("High Score Hard", Score);
            }
        }
      
        // Stops Update from counting down any further.
        GameStop = true;
        gameOver.SetActive(true);
        gameOver.transform.GetChild(4).gameObject.GetComponent<Text>().text = "Score = "+Score;
        Instantiate(WrongAnswerSound, Vector3.zero, Quaternion.identity);

        //display a video ad from admob
        try { AdManager.Instance.ShowVideo(); }
        catch { Debug.Log("Error displaying Banner"); }
    }

    /// <summary>
    /// Only shows the confirmation panel; GameStop is not set, so the timer keeps running.
    /// </summary>
    public void ExitPrompt()
    {
        Instantiate(MenuClickSound);
        areYouSure.SetActive(true);
    }

    public void ClosePromptMenu()
    {
        Instantiate(MenuClickSound);
        Debug.Log("Resuming game");
        areYouSure.SetActive(false);
    }

    /// <summary>
    /// Reloads scene 1, which the menus also load to start a game, so Start runs again with fresh
    /// state.
    /// </summary>
    public void NewGame()
    {
        SceneManager.LoadScene(1);
    }

    public void LoadMenu()
    {
        Instantiate(MenuClickSound);
        SceneManager.LoadScene(0);
    }

    public void SaveButtons()
    {
        for (int i = 0; i < 16; i++)
        {
            ResetNums[i] = GameObject.Find("Text " + i).GetComponent<Text>().text;
            
        }
        ResetNums[16] = TA.text;
    }

    /// <summary>
    /// Restores the grid and target saved when the current question was placed, undoing every step
    /// since then. Clears any highlighted operand and takes 5 seconds off, unless fewer than 6
    /// remain.
    /// </summary>
    public void reset()//use this to reset buttons to the previous state
    {
        for (int i = 0; i < 16; i++)
        {
            GameObject.Find("Text " + i).GetComponent<Text>().text = ResetNums[i];  
        }
        TA.text = ResetNums[16];
        for (int i = 0; i < 16; i++)
        {
            if (btns[i].image.color == NumbersColor)
            {
                result = Int32.Parse(GameObject.Find("Text " + i).GetComponent<Text>().text);
                btns[i].image.color = Color.white;
                b1 = null;
                firstOperand = true;
            }
        }
       
        if(Timer >= 6)
        {
            Timer = Timer - 5f;
        }
        Instantiate(ResetSound);

    }
}
