using System;
using System.Collections.Generic;

namespace Quda.HelperClasses.VMUtilities
{
    /// <summary>
    /// Check-box selection over a list: a click toggles its row; a shift-click gives every row
    /// from the previously clicked one to this one the clicked row's new state.
    /// </summary>
    public class SelectionHelper<T>
    {
        private T anchor;
        private bool hasAnchor;

        public void SelectAllOrNone(IList<T> items, bool state, Action<T, bool> setSelected)
        {
            foreach (var item in items)
                setSelected(item, state);
        }

        public void HandleClick(IList<T> items, T clicked, bool isShiftHeld, Func<T, bool> isSelected, Action<T, bool> setSelected)
        {
            bool state = !isSelected(clicked);
            int from = hasAnchor ? items.IndexOf(anchor) : -1;
            int to = items.IndexOf(clicked);
            if (isShiftHeld && from >= 0 && to >= 0)
            {
                for (int i = Math.Min(from, to); i <= Math.Max(from, to); i++)
                    setSelected(items[i], state);
            }
            else
            {
                setSelected(clicked, state);
            }
            anchor = clicked;
            hasAnchor = true;
        }
    }
}
