/// <summary>
/// Each Instance access returns a new object; SetSaleAndShow opens the LTO window without using its
/// argument.
/// </summary>
public class SaleWindowManager
{
    public static SaleWindowManager Instance
    {
        get
        {
            return new SaleWindowManager();
        }
    }

    public void SetSaleAndShow(string blah)
    {
        ConnectionlessPopupManager.EnableWindow<LTOWindow>(ConnectionlessPopupManager.EWindowNames.Lto, true);
    }
}
