/// <summary>
/// The Playblazer demo Dashboard's chat handler. The Dashboard only declares it; its work comes with issue 9.
/// </summary>
public class MyChatHandler {
}
