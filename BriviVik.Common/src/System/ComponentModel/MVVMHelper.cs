/*
 * Internal delegate for custom equality tests; because TT is contravariant, a comparer for a base
 * type also fits derived types.
 */
namespace System.ComponentModel
{
    internal delegate bool EqualComparison<in TT>(TT x, TT y);
}
