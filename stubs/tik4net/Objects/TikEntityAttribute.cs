// Replaces the tik4net package (not served by the NuGet registry here) for this repository: only the members its callers use.
namespace tik4net.Objects;

/// <summary>The RouterOS menu path of an entity class, e.g. "/interface/wireless".</summary>
[AttributeUsage(AttributeTargets.Class)]
public class TikEntityAttribute : Attribute
{
    public string EntityPath { get; }

    public TikEntityAttribute(string entityPath)
    {
        EntityPath = entityPath;
    }
}
