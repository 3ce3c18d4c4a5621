/*
 * One numbered button in the data screen's puzzle grid. Clicking it selects its puzzle through the
 * DataManager. Its colours come from the scene's Palette when a Palette object exists, and from
 * fixed defaults otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class DataPuzzleButton : MonoBehaviour {
    //Each Puzzle button needs a number to manage this!
    public Text buttonText;
    private int index;
    private Color badColor, neutralColor, selectedColor;

    void Start() {
        Button button = GetComponent<Button>();
        button.onClick.AddListener(() => { SelectPuzzle(); });
        ColorPalette();
    }

    void Update() {

    }
    
    public void SetIndex(int newIndex) {
        index = newIndex;
        // Column is index%5 and row is index/5, spaced 90 and 120 units; index 7 sits at x = 160 +
        // 2*90 = 340, y = -15 - 120 - 5 = -140, and is labelled 8.
        float x = 160 + ((index % 5) * 90f);
        float y = (-15 - ((index / 5) * 120f)) -5f;
        transform.localPosition = new Vector3(x, y, 0);
        transform.localScale = new Vector3(1, 1, 1);
        buttonText.text = (index + 1).ToString();
    }

    public int GetIndex() {
        return index;
    }

    private void ColorPalette() {
        badColor = new Color(0.8f, 0.2f, 0.2f, 0.25f);
        selectedColor = new Color(0.2f, 0.8f, 0.2f, 1f);
        neutralColor = new Color(0.5f, 0.5f, 0.5f, 1f);

        if (GameObject.Find("Palette") != null) {
            Palette palette = GameObject.Find("Palette").GetComponent<Palette>();
            badColor = palette.NegativeColor();
            // The disabled colour shows while this button is the current selection, since
            // DataManager makes the selected button non-interactive; it is drawn at quarter alpha.
            badColor.a = 0.25f;
            selectedColor = palette.PositiveColor();
            neutralColor = palette.NeutralColor();
        }

        Button button = GetComponent<Button>();
        ColorBlock colors = button.colors;
        colors.disabledColor = badColor;
        colors.normalColor = neutralColor;
        colors.highlightedColor = selectedColor;
        colors.pressedColor = selectedColor;
        button.colors = colors;
    }

    public void SelectPuzzle() {
        DataManager dataManager = GameObject.Find("DataManager").GetComponent<DataManager>();
        dataManager.SelectPuzzle(index);
    }
}
