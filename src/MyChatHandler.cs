/// <summary>
/// The Playblazer demo Dashboard's chat handler. The Dashboard only declares a field of it and never sets or
/// calls it, so it needs nothing more.
/// </summary>
public class MyChatHandler {
}
