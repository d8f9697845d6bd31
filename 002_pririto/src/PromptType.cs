/// <summary>
/// Buttons a store message shows: OK, CLOSE or both.
/// </summary>
public enum PromptType
{
	OK,
	CLOSE,
	OK_CLOSE
}
