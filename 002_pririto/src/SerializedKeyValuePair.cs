using System;

/// <summary>
/// Acts as a simple serialized key-val pair, in case you
/// want to see what it is in the editor.
/// </summary>
[Serializable]
public class SerializedKeyValuePair<TKey, TValue>
{
    public TKey Key;
    public TValue Value;
}
