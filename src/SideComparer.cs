/*
 * Compares Side values with == and hashes each one by its integer value.
 */
using Berry.Utils;
using System.Collections.Generic;

public struct SideComparer : IEqualityComparer<Side>
{
    public bool Equals(Side x, Side y)
    {
        return x == y;
    }

    public int GetHashCode(Side obj)
    {
        return (int)obj;
    }
}
