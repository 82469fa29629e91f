/*
 * Keeps a screen's UI controls in order and tracks which one is selected. Only controls whose
 * IsSelectable is true are candidates for selection. Select, SelectNext and SelectPrev each clear
 * every selectable control before marking one. GetSelected and IndexOfSelected report the first
 * selected control found in collection order. Next and previous moves wrap around the selectable
 * subset, not around the whole list.
 */
namespace ActionGame.UserInterface.Control
{
    using System.Collections.Generic;
    using System.Linq;
    
    /// <summary>
    /// Control collection.
    /// </summary>
    public class ControlCollection : List<IControl>
    {
        /// <summary>
        /// Gets the selectable.
        /// </summary>
        /// <returns>The selectable.</returns>
        private IList<IControl> GetSelectable()
        {
            // Builds a fresh list on each call, filtered from the collection in order. Its
            // positions differ from collection positions once a non-selectable control comes
            // before a selectable one.
            return this.Where(x => x.IsSelectable).ToList();
        }

        /// <summary>
        /// Unselects all.
        /// </summary>
        public void UnselectAll()
        {
            foreach (var control in this.GetSelectable())
            {
                control.IsSelected = false;
            }
        }

        /// <summary>
        /// Gets the selected.
        /// </summary>
        /// <returns>The selected.</returns>
        public IControl GetSelected()
        {   
            // Returns the first selected control in collection order, or null when none is
            // selected.
            foreach (var control in this.GetSelectable())
            {
                if (control.IsSelected)
                {
                    return control;
                }
            }

            return null;
        }

        /// <summary>
        /// Select the specified control.
        /// </summary>
        /// <param name="control">Control.</param>
        public void Select(IControl control)
        {
            // A control whose IsSelectable is false is ignored, and the current selection stays as
            // it was.
            if (control.IsSelectable)
            {
                this.UnselectAll();
                control.IsSelected = true;
            }
        }

        /// <summary>
        /// Selects the next.
        /// </summary>
        public void SelectNext()
        {
            if (this.Count == 0)
            {
                return;
            }

            var selectable = this.GetSelectable();
            var currentSelected = this.GetSelected();
            var indexOfSelected = 0;

            if (selectable.Count == 0)
            {
                return;
            }

            // With nothing selected, the first selectable control is chosen instead of stepping
            // forward.
            if (currentSelected == null)
            { 
                selectable[0].IsSelected = true;
                return;
            }

            indexOfSelected = selectable.IndexOf(currentSelected);
            indexOfSelected++;

            // Wraps past the end: with three selectable controls and the third selected, index 2
            // becomes 3 and then 0.
            if (indexOfSelected >= selectable.Count)
            {
                indexOfSelected = 0;
            }

            this.UnselectAll();
            selectable[indexOfSelected].IsSelected = true;
        }

        /// <summary>
        /// Selects the previous.
        /// </summary>
        public void SelectPrev()
        {
            if (this.Count == 0)
            {
                return;
            }

            var selectable = this.GetSelectable();
            var currentSelected = this.GetSelected();
            var indexOfSelected = 0;

            if (selectable.Count == 0)
            {
                return;
            }

            // As in SelectNext, with nothing selected this picks the first selectable control, not
            // the last.
            if (currentSelected == null)
            {
                selectable[0].IsSelected = true;
                return;
            }

            indexOfSelected = selectable.IndexOf(currentSelected);
            indexOfSelected--;

            // Wraps before the start: from index 0 with three selectable controls, -1 becomes 2.
            if (indexOfSelected < 0)
            {
                indexOfSelected = selectable.Count - 1;
            }

            this.UnselectAll();
            selectable[indexOfSelected].IsSelected = true;
        }

        /// <summary>
        /// Gets the index of the selected control.
        /// </summary>
        /// <returns>The index of the selected control, or -1.</returns>
        public int IndexOfSelected()
        {
            var selected = this.GetSelectable().Where(x => x.IsSelected).ToList();

            if (selected.Count == 0)
            {
                return -1;
            }

            // The index is taken in the whole collection, not in the selectable subset, so callers
            // can pass it straight to the collection indexer.
            var item = selected[0];
            return this.IndexOf(item);
        }
    }
}
