/*
 * When Fire is called, sends the configured method name to the receiver with a number parsed from
 * a string. The argument flags choose float, int or both; with neither flag set, nothing is sent.
 */
using UnityEngine;

public class GenericMessageScript : MonoBehaviour 
{
	[UnityEngine.SerializeField] GameObject eventReceiver;
	[UnityEngine.SerializeField] string methodName = string.Empty;
	[UnityEngine.SerializeField] string argumentValue; 
	[UnityEngine.SerializeField] UnityEngine.SendMessageOptions messageOptions = UnityEngine.SendMessageOptions.DontRequireReceiver;	
	[UnityEngine.SerializeField] bool argumentIsInt;
	[UnityEngine.SerializeField] bool argumentIsFloat;
	int iparse = -1;
	float fparse;	
		
	public void Fire()
	{
		if (argumentIsFloat)
		{
			// A string that fails to parse gives 0, and that 0 is still sent.
			float.TryParse(argumentValue, out fparse);
			eventReceiver.SendMessage(methodName, fparse, messageOptions);
		}
		
		if (argumentIsInt)
		{
			int.TryParse(argumentValue, out iparse);
			eventReceiver.SendMessage(methodName, iparse, messageOptions);
		}
	}
}
