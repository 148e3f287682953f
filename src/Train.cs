/*
 * Runs one guided arithmetic exercise on 4 and 6 as a chain of ten UI panels in TM, with enable
 * showing only one at a time. Each button handler checks which panel is active before advancing,
 * so the handlers only take effect in step order. The operator handlers set one of four flags that
 * B5 reads to compute the answer. A countdown in Timer runs while start is true, and its
 * whole-second value becomes the score. Labels and buttons are looked up by name with
 * GameObject.Find on every use.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Train : MonoBehaviour {
	/// <summary>
	/// Panels indexed 0 to 9; enable touches all ten, so the array needs at least ten entries.
	/// </summary>
	public GameObject[] TM;
	public GameObject FailedMessage;
	public GameObject SpecialButton;
	public GameObject ButtonClickSound;
	public GameObject CorrectAnswerSOund;
	public GameObject WrongAnswerSound;
	private bool start;
	/// <summary>
	/// After Start at most one flag is true, since each operator handler sets its own and clears
	/// the other three.
	/// </summary>
	public bool opAdd, opSub, opMul, opDiv;
	public Color NumberColor;
	/// <summary>
	/// Starting at 61, the first value shown once the clock runs is 60, e.g. 61 - 0.02 = 60.98
	/// truncates to 60.
	/// </summary>
	float Timer = 61;

	// Use this for initialization
	void Start () {
		// Shows only the first panel and clears the operator flags, overriding any values set in
		// the Inspector.
		enable (0);
		opAdd = false;
		opSub = false;
		opMul = false;
		opDiv = false;
		FailedMessage.SetActive (false);
		SpecialButton.SetActive (true);
	}
	
	// Update is called once per frame
	void Update () {
		// Once the countdown reaches zero it restarts from 60 on the next frame instead of
		// stopping.
		if (Timer <= 0) {
			Timer = 60;
		}
		// The clock only runs from B2 or retry until a scored answer in B5 or B55.
		if (start == true) {
			Timer -= Time.deltaTime;
			// The cast truncates toward zero, so 42.7 seconds shows as 42.
			GameObject.Find ("txt_time").GetComponent<Text> ().text = "" + (int)Timer;

		}
	}

	public void B1(){
		Instantiate (ButtonClickSound);

		// Loads the operands 4 and 6 into the two number labels.
		enable (1);
		GameObject.Find ("Text 4").GetComponent<Text> ().text = "4";
		GameObject.Find ("Text 7").GetComponent<Text> ().text = "6";
	}

	public void B2(){
		Instantiate (ButtonClickSound);
		enable (2);
		// Starts the countdown that Update decrements.
		start = true;
	}

	public void B3(){
		Instantiate (ButtonClickSound);
		// Acts only from panel 2; on any other step the click plays the sound but changes nothing.
		if (TM [2].activeSelf== true) {
			GameObject.Find ("btn (4)").GetComponent<Button> ().image.color = NumberColor;
			enable (3);
			GameObject.Find ("btn sub").GetComponent<Button> ().image.color = Color.white;
			GameObject.Find ("btn add").GetComponent<Button> ().image.color = Color.white;
			GameObject.Find ("btn mul").GetComponent<Button> ().image.color = Color.white;
			GameObject.Find ("btn div").GetComponent<Button> ().image.color = Color.white;

		}
	}


	/// <summary>
	/// Reached directly or through any operator handler while panel 3 is shown; once panel 4 is
	/// active, further calls only play the sound.
	/// </summary>
	public void B4(){
		Instantiate (ButtonClickSound);

		if (TM [3].activeSelf == true) {
			enable (4);	
		}

	}

	/// <summary>
	/// Scores the chosen operator: only addition gives 4 + 6 = 10, while subtraction gives -2,
	/// multiplication 24, integer division 4 / 6 = 0, and no operator leaves 4, all counted wrong.
	/// </summary>
	public void B5(){
	
		if(TM [4].activeSelf == true){
			enable (9);

			GameObject.Find ("btn (4)").GetComponent<Button> ().image.color = Color.white;
			GameObject.Find ("btn (7)").GetComponent<Button> ().image.color = NumberColor;

			int num1 = 4;
			int num2 = 6;
			int ans = 0;
			if (opAdd == true) {
				ans = num1 + num2;
			} else if (opSub == true) {
				ans = num1 - num2;
			} else if (opMul == true) {
				ans = num1 * num2;
			} else if (opDiv == true) {
				ans = num1 / num2;
			} else {
				ans = num1;
			}
			GameObject.Find ("Text 7").GetComponent<Text> ().text = ans + "";

			GameObject.Find ("Text 4").GetComponent<Text> ().text = "";
			// The remaining whole seconds are shown as the score whether the answer is right or
			// wrong.
			GameObject.Find ("txt_Score").GetComponent<Text> ().text = "" + (int)Timer;

			if (ans != 10) {	//if ANS is wrong go back to the first step
				Instantiate (WrongAnswerSound);
				SpecialButton.SetActive (false);
				Debug.Log ("Retry");
				FailedMessage.SetActive (true);
				// A wrong answer returns to panel 0 with the failure message shown and the special
				// button hidden; Timer keeps its value.
				enable (0);
				TM [0].SetActive (true);
			} else {
				Instantiate (CorrectAnswerSOund);
				Text t = GameObject.Find ("txt5.5").GetComponent<Text> ();
				t.text = t.text + (int)Timer + " points.";
			} 

			// Stops the countdown in both outcomes.
			start = false;

			Debug.Log (" ans = "+ ans);
		}
	}

	public void B6(){
		Instantiate (ButtonClickSound);
		enable (6);
	}

	public void B7(){
		Instantiate (ButtonClickSound);

		enable (7);
		Text t1 = GameObject.Find ("txt8").GetComponent <Text>();
		// Appends to whatever txt8 already holds, so each call adds another suffix.
		t1.text = t1.text + (int)Timer + " seconds";
	}

	public void B8(){
		Instantiate (ButtonClickSound);

		enable (8);
	}

	public void B9(){
	
		Instantiate (ButtonClickSound);

		// Loads build index 0 in single mode, which unloads the current scene's objects.
		SceneManager.LoadScene (0);

	}

	public void B55(){
		Instantiate (ButtonClickSound);

		// An alternative to B5 from panel 9: moves to panel 5 and records the score without
		// computing an answer.
		if (TM [9].activeSelf == true) {
			enable (5);

			GameObject.Find ("btn (4)").GetComponent<Button> ().image.color = Color.white;
			GameObject.Find ("btn (7)").GetComponent<Button> ().image.color = NumberColor;
			GameObject.Find ("Text 4").GetComponent<Text> ().text = "";
			GameObject.Find ("txt_Score").GetComponent<Text> ().text = "" + (int)Timer;


			start = false;
		}
	}


	/// <summary>
	/// enable(5) must come before Reset, because Reset only restores the exercise while panel 5 is
	/// active; the clock then resumes from its current value, not from 60.
	/// </summary>
	public void retry(){

		Debug.Log ("Retrying");
		enable (5);

		FailedMessage.SetActive (false);

		SpecialButton.SetActive (true);

		Reset ();

		start = true;
	}

	/// <summary>
	/// Hides every panel, then shows panel I; an index outside TM throws after all panels are
	/// already hidden.
	/// </summary>
	public void enable(int I){
		for(int i = 0; i < 10; i++){
			TM[i].SetActive(false);
		}
		TM [I].SetActive (true);
	}


	/// <summary>
	/// Has effect only on panel 5: returns to panel 2 with operands 4 and 6 and whitens some
	/// buttons, while the operator flags keep their values.
	/// </summary>
	public void Reset(){

		Instantiate (ButtonClickSound);

		if (TM [5].activeSelf == true) {
			enable (2);
			GameObject.Find ("Text 4").GetComponent<Text> ().text = "4";
			GameObject.Find ("Text 7").GetComponent<Text> ().text = "6";

			GameObject.Find ("btn (4)").GetComponent<Button> ().image.color = Color.white;
			GameObject.Find ("btn (7)").GetComponent<Button> ().image.color = Color.white;
			GameObject.Find ("btn add").GetComponent<Button> ().image.color = Color.white;

		}
	}

	/// <summary>
	/// Each operator handler highlights its button red, whitens the other three, and advances
	/// through B4 when panel 3 is showing.
	/// </summary>
	public void btnAdd(){
		GameObject.Find ("btn add").GetComponent<Button> ().image.color = Color.red;
		GameObject.Find ("btn sub").GetComponent<Button> ().image.color = Color.white;
		GameObject.Find ("btn mul").GetComponent<Button> ().image.color = Color.white;
		GameObject.Find ("btn div").GetComponent<Button> ().image.color = Color.white;

	 	opAdd = true;
		opSub = false;
		opMul = false;
		opDiv = false; 

		if (TM [3].activeSelf == true) {
			B4 ();
		}

	}

	public void btnSub(){
		GameObject.Find ("btn sub").GetComponent<Button> ().image.color = Color.red;
		GameObject.Find ("btn add").GetComponent<Button> ().image.color = Color.white;
		GameObject.Find ("btn mul").GetComponent<Button> ().image.color = Color.white;
		GameObject.Find ("btn div").GetComponent<Button> ().image.color = Color.white;

		opSub = true;
		opAdd = false;
		opMul = false;
		opDiv = false; 

		if (TM [3].activeSelf == true) {
			B4 ();
		}
	}

	public void btnMul(){
		GameObject.Find ("btn mul").GetComponent<Button> ().image.color = Color.red;
		GameObject.Find ("btn add").GetComponent<Button> ().image.color = Color.white;
		GameObject.Find ("btn sub").GetComponent<Button> ().image.color = Color.white;
		GameObject.Find ("btn div").GetComponent<Button> ().image.color = Color.white;

		opMul = true;
		opSub = false;
		opAdd = false;
		opDiv = false; 

		if (TM [3].activeSelf == true) {
			B4 ();
		}

	}

	public void btnDiv(){
		GameObject.Find ("btn div").GetComponent<Button> ().image.color = Color.red;
		GameObject.Find ("btn add").GetComponent<Button> ().image.color = Color.white;
		GameObject.Find ("btn mul").GetComponent<Button> ().image.color = Color.white;
		GameObject.Find ("btn sub").GetComponent<Button> ().image.color = Color.white;

		opDiv = true;
		opSub = false;
		opMul = false;
		opAdd = false; 

		if (TM [3].activeSelf == true) {
			B4 ();
		}
	}
}
