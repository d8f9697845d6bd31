/*
 * Holds one generic key and one value as public serialized fields.
 */
using System;
using UnityEngine;

[Serializable]
public class SerializableKeyValuePair<TKey, TValue>
{
    [SerializeField]
    public TKey Key;
    [SerializeField]
    public TValue Value;
}
