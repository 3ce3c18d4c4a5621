/*
 * A brief marker in the editor. It tints its small dot with the neutral colour at half alpha and
 * destroys itself after 0.3 seconds.
 */
using UnityEngine;

public class EditorFailNode : MonoBehaviour {
    public GameObject smallDot;
    private Color neutralColor;
    private float f_lifeTime = 0.3f;
    // Use this for initialization
    void Start() {
        ColorPalette();

        smallDot.GetComponent<SpriteRenderer>().color = neutralColor;
        
    }

    // Update is called once per frame
    void Update() {
        // The countdown uses frame time, so removal happens on the first frame at or past 0.3
        // seconds.
        f_lifeTime -= Time.deltaTime;
        if (f_lifeTime <= 0) {
            Destroy(gameObject);
        }
    }

    private void ColorPalette() {
        neutralColor = new Color(0.5f, 0.5f, 0.5f, 1f);
        
        if (GameObject.Find("Palette") != null) {
            Palette palette = GameObject.Find("Palette").GetComponent<Palette>();
            neutralColor = palette.NeutralColor();
        }
        neutralColor.a = 0.5f;
    }
}
