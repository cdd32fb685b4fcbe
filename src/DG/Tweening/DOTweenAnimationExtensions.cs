/*
 * Adds a type check for Unity components to the DG.Tweening namespace.
 */
namespace DG.Tweening
{
        using UnityEngine;
    
        public static class DOTweenAnimationExtensions
        {
            public static bool IsSameOrSubclassOf<T>(this Component t)
            {
                // True when the component is T or derives from or implements it; a null component
                // gives false.
                return t is T;
            }
        }

}
