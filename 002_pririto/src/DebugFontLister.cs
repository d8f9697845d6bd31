/*
 * On every OnGUI pass, finds all loaded UIFont objects and draws their count and names in a box,
 * marking dynamic fonts.
 */
using UnityEngine;

public class DebugFontLister : MonoBehaviour 
{

    void OnGUI()
    {
        Object[] objs = Resources.FindObjectsOfTypeAll(typeof(UIFont));

        string msg = "UIFonts (" + objs.Length + ")\n";

        foreach (UIFont o in objs)
        {
            msg += o.name + " " + (o.isDynamic ? "(*DYNAMIC)" : "") + "\n";
        }

        GUILayout.Box("UIFonts:\n " + msg);
    }

}
