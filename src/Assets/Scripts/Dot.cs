/*
 * Sets the colour and size of a node's centre dot every frame from its parent Node's state. While
 * the node is selected, the dot pulses in brightness and size. Otherwise, a node with no links
 * left grows and turns to the positive colour when powered. A node still needing links turns to
 * the fail colour when powered and stays neutral when not.
 */
using UnityEngine;

public class Dot : MonoBehaviour {
    private Node parentNode;
    private Color neutralColor, poweredColor, failColor;
    private float f_selectTime;
    // Use this for initialization
    void Start() {
        ColorPalette();
        parentNode = GetComponentInParent<Node>();
    }

    // Update is called once per frame
    void Update() {
        SpriteRenderer sR = GetComponent<SpriteRenderer>();
        if (parentNode.GetSelected()) {
            // f_selectTime records when selection began so the pulse starts at phase zero, and it
            // is reset to 0 once deselected. Brightness swings ±20% and scale ±5% around 0.25,
            // repeating every 2π/5 ≈ 1.26 seconds.
            if (f_selectTime == 0) {
                f_selectTime = Time.time;
            }
            float colorFactor = 1 + 0.2f * Mathf.Sin((Time.time - f_selectTime) * 5);
            sR.color = neutralColor * new Color(colorFactor, colorFactor, colorFactor, 1f);
            float scaleFactor = 1 + 0.05f * Mathf.Sin((Time.time - f_selectTime) * 5);
            sR.transform.localScale = (scaleFactor) * new Vector3(0.25f, 0.25f, 0.25f);
        }
        else {
            f_selectTime = 0;
            if (parentNode.GetLinksLeft() == 0) {
                if (parentNode.GetPowered()) {
                    transform.localScale = new Vector3(0.35f, 0.35f, 0.35f);
                    GetComponent<SpriteRenderer>().color = poweredColor;
                }
                else {
                    transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
                    GetComponent<SpriteRenderer>().color = neutralColor;
                }
            }
            else {
                if (parentNode.GetPowered()) {
                    transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
                    GetComponent<SpriteRenderer>().color = failColor;
                }
                else {
                    transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
                    GetComponent<SpriteRenderer>().color = neutralColor;
                }
            }
        }
    }

    private void ColorPalette() {
        failColor = new Color(0.8f, 0.2f, 0.2f, 1f);
        poweredColor = new Color(0.2f, 0.8f, 0.2f, 1f);
        neutralColor = new Color(0.5f, 0.5f, 0.5f, 1f);

        // The default colours stay in use when the scene has no Palette object.
        if (GameObject.Find("Palette") != null) {
            Palette palette = GameObject.Find("Palette").GetComponent<Palette>();
            failColor = palette.NegativeColor();
            poweredColor = palette.PositiveColor();
            neutralColor = palette.NeutralColor();
        }
    }
}
