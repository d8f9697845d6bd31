using UnityEngine;

/// <summary>
/// Root of an NGUI view: holds the view-model the view's children read.
/// </summary>
public class NguiRootContext : MonoBehaviour
{
	private Ui context;

	public void SetContext(Ui newContext)
	{
		context = newContext;
		Debug.Log(name + ": context set to " + context.GetType().Name);
	}
}
