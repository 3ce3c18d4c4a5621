/*
 * A stepper that holds the lock target for one row of five puzzles on the data screen. Its buttons
 * raise the target or lower it, never below zero, then ask the DataManager to apply it to that
 * row. The Text shows the target every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class DataLockNumber : MonoBehaviour {

    public Button downButton, upButton;
    public Text numberText;

    private int target, index;
    // Use this for initialization
    void Start() {
        downButton.onClick.AddListener(() => { DecreaseTarget(); });
        upButton.onClick.AddListener(() => { IncreaseTarget(); });
    }
    
    // Update is called once per frame
    void Update() {
        numberText.text = target.ToString();
    }

    public void SetIndex(int newIndex) {
        index = newIndex;
        float x = 30;
        // index is the row's first puzzle, so index/5 is the row number; row 2 (index 10) sits at
        // y = -5 - 240 - 5 = -250.
        float y = (-5 - (index / 5) * 120f) - 5f;
        transform.localPosition = new Vector3(x, y, 0);
        transform.localScale = new Vector3(1, 1, 1);

    }

    public int GetIndex() {
        return index;
    }

    public void SetTarget(int newTarget) {
        target = newTarget;
    }

    public int GetTarget() {
        return target;
    }

    public void DecreaseTarget() {
        if (target > 0) {
            target -= 1;
            DataManager dataManager = GameObject.Find("DataManager").GetComponent<DataManager>();
            dataManager.UpdateTargets(index / 5);
        }
    }

    public void IncreaseTarget() {
        target += 1;
        DataManager dataManager = GameObject.Find("DataManager").GetComponent<DataManager>();
        dataManager.UpdateTargets(index / 5);
    }
}
