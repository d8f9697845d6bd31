/*
 * Creates a fresh Ui in Awake and passes it to View.
 */
using UnityEngine;

public class ViewModel : MonoBehaviour
{

    public NguiRootContext View;

    public Ui Context;

    private void Awake()
    {
        Context = new Ui();
        View.SetContext(Context);
    }

}
