/*
 * Runs the puzzle data screen. It builds a grid of numbered puzzle buttons, five per row, with one
 * lock stepper per row, using the puzzles held by the GameManager. It previews the selected
 * puzzle's nodes and offers edit, copy, delete and move actions. puzzleIndex is the selection, or
 * -1 for none, and ButtonUpdate sets the action buttons from it every frame. Each action that
 * changes the puzzle list calls ResetUI to rebuild the grid, then SelectPuzzle to restore a
 * selection.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class DataManager : MonoBehaviour {
    public DataPuzzleButton puzzleButton;
    public DataLockNumber lockNumber;
    public PreviewNode previewNode;
    public GameObject previewPane;
    public Button editButton, copyButton, deleteButton, moveStartButton, moveBackTenButton, moveBackButton, moveForwardButton, moveForwardTenButton, moveEndButton;
    private GameManager manager;
    private Puzzle currentPuzzle;
    private DataPuzzleButton currentButton;
    private int puzzleIndex = -1;
    private List<DataPuzzleButton> buttonList = new List<DataPuzzleButton>();
    private List<DataLockNumber> lockList = new List<DataLockNumber>();

    void Start() {
        manager = GameObject.Find("GameManager").GetComponent<GameManager>();
        previewPane = GameObject.Find("PreviewPane");
        SetupUI();
        // A non-negative editor index from GameManager selects that puzzle when the screen opens.
        if (manager.GetEditorIndex() >= 0) {
            SelectPuzzle(manager.GetEditorIndex());
        }
    }
    
    void Update() {
        ButtonUpdate();
        //Escape key: return to title
        if (Input.GetKeyDown(KeyCode.Escape)) {
            Application.LoadLevel("Title");
        }
    }

    private void SetupUI() {
        // All grid items go under one object named LISTPARENT, so ResetUI can remove the whole
        // grid by finding that name.
        GameObject puzzleButtonParent = new GameObject();
        puzzleButtonParent.name = "LISTPARENT";
        puzzleButtonParent.transform.SetParent(GameObject.Find("PuzzleButtonList").transform);
        puzzleButtonParent.transform.localPosition = new Vector3(0, 0, 0);
        puzzleButtonParent.transform.localScale = new Vector3(1, 1, 1);

        int numberOfPuzzles = manager.PuzzleCount();
        for (var i = 0; i < numberOfPuzzles; i++) {            
            // A stepper is made at the start of each row, so lockList[r] belongs to row r and
            // starts from the lock count of the row's first puzzle.
            if (i % 5 == 0) {
                DataLockNumber cloneLock = Instantiate(lockNumber, new Vector3(0, 0, 0), Quaternion.identity);
                cloneLock.SetIndex(i);
                cloneLock.SetTarget(manager.LoadPuzzle(i).GetLockCount());
                cloneLock.gameObject.transform.SetParent(puzzleButtonParent.transform, false);
                lockList.Add(cloneLock);
            }
            DataPuzzleButton cloneButton = Instantiate(puzzleButton, new Vector3(0, 0, 0), Quaternion.identity);
            cloneButton.SetIndex(i);
            cloneButton.gameObject.transform.SetParent(puzzleButtonParent.transform, false);
            buttonList.Add(cloneButton);
        }

        // Pushes each row's target to every puzzle in its row, so a row shares its first puzzle's
        // lock count.
        UpdateTargets();

        // Rounds up to whole rows, e.g. 12 puzzles give 1 + 11/5 = 3 rows, each 120 units tall.
        int numberOfRows = 1 + (numberOfPuzzles - 1) / 5;
        RectTransform rect = GameObject.Find("PuzzleButtonList").GetComponent<RectTransform>();
        rect.sizeDelta = new Vector2(0, numberOfRows * 120f);
        Scrollbar scroll = GameObject.Find("PuzzleButtonScroll").GetComponent<Scrollbar>();
        scroll.numberOfSteps = numberOfRows - 6;
    }

    private void ResetUI() {
        // SetupUI appends to these lists, so they are emptied before the grid is rebuilt.
        buttonList.Clear();
        lockList.Clear();

        if (GameObject.Find("LISTPARENT")) {
            Destroy(GameObject.Find("LISTPARENT"));
        }

        SetupUI();
    }

    public void SelectPuzzle(int puzzle) {
        if (currentButton) {
            currentButton.gameObject.GetComponent<Button>().interactable = true;
        }
        // puzzle indexes buttonList directly and must lie in 0..PuzzleCount()-1. The chosen button
        // is made non-interactive to mark it, and the previous one is enabled again.
        currentButton = buttonList[puzzle];
        currentButton.gameObject.GetComponent<Button>().interactable = false;
        puzzleIndex = puzzle;
        currentPuzzle = manager.LoadPuzzle(puzzleIndex);
        BuildPreview();
    }

    public void BuildPreview() {
        // Removes the old preview object named PARENT first. Node coordinates are scaled by 50,
        // e.g. (2, -1) lands at (100, -50). The first node shows an image and the others show
        // their connection counts.
        ClearPreview();
        int j = 0;
        GameObject newParent = new GameObject();
        newParent.name = "PARENT";
        newParent.transform.SetParent(previewPane.transform);
        newParent.transform.localPosition = new Vector3(0, 0, 0);
        newParent.transform.localScale = new Vector3(1, 1, 1);
        for (; j < currentPuzzle.nodeList.Count; j++) {
            PreviewNode newNode = Instantiate(previewNode);
            newNode.transform.SetParent(newParent.transform);
            newNode.transform.localScale = new Vector3(1, 1, 1);
            newNode.name = "Preview Node " + j;
            NodeData data = currentPuzzle.nodeList[j];
            newNode.transform.localPosition = ((new Vector3(data.xPos, data.yPos, 0)) * 50);
            if (j == 0) {
                newNode.image.gameObject.SetActive(true);
            }
            else if (j > 0) {
                newNode.number.gameObject.SetActive(true);
                newNode.number.text = data.GetConnections().ToString();
            }
        }
    }

    public void ClearPreview() {
        GameObject currentPreview = GameObject.Find("PARENT");
        Destroy(currentPreview);
    }

    public void ButtonUpdate() {
        // Edit, copy and delete need a selection. The back moves need a puzzle that is not first,
        // and the forward moves one that is not last.
        if (puzzleIndex < 0) {
            editButton.interactable = false;
            copyButton.interactable = false;
            deleteButton.interactable = false;
            moveStartButton.interactable = false;
            moveBackTenButton.interactable = false;
            moveBackButton.interactable = false;
            moveForwardButton.interactable = false;
            moveForwardTenButton.interactable = false;
            moveEndButton.interactable = false;
        }
        if (puzzleIndex >= 0) {
            editButton.interactable = true;
            copyButton.interactable = true;
            deleteButton.interactable = true;
            if (puzzleIndex > 0) {
                moveStartButton.interactable = true;
                moveBackTenButton.interactable = true;
                moveBackButton.interactable = true;
            } else {
                moveStartButton.interactable = false;
                moveBackTenButton.interactable = false;
                moveBackButton.interactable = false;
            }
            if (puzzleIndex < manager.PuzzleCount()-1) {
                moveForwardButton.interactable = true;
                moveForwardTenButton.interactable = true;
                moveEndButton.interactable = true;
            } else {
                moveForwardButton.interactable = false;
                moveForwardTenButton.interactable = false;
                moveEndButton.interactable = false;
            }
        }
    }

    public void ButtonNew() {
        manager.SetEditorIndex(-1);
        Application.LoadLevel("Editor");
    }

    public void ButtonEdit() {
        manager.SetEditorIndex(puzzleIndex);
        Application.LoadLevel("Editor");
    }

    public void ButtonCopy() {
        manager.CopyPuzzle(puzzleIndex);
        ResetUI();
        SelectPuzzle(puzzleIndex + 1);
    }

    public void ButtonDelete() {
        manager.DeletePuzzle(puzzleIndex);
        ResetUI();
        // After a deletion the same index holds the next puzzle. If the last puzzle was deleted,
        // the selection and preview are cleared.
        if (puzzleIndex < manager.PuzzleCount()) {
            SelectPuzzle(puzzleIndex);
        } else {
            puzzleIndex = -1;
            ClearPreview();
        }
    }

    public void ButtonMove(int move) {
        // MovePuzzle returns the puzzle's new position, which is selected again after the rebuild.
        int newPuzzleIndex = manager.MovePuzzle(puzzleIndex, move);
        ResetUI();
        SelectPuzzle(newPuzzleIndex);
    }
    
    /// <summary>
    /// A stepper whose index is i covers puzzles i..i+4 and skips any past the end, e.g. with 12
    /// puzzles row 2 sets only 10 and 11.
    /// </summary>
    public void UpdateTargets() {
        foreach (DataLockNumber lockNumber in lockList) {
            int minIndex = lockNumber.GetIndex();
            int maxIndex = minIndex + 4;
            int newTarget = lockNumber.GetTarget();
            for (int i = minIndex; i <= maxIndex; i++) {
                if (manager.PuzzleCount() > i) {
                    manager.LockPuzzle(i, newTarget);
                }
            }
        }
    }

    /// <summary>
    /// thisTarget is a row number (index/5), which matches that stepper's position in lockList.
    /// </summary>
    public void UpdateTargets(int thisTarget) {
        DataLockNumber lockNumber = lockList[thisTarget];
        int minIndex = lockNumber.GetIndex();
        int maxIndex = minIndex + 4;
        int newTarget = lockNumber.GetTarget();
        for (int i = minIndex; i <= maxIndex; i++) {
            if (manager.PuzzleCount() > i) {
                manager.LockPuzzle(i, newTarget);
            }
        }
    }
}
