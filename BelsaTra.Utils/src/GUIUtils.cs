using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace BelsaTra.Utils
{
    public static class GUIUtils
    {
        /// <summary>
        /// Walks up from the element itself and returns the first element of type T, or null.
        /// </summary>
        public static T FindAncestor<T>(DependencyObject element) where T : DependencyObject
        {
            return FindAncestor(element, d => d is T) as T;
        }

        public static DependencyObject FindAncestor(DependencyObject element, Func<DependencyObject, bool> predicate)
        {
            for (DependencyObject d = element; d != null; d = GetParent(d))
            {
                if (predicate(d))
                {
                    return d;
                }
            }
            return null;
        }

        public static T FindVisualAncestorByType<T>(DependencyObject element) where T : DependencyObject
        {
            return FindAncestor<T>(element);
        }

        /// <summary>
        /// Content elements such as a Run have no visual parent, so their logical parent is taken.
        /// </summary>
        private static DependencyObject GetParent(DependencyObject d)
        {
            return d is Visual || d is Visual3D ? VisualTreeHelper.GetParent(d) : LogicalTreeHelper.GetParent(d);
        }
    }
}
