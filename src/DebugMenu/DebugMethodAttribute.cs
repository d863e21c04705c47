using System;

namespace DebugMenu
{
    /// <summary>
    /// Marks a public method without parameters that the debug menu can call.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class DebugMethodAttribute : Attribute
    {
    }
}
