/*
 * On each enable, writes the next secret gift level into the counter label and into a localized
 * details sentence, whose {0} placeholder receives that same level.
 */
using UnityEngine;

public class SecretGiftWindow : MonoBehaviour 
{
	public UILabel 	levelCounterLabel;
	public UILabel 	levelDetailsLabel;
	
	// Use this for initialization
	private void Start () 
	{
	
	}
	
	// Update is called once per frame
	private void Update () 
	{
	
	}
	
	private void OnEnable()
	{
		UpdateLabels();	
	}
	
	public void UpdateLabels()
	{
		levelCounterLabel.text = Economy.nextSecretGiftLevel.ToString();
		levelDetailsLabel.text = string.Format( Localization.Localize("secret_gift_details", "Reach Player Level {0}\nto open your next Secret Gift!"), Economy.nextSecretGiftLevel );
	}
}
