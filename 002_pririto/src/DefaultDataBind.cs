/*
 * Fills the UILabel on the same GameObject with the UIDataBinding value for Type when enabled. If
 * constantRefresh is set, it refreshes the label every 15th frame while App.Storage exists.
 */
using UnityEngine;

public class DefaultDataBind : MonoBehaviour
{
	public DefaultDataType Type;

	public bool constantRefresh = false;

	private UILabel label = null;
	private int currentFrame = 0;
	private int frameSkipper = 15;

	private void OnEnable()
	{
		label = gameObject.GetComponent<UILabel>();

		if(App.Storage != null)
		{
			label.text = UIDataBinding.BindData(Type);
		}
	}

	private void Update()
	{
		if(constantRefresh && App.Storage != null)
		{
			currentFrame++;

			if(currentFrame % frameSkipper == 0)
			{
				label.text = UIDataBinding.BindData(Type);
				currentFrame = 0;
			}
		}
	}
}
