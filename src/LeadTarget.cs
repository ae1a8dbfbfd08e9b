namespace Obsalin
{
    /// <summary>A target that a session keeps; this tool sets none.</summary>
    public class LeadTarget
    {
    }
}
