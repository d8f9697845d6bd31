using UnityEngine;


	//to use this script simply attatch it to any obeject that has a UIWidget component attatched
	public class MakePixelPerfectOnStart : MonoBehaviour
	{

  		private UIWidget widget;
        

		/// <summary>
		/// Runs once at Start; objects without a UIWidget are left as they are.
		/// </summary>
		private void Start()
		{
        widget = gameObject.GetComponent<UIWidget>();   

        if (widget)
		{
		widget.MakePixelPerfect();
		}
		else 
		{

		}

		}
 	 
  private void Update () 
  {
  
  }
}
