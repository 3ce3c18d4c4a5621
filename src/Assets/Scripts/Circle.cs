/*
 * Draws one ring around a node with a LineRenderer, and its radius grows with circleIndex, so
 * several Circle objects on one node form nested rings. Normal shows the ring only while
 * circleIndex is below the parent Node's GetLinksLeft(). Appear and Disappear switch to animations
 * driven by f_linkScale between 0 and 1. Normal leaves f_linkScale at 0 when the ring is shown and
 * at 1 when it is hidden, which is where each animation starts from.
 */
using UnityEngine;

public class Circle : MonoBehaviour {
    private LineRenderer circle;
    public int i_circleSegments = 60;
    public int circleIndex;
    /// <summary>
    /// Resting radius is f_circleRadiusMin + circleIndex * f_circleRadiusExtra, e.g. index 2 gives
    /// 0.6 + 2*0.08 = 0.76.
    /// </summary>
    private float f_ringWidth = 0.05f, f_circleRadius, f_circleRadiusMin = 0.6f, f_circleRadiusExtra = 0.08f;
    public float f_linkFormTime, f_linkBreakTime;
    public Texture ringTexture;
    public Node parentNode;

    private float f_linkScale;
    private bool b_appearing = false, b_disappearing = false;
    // Use this for initialization

    void Start() {
        circle = GetComponent<LineRenderer>();
        circle.material.mainTexture = ringTexture;
        parentNode = GetComponentInParent<Node>();
        
    }

    // Update is called once per frame
    void Update() {
        if (!b_appearing && !b_disappearing) {
            Normal();
        }
        else if (b_disappearing) {
            Disappearing();
        }
        else if (b_appearing) {
            Appearing();
        }
    }

    private void Normal() {
        if (circleIndex < parentNode.GetLinksLeft()) {
            // One extra vertex repeats the first point at theta 2π, so the line closes the loop.
            circle.SetVertexCount(i_circleSegments + 1);

            for (int i = 0; i <= i_circleSegments; i++) {
                f_circleRadius = f_circleRadiusMin + circleIndex * f_circleRadiusExtra;

                float theta = (2f * Mathf.PI * i) / i_circleSegments;
                float x = transform.position.x + Mathf.Cos(theta) * f_circleRadius;
                float y = transform.position.y + Mathf.Sin(theta) * f_circleRadius;
                float z = transform.position.z;
                circle.SetPosition(i, new Vector3(x, y, z));
                circle.SetWidth(f_ringWidth, f_ringWidth);
            }
            f_linkScale = 0;
        }
        else {
            circle.SetVertexCount(0);
            f_linkScale = 1f;
        }
    }

    private void Disappearing() {
        circle.SetVertexCount(i_circleSegments + 1);
        // f_linkScale rises by deltaTime/f_linkBreakTime and so reaches 1 after f_linkBreakTime
        // seconds. The radius grows by 5 times it and the width shrinks to zero, e.g. at 0.5 the
        // radius gains 2.5 and the width is 0.025.
        float linkScaleFactor = Time.deltaTime / f_linkBreakTime;
        f_linkScale += linkScaleFactor;
        for (int i = 0; i <= i_circleSegments; i++) {
            f_circleRadius = f_circleRadiusMin + circleIndex * f_circleRadiusExtra + (f_linkScale * 5f);
            float width = ((1 - f_linkScale) * f_ringWidth);

            float theta = (2f * Mathf.PI * i) / i_circleSegments;
            float x = transform.position.x + Mathf.Cos(theta) * f_circleRadius;
            float y = transform.position.y + Mathf.Sin(theta) * f_circleRadius;
            float z = transform.position.z;
            circle.SetPosition(i, new Vector3(x, y, z));
            circle.SetWidth(width, width);
        }
        if (f_linkScale >= 1) {
            b_disappearing = false;
        }
    }

    private void Appearing() {
        circle.SetVertexCount(i_circleSegments + 1);
        float linkScaleFactor = Time.deltaTime / f_linkFormTime;
        // The break animation run backwards: over f_linkFormTime seconds the ring contracts from 5
        // units out down to its resting radius while its width grows back to f_ringWidth.
        f_linkScale -= linkScaleFactor;
        for (int i = 0; i <= i_circleSegments; i++) {

            f_circleRadius = f_circleRadiusMin + circleIndex * f_circleRadiusExtra + (f_linkScale * 5f);
            float width = ((1 - f_linkScale) * f_ringWidth);

            float theta = (2f * Mathf.PI * i) / i_circleSegments;
            float x = transform.position.x + Mathf.Cos(theta) * f_circleRadius;
            float y = transform.position.y + Mathf.Sin(theta) * f_circleRadius;
            float z = transform.position.z;
            circle.SetPosition(i, new Vector3(x, y, z));
            circle.SetWidth(width, width);
        }
        if (f_linkScale <= 0) {
            b_appearing = false;
        }
    }

    /// <summary>
    /// Appear and Disappear clear each other's flag, so a later call overrides an animation in
    /// progress. When the animation ends, Update falls back to Normal.
    /// </summary>
    public void Appear() {
        b_appearing = true;
        b_disappearing = false;
    }

    public void Disappear() {
        b_disappearing = true;
        b_appearing = false;
    }
}
