/// <summary>
/// Holds only version strings as constants and has no behaviour.
/// </summary>
internal class Plugin_ProcessedByFody
{
    // This is the FodyVersion
    internal const string FodyVersion = "6.6.4.0";
    internal const string ReactiveUI = "18.4.22.6059";
}
