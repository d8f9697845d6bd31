/*
 * A Unity component that requires a UISprite on its object and adds no behaviour.
 */
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class UseCurrenySprite : MonoBehaviour 
{
}
