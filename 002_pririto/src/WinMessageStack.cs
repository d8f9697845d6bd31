/*
 * Stacks win messages in a table. Awake clears existing children, and each AddWinMessage adds a
 * prefab copy that shows itself, destroys itself after hiding and reflows the table.
 */
using UnityEngine;

[RequireComponent(typeof(UITable))]
public class WinMessageStack : MonoBehaviour {

    public WinMessage winMessagePrefab;

    UITable table;

    void Awake() {
        table = gameObject.GetComponent<UITable>();
        transform.DestroyChildren();
    }

    void Start() {
    }

    public void AddWinMessage(string msg) {

        // Unity cannot start coroutines on inactive objects, so the message is skipped then.
        if (gameObject.activeInHierarchy) {
            var go = NGUITools.AddChild(table.gameObject, winMessagePrefab.gameObject);
            go.transform.localScale = winMessagePrefab.transform.localScale; //NGUITools doesn't keep prefab scale ... ugh

            var win = go.GetComponent<WinMessage>();
            win.destroyWhenFinished = true;
            win.ShowMessage(msg);

            table.Reposition();
        }
    }
}
