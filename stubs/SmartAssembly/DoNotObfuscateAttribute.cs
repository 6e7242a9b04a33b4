// Stand-in for SmartAssembly's obfuscation attributes (tool not available here).
using System;

namespace SmartAssembly.Attributes
{
    /// <summary>
    /// Tells the obfuscator to keep a member's name; it has no effect here.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class DoNotObfuscateAttribute : Attribute
    {
    }
}
