// Stand-in for the Crystal Reports runtime's shared types (CrystalDecisions.Shared): the report
// renderer is a host program and is not rebuilt.
using System.Collections.Specialized;

namespace CrystalDecisions.Shared
{
    /// <summary>The report's parameter values by name, in the order they were given.</summary>
    public class ParameterFields : OrderedDictionary
    {
    }

    public enum PaperOrientation
    {
        DefaultPaperOrientation = 0
    }

    public class ExportOptions
    {
    }
}
