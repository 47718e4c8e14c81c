/*
 * Declares gradient and navigation mode enums and an interface exposing a transform plus two
 * selection flags.
 */
using UnityEngine.UI;   
using UnityEngine;

namespace UnityEngine.UI.Extensions
{
    public enum GradientDir
    {
        Vertical,
        Horizontal,
        DiagonalLeftToRight,
        DiagonalRightToLeft
    }

    public enum GradientMode
    {
        Global,
        Local
    }

    public enum NavigationMode
    {
        Auto,
        Manual
    }
    
    public interface IBoxSelectable {
        /// <summary>
        /// Component already has a public transform getter, so a MonoBehaviour implementer
        /// satisfies this member without extra code.
        /// </summary>
        Transform transform{get;}
        bool selected { get; set; }
        bool preSelected { get; set; }
    }

}
