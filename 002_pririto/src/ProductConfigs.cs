/*
 * Three serializable ProductConfig subclasses. The iOS one adds a keychain access group string,
 * the Mac one an Apple ID string, and the Facebook one adds nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class IosConfig : ProductConfig
{
    public string KEYCHAIN_ACCESS_GROUP = "(PROG) TEAM_ID_PLACEHOLDER";
}

[Serializable]
public class MacConfig : ProductConfig
{
    public string appleId = "iTunes Connect Apple ID";
}

[Serializable]
public class FacebookConfig : ProductConfig
{
    
}
