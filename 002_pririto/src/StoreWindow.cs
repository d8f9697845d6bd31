/*
 * A marker component. StoreWindowManager collects objects carrying it to decide when the store may
 * close.
 */
using UnityEngine;

public class StoreWindow : MonoBehaviour
{
	void Start()
	{
	}
	void Update()
	{
	}
}
