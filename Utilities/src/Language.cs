/*
 * Declares the two language values, CSharp and VB, as an enum.
 */
namespace Utilities
{
    public enum Language
    {
        CSharp,
        VB
    }
}
