/*
 * Extension methods that climb a Xamarin.Forms element's Parent chain to find a laid-out ancestor
 * View, the topmost ancestor View, the nearest ancestor of a given type, or whether such an
 * ancestor exists, and that add up ancestor offsets into an absolute position. The four searches
 * start at the element's parent, so the element itself is never a result. If Parent is still null,
 * they give null, default or false. The last three searches go through a Cell by restarting the
 * walk from that cell.
 */
using System;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.Extensions
{
    public static class ElementExtensions
    {
        /// <summary>
        /// IMPORTANT: Parent needs to be set before using this method on a newly created view...
        /// </summary>
        public static View GetParentView(this Element element)
        {
            var parent = element;
            View parentView = null;

            if (parent != null)
            {
                // The loop keeps climbing while the ancestor is a View whose Width is still zero
                // or negative and that has a parent of its own. So the first ancestor with
                // positive Width wins, a top-level View is returned even if unsized, and a
                // non-View ancestor ends the walk with null.
                do
                {
                    parent = parent.Parent;
                    parentView = parent as View;
                }
                while (parentView != null && parentView.Width <= 0 && parent.Parent != null);
            }

            return parentView;
        }

        public static Point GetAbsoluteLocation(this VisualElement e)
        {
            var point = new Point(e.X, e.Y);

            for (var parent = e.Parent; parent != null; parent = parent.Parent)
            {
                var visualParent = parent as VisualElement;

                if (visualParent != null)
                {
                    // Adds each visual ancestor's X and Y to the element's own position:
                    // ancestors at (10, 0) and (5, 20) add (15, 20).
                    point.X += visualParent.X;
                    point.Y += visualParent.Y;
                }
            }

            return point;
        }

        /// <summary>
        /// IMPORTANT: Parent needs to be set before using this method on a newly created view...
        /// </summary>
        public static View GetTopParentView(this Element element)
        {
            var parent = element;
            View parentView = null;

            if (parent != null)
            {
                // Each View ancestor overwrites parentView, so the result is the highest View
                // reached. Ancestors that are neither View nor Cell are passed over without ending
                // the walk. The continue jumps to the loop test, which stops once an ancestor has
                // no Parent.
                do
                {
                    parent = parent.Parent;
                    var currentView = parent as View;

                    if (currentView != null)
                    {
                        parentView = currentView;
                        continue;
                    }

                    var currentCell = parent as Cell;

                    // At a Cell, the topmost View found above that cell is returned at once; if
                    // there is none, the outer walk carries on upward.
                    if (currentCell != null)
                    {
                        var cellClosestParentView = GetTopParentView(currentCell);

                        if (cellClosestParentView != null)
                        {
                            return cellClosestParentView;
                        }
                    }
                }
                while (parent?.Parent != null);
            }

            return parentView;
        }

        /// <summary>
        /// IMPORTANT: Parent needs to be set before using this method on a newly created view...
        /// </summary>
        public static ViewType GetClosestParentOfType<ViewType>(this Element element) where ViewType : class
        {
            var parent = element;

            if (parent != null)
            {
                // Views and other non-matching ancestors are skipped, and the first ancestor
                // assignable to ViewType is returned; the result is null if the chain ends without
                // one.
                do
                {
                    parent = parent.Parent;

                    if (parent is ViewType)
                    {
                        return parent as ViewType;
                    }

                    var currentView = parent as View;

                    if (currentView != null)
                    {
                        continue;
                    }

                    var currentCell = parent as Cell;

                    // A Cell hands the rest of the search to a recursive call from that cell, and
                    // its answer, found or null, is returned.
                    if (currentCell != null)
                    {
                        return GetClosestParentOfType<ViewType>(currentCell);
                    }
                }
                while (parent?.Parent != null);
            }

            return default(ViewType);
        }

        public static bool IsPlacedInViewOfType<ViewType>(this Element element)
        {
            var parent = element;

            if (parent != null)
            {
                do
                {
                    parent = parent.Parent;

                    if (parent is ViewType)
                    {
                        return true;
                    }

                    var currentView = parent as View;

                    if (currentView != null)
                    {
                        continue;
                    }

                    var currentCell = parent as Cell;

                    // This is the same hand-off as in GetClosestParentOfType: the answer found
                    // above the cell is final.
                    if (currentCell != null)
                    {
                        return currentCell.IsPlacedInViewOfType<ViewType>();
                    }
                }
                while (parent?.Parent != null);
            }

            return false;
        }
    }
}
