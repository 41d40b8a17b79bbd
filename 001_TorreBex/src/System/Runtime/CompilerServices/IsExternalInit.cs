/*
 * Declares the type that C# init-only setters and records need to compile.
 */
namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Stays empty because only the type's name is looked up.
    /// </summary>
    public class IsExternalInit
    {
    }
}
