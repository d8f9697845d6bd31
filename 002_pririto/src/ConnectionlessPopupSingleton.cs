/// <summary>
/// A generic singleton that fetches the T window from ConnectionlessPopupManager on first use and
/// caches it while it reads non-null.
/// </summary>
public class ConnectionlessPopupSingleton<T> : UnityEngine.MonoBehaviour where T : UnityEngine.MonoBehaviour
{
    private static T _Instance;
    public static T Instance {
        get {
            if(null == _Instance) {
                _Instance = ConnectionlessPopupManager.GetWindow<T>();
            }
            return _Instance;
        }
    }
}
