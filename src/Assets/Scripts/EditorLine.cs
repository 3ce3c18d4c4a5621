/*
 * Draws one editor connection as a two-point LineRenderer from a source node to a target node,
 * updating its name, ends and blocking check every frame. SetSource and SetTarget must both be
 * called before the first Update, because Update reads both positions. If the segment crosses
 * another node's collider on layer 11, the connection is removed through the EditorManager and
 * that node's ClickedClose is called.
 */
using UnityEngine;

public class EditorLine : MonoBehaviour {
    public LineRenderer line;
    public Texture solidLine;
    private EditorManager editorManager;
    private GameObject sourceObject, targetObject;
    private Vector3 endPosition;
    private int nodeLayer = 1 << 11;
    // Use this for initialization
    void Start () {
        editorManager = GameObject.Find("EditorManager").GetComponent<EditorManager>();
    }
	
	// Update is called once per frame
	void Update () {
        int source = editorManager.NodeListFind(sourceObject);
        int target = editorManager.NodeListFind(targetObject);
        gameObject.name = "EditorLine " + source + "-->" + target;
        SetLine();
        LineCheck();
    }

    public void SetLine() {
        line.material.mainTexture = solidLine;
        transform.position = new Vector3(sourceObject.transform.position.x, sourceObject.transform.position.y, 0.5f);
        endPosition.x = targetObject.transform.position.x;
        endPosition.y = targetObject.transform.position.y;
        endPosition.z = transform.position.z;

        line.SetPosition(0, transform.position);
        line.SetPosition(1, endPosition);
    }

    public void SetSource(GameObject source) {
        sourceObject = source;
    }

    public void SetTarget(GameObject target) {
        targetObject = target;
    }

    public GameObject GetSource() {
        return sourceObject;
    }

    public GameObject GetTarget() {
        return targetObject;
    }

    public void LineCheck() {
        // Turning off queriesStartInColliders stops the cast from hitting the source's own
        // collider at its start point. The setting is global, so it is restored right after the
        // cast.
        Physics2D.queriesStartInColliders = false;
        RaycastHit2D hit = Physics2D.Linecast(transform.position, endPosition, nodeLayer);
        Physics2D.queriesStartInColliders = true;
        if (hit) {
            // The hit collider's parent is taken as the node object and compared with the target.
            GameObject thisNode = hit.transform.gameObject.transform.parent.gameObject;
            if (thisNode != targetObject) {
                editorManager.RemoveConnection(sourceObject, targetObject);
                if (thisNode.GetComponent<EditorNode>()) {
                    thisNode.GetComponent<EditorNode>().ClickedClose();
                }
                if (thisNode.GetComponent<EditorPower>()) {
                    thisNode.GetComponent<EditorPower>().ClickedClose();
                }
            }
        }
    }
}
