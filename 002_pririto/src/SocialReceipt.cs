using System;

/// <summary>
/// Social invite results: listeners of InviteSucceeded hear each invite that went through (no
/// invite plugin reports one on this build).
/// </summary>
public static class SocialReceipt
{
	public static event Action<object, EventArgs> InviteSucceeded;
}
