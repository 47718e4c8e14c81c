/*
 * Declares a two-member enum: Value is 0, Reference is 1.
 */
using UnityEngine;

namespace UIEventDelegate
{
    public enum ParameterType
    {
        Value,
        Reference
    }
}
