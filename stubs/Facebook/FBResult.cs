// Stand-in for the Facebook Unity SDK's FBResult (pre-7.x; Facebook is not available here): the text or error a call answers with.
public class FBResult
{
	public FBResult(string text, string error)
	{
		Text = text;
		Error = error;
	}

	public string Text { get; private set; }
	/// <summary>Null when the call succeeded.</summary>
	public string Error { get; private set; }
}
