using System;

/// <summary>
/// Base of the per-platform product settings serialized on the app config (IosConfig, MacConfig,
/// FacebookConfig); the subclasses add their own fields.
/// </summary>
[Serializable]
public class ProductConfig
{
}
