using System;

/// <summary>
/// Social invite results: listeners of InviteSucceeded hear each invite that went through.
/// </summary>
public static class SocialReceipt
{
	public static event Action<object, EventArgs> InviteSucceeded;

	/// <summary>
	/// Called by the invite plugin's callback when an invite has been sent.
	/// </summary>
	public static void ReportInviteSucceeded(object sender)
	{
		Action<object, EventArgs> handler = InviteSucceeded;
		if (handler != null) handler(sender, EventArgs.Empty);
	}
}
