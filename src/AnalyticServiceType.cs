/// <summary>
/// Three values, each selecting one analytics service; nothing else is declared here.
/// </summary>
public enum AnalyticServiceType
{
    Fabric,
    Facebook,
    Unity
}
