/*
 * Builds the level-select screen and tracks which puzzle is selected. On Start it finds the
 * GameManager object by name and creates one LevelSelectButton per puzzle. It unlocks each button
 * whose lock count the player's total solution count reaches, then picks a default selection.
 * Every frame, Update refreshes the play button, the star counter and the need/have texts for the
 * puzzle at i_selection, which SelectPuzzle changes when a button is pressed. The play, back and
 * wipe handlers load scenes by name. The play handler first passes the selection to the
 * GameManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectManager : MonoBehaviour {

	public LevelSelectButton button;
	public StarCounter stars;
	public Button playButton;
	public GameObject buttonHolder;
	public Scrollbar scrollbar;
	public Text needText;
	public Text haveText;
	public Text needCount;
	public Text haveCount;
	public Button backButton;
	public Button debugAll;
	
	private GameManager manager;
	private bool b_unlockAllPuzzles = false;
	/// <summary>
	/// -1 means nothing is chosen yet. SetupUI replaces it from Start, which Unity runs before this
	/// object's first Update, so SetupText never loads index -1.
	/// </summary>
	private int i_selection = -1;
	
	private void Start () {
		manager = GameObject.Find ("GameManager").GetComponent<GameManager>();
		SetupUI ();
	}
	
	private void Update () {
		SetupText ();
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			BackButton ();
		}
		if (Input.touchCount == 0) 
		{
			backButton.enabled = false;
			backButton.enabled = true;		
		}
	}
	
	public void SelectPuzzle (int index) {
		this.i_selection = index;
		ClickSound ();
	}
	
	public int GetSelection () {
		return this.i_selection;
	}
	
	private void SetupUI () {
		int numPuzzles = manager.PuzzleCount ();
		int availableIndex = -1;
		int incompleteIndex = -1;
		
		for (int index=0; index<numPuzzles; index++)
		{
			LevelSelectButton newButton = Instantiate (button, new Vector3 (0,0,0), Quaternion.identity);
			Puzzle tempPuzzle = manager.LoadPuzzle (index);
			newButton.SetIndex (index, manager.GetSolutionCount (tempPuzzle), tempPuzzle.GetTargetCount ());
			newButton.gameObject.transform.SetParent(buttonHolder.transform,false);
			// A button unlocks when the puzzle's lock count is at most the total number of
			// solutions across all puzzles. For example, a lock count of 5 with 7 total solutions
			// unlocks it.
			if (tempPuzzle.GetLockCount() <= manager.GetTotalSolutionCount())
			{
				newButton.Unlock ();
			}
			// availableIndex ends as the first puzzle with no solutions at all, and
			// incompleteIndex as the first puzzle with fewer solutions than its target. The
			// selection prefers availableIndex, then incompleteIndex, and otherwise falls back to
			// the last puzzle.
			if (availableIndex == -1 && manager.GetSolutionCount (tempPuzzle) == 0)
			{
				availableIndex = index;
			}
			if (incompleteIndex == -1 && manager.GetSolutionCount (tempPuzzle) < tempPuzzle.GetTargetCount ())
			{
				incompleteIndex = index;
			}
		}
		
		if (availableIndex != -1)
		{
			this.i_selection = availableIndex;
		}
		else if (incompleteIndex != -1)
		{
			this.i_selection = incompleteIndex;
		}
		else
		{
			this.i_selection = numPuzzles - 1;
		}
		
		// Rows hold five buttons and are 120 units tall. For example, 12 puzzles give 1 + 11/5 = 3
		// rows and a holder 360 units high.
		int numRows = 1 + (numPuzzles - 1) / 5;
		buttonHolder.GetComponent<RectTransform> ().sizeDelta = new Vector2 (0, numRows * 120);
		scrollbar.numberOfSteps = numRows - 2;
	}
	
	private void SetupText () {
		Puzzle currentPuzzle = manager.LoadPuzzle (this.i_selection);
		// The unlock-all toggle only bypasses the lock check here. Buttons already unlocked or
		// left locked in SetupUI are not revisited.
		if (currentPuzzle.GetLockCount() <= manager.GetTotalSolutionCount() || b_unlockAllPuzzles) 
		{
			playButton.gameObject.SetActive(true);
			playButton.gameObject.GetComponentInChildren<Text>().text = "play";
			stars.gameObject.SetActive(true);
			stars.SetCurrent (manager.GetSolutionCount(currentPuzzle));
			stars.SetTarget (currentPuzzle.GetTargetCount());
			needText.gameObject.SetActive(false);
			haveText.gameObject.SetActive(false);
		}
		else
		{
			playButton.gameObject.SetActive(false);
			playButton.gameObject.GetComponentInChildren<Text>().text = string.Empty;
			stars.gameObject.SetActive(false);
			needText.gameObject.SetActive(true);
			needCount.text = currentPuzzle.GetLockCount ().ToString();
			haveText.gameObject.SetActive(true);
			haveCount.text = manager.GetTotalSolutionCount ().ToString();
		}
	}
	
	public void ScrollUp () {
		// Each press shifts the holder by one 120-unit row. The scrollbar value only stops the
		// move once it reaches an end.
		if (scrollbar.value < 1f)
		{
			buttonHolder.transform.position -= new Vector3 (0, 120, 0);
		}
	}
	
	public void ScrollDown () {
		if (scrollbar.value > 0f)
		{
			buttonHolder.transform.position -= new Vector3 (0, -120, 0);
		}
	}
	
	public void PlayButton () {
		ClickSound ();
		
		manager.SetGameIndex (i_selection);
		Application.LoadLevel ("Game");
	}
	
	public void BackButton () {
		ClickSound ();
		Application.LoadLevel ("Title");
	}
	
	public void UnlockAllPuzzles () {
		ClickSound ();
		// Turning the toggle off resets the selection to the first puzzle.
		b_unlockAllPuzzles = !b_unlockAllPuzzles;
		if (!b_unlockAllPuzzles)
		{
			i_selection = 0;
		}
	}
	
	public bool GetUnlockAll () {
		return b_unlockAllPuzzles;
	}
	
	public void WipeAll () {
		ClickSound ();
		manager.WipePuzzles ();
		// Reloading the current scene runs Start again, so the buttons are rebuilt from the wiped
		// data.
		Application.LoadLevel (Application.loadedLevel);
	}
	
	private void ClickSound () {
		SFXManager effects = GameObject.Find ("SFXManager").GetComponent<SFXManager> ();
		effects.PlayClick ();
	}
}
