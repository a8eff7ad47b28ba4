/*
 * Adds a Type check that, unlike IsSubclassOf alone, also accepts the base type itself.
 */
#region Using Directives

using System;
using J = DG.Tweening.DOTweenAnimation;

#endregion

namespace DG.Tweening
{
    public static class DOTweenAnimationExtensions
    {
        public static bool IsSameOrSubclassOf( this Type t, Type tBase )
        {
            return t.IsSubclassOf( tBase ) || t == tBase;
        }
    }
}
