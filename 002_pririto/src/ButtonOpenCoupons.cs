using UnityEngine;

/// <summary>
/// Opens the surface couponswallet when clicked.
/// </summary>
public class ButtonOpenCoupons : MonoBehaviour
{
  private UIButton button;

  /// <summary>
  /// Icon sprite.
  /// </summary>
  [Tooltip("Icon sprite")]
  [SerializeField]
  private UIWidget icon;
  private Color originalIconColor;

  /// <summary>
  /// Text Label.
  /// </summary>
  [Tooltip("Text Label")]
  [SerializeField]
  private UILabel label;
  private Color originalLabelColor;

  /// <summary>
  /// InfoTip transform to activate when there are no coupons.
  /// </summary>
  [Tooltip("InfoTip transform to activate when there are no coupons")]
  [SerializeField]
  private Transform infoTip;

  /// <summary>
  /// Change the color of icon & label to this when disabled.
  /// </summary>
  [SerializeField]
  [Tooltip("Change the color of icon & label to this when disabled")]
  private Color dimColor = new Color(0.8f, 0.8f, 0.8f);

  /// <summary>
  /// Awake runs before the first OnEnable, so the colors captured here are the authored ones that
  /// the else branch restores.
  /// </summary>
  private void Awake()
  {
    button = this.gameObject.GetComponent<UIButton>();

    if (label)
      originalLabelColor = label.color;

    if (icon)
      originalIconColor = icon.color;
  }

  void OnEnable()
  {
    // Hide object if no coupons found
    NGUITools.SetActive(this.gameObject, CouponsHandler.GameHasCoupons);

    // This is recomputed on each enable, so the button follows the player's count whenever it is
    // shown again.
    if (App.Player.Coupons.Count <= 0) //if the player has no coupons, disable and dim this button
    {
      if (StoreController.LogDebug) Debug.Log("No coupons.");

      button.isEnabled = false;

      if (label)
        label.color = dimColor;

      if (icon)
        icon.color = dimColor;

      if (infoTip)
      {
        //Show the tip that says "No Coupons, Check back!"
        NGUITools.SetActive(infoTip.gameObject, true);
      }
    }
    else //if the player has some coupons, activate us
    {
      if (StoreController.LogDebug) Debug.Log("Coupons: " + App.Player.Coupons.Count);
      button.isEnabled = true;

      if (label)
        label.color = originalLabelColor;

      if (icon)
        icon.color = originalIconColor;

      if (infoTip)
      {
        //Disable the tip that says "No Coupons, Check back!"
        NGUITools.SetActive(infoTip.gameObject, false);
      }
    }
  }

  //when clicked launch the couponswallet
  private void OnClick()
  {
    // Rechecked at click time, since the count can drop after OnEnable set the state.
    if (App.Player.Coupons.Count <= 0)
    {
      return;
    }

    StoreViewUI.Instance.OpenCoupon();
  }


  public static void DisableAll()
  {
    SetActiveAll(false);
  }

  public static void EnableAll()
  {
    SetActiveAll(true);
  }

  /// <summary>
  /// FindObjectsOfType returns only active objects, whose Awake has run, so a null button means the
  /// object has no UIButton. Only isEnabled changes here. Colors and the info tip keep what
  /// OnEnable set.
  /// </summary>
  private static void SetActiveAll(bool state)
  {
    ButtonOpenCoupons[] allButtons = FindObjectsOfType(typeof(ButtonOpenCoupons)) as ButtonOpenCoupons[];
    foreach (ButtonOpenCoupons button in allButtons)
    {
      if (button.button != null)
      {
        button.button.isEnabled = state;
      }
      else
      {
        Debug.LogError("No UIButton found on object " + button.gameObject.name);
      }
    }
  }
}
