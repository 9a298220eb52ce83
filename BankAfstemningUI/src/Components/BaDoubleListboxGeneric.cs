/*
 * A two-list picker control for items of type T. ItemsList fills the left "available" list, and
 * the add and remove buttons or a double-click move the selected items, or all of them, between
 * the two lists. SelectedList reads the right "added" list back, or splits the original items
 * between the lists again. Both lists sort ascending and allow extended multi-selection, so a
 * moved item takes its sorted place rather than keeping its position. The SelectedList setter
 * rebuilds from _inputitems, which only the ItemsList setter stores, so ItemsList must be assigned
 * first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BankAfstemningUI.Components;
using BankAfstemningUI.Interface;
using BankAfstemningUI.Database;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace BankAfstemningUI.Components
{
    public partial class BaDoubleListboxGeneric<T> : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Master list from the last ItemsList assignment; it is null until then, and the
        /// SelectedList setter iterates it.
        /// </summary>
        private List<T> _inputitems;
        /// <summary>
        /// Only the number of entries is read here, by InitColumns.
        /// </summary>
        public List<UiHelper.BaColumn> Columns { get; set; } = new List<UiHelper.BaColumn>();

        public BaDoubleListboxGeneric()
        {
            InitializeComponent();
        }

        public BaDoubleListboxGeneric(List<T> items)
        {
            InitializeComponent();
            ItemsList = items;
        }

        public void InitColumns()
        {
            // Multi-column layout is turned on for the available list when more than one column is
            // configured; the added list is left unchanged.
            availableItemsListBox.MultiColumn = Columns.Count > 1;
        }
        public void Set5050()
        {
            // Example: Width 600, panel 60 and splitter 4 give a rest of 536, so the left group
            // gets 268 pixels.
            var restWidth = Width-panelControl1.Width-splitter1.Width;
            groupControl1.Width = restWidth/2;
        }

        public void Empty()
        {
            // Only the displayed lists are cleared; _inputitems is kept, so the SelectedList
            // setter can still rebuild them afterwards.
            availableItemsListBox.Items.Clear();
            addedItemsListBox.Items.Clear();
        }
        
        public List<T> ItemsList 
        {
            set
            {
                _inputitems = value;

                // Items are appended to whatever the available list already holds, without
                // clearing it, so assigning twice lists each item twice.
                foreach (T item in _inputitems)
                {
                    this.availableItemsListBox.Items.Add(item);
                }
            }
        }

        public List<T> SelectedList
        {
            get
            {
                List<T> selectedItems = new List<T>();
                foreach (var item in addedItemsListBox.Items)
                {
                    // Each entry is passed through Convert.ChangeType to get a T, and the result
                    // follows the added list's sorted order.
                    selectedItems.Add((T)Convert.ChangeType(item, typeof(T)));
                }

                return selectedItems;
            }
            set
            {
                availableItemsListBox.Items.Clear();
                addedItemsListBox.Items.Clear();

                // Membership is tested with List.Contains, that is by Equals. Entries of value
                // that are not in _inputitems are ignored, and any earlier manual moves are
                // discarded.
                foreach (T item in _inputitems)
                {
                    if (value.Contains(item))
                    {
                        addedItemsListBox.Items.Add(item);
                    }
                    else
                    {
                        availableItemsListBox.Items.Add(item);
                    }
                }
            }
        }

        private void AddOne()
        {
            // The selection is copied first because removing items from the list changes
            // SelectedItems while it would still be enumerated.
            List<T> selectedItems = new List<T> ();
            foreach (var item in availableItemsListBox.SelectedItems)
            {
                selectedItems.Add((T)Convert.ChangeType(item, typeof(T)));
            }

            // Nothing happens when no item is selected.
            if (selectedItems.Count > 0)
            {
                // Each BeginUpdate and EndUpdate pair batches the removals or additions, so each
                // list repaints once rather than once per item.
                availableItemsListBox.BeginUpdate();
                foreach (var item in selectedItems)
                {
                    availableItemsListBox.Items.Remove(item);
                }

                availableItemsListBox.EndUpdate();
                addedItemsListBox.BeginUpdate();
                foreach (var item in selectedItems)
                {
                    addedItemsListBox.Items.Add(item);
                }

                addedItemsListBox.EndUpdate();
            }
        }
        public void AddButton_Click(object sender, EventArgs e)
        {
            AddOne();
        }

        public void AddAllButton_Click(object sender, EventArgs e)
        {
            // All available items are snapshotted before any are moved, so removing them later
            // does not disturb the iteration.
            ListBoxItemCollection allAvailable = new ListBoxItemCollection();
            int itemCount = this.availableItemsListBox.Items.Count;
            for (int i = 0; i < itemCount; i++)
            {
                allAvailable.Add(this.availableItemsListBox.Items[i]);
            }
            addedItemsListBox.BeginUpdate();
            foreach (var item in allAvailable)
            {
                addedItemsListBox.Items.Add(item);
            }

            addedItemsListBox.EndUpdate();

            availableItemsListBox.BeginUpdate();
            foreach (var item in allAvailable)
            {
                availableItemsListBox.Items.Remove(item);
            }

            availableItemsListBox.EndUpdate();
        }

        public void RemoveButton_Click(object sender, EventArgs e)
        {
            RemoveOne();
        }

        private void RemoveOne()
        {
            // Mirror of AddOne: the added list's selection is snapshotted and moved back to the
            // available list.
            List<T> selectedItems = new List<T>();
            foreach (var item in addedItemsListBox.SelectedItems)
            {
                selectedItems.Add((T)Convert.ChangeType(item, typeof(T)));
            }

            if (selectedItems.Count > 0)
            {

                addedItemsListBox.BeginUpdate();
                foreach (var item in selectedItems)
                {
                    addedItemsListBox.Items.Remove(item);
                }

                addedItemsListBox.EndUpdate();
                availableItemsListBox.BeginUpdate();
                foreach (var item in selectedItems)
                {
                    availableItemsListBox.Items.Add(item);
                }

                availableItemsListBox.EndUpdate();

            }
        }

        public void RemoveAllButton_Click(object sender, EventArgs e)
        {
            // Mirror of AddAllButton_Click: every added item is snapshotted and moved back to the
            // available list.
            ListBoxItemCollection allAvailable = new ListBoxItemCollection();
            int itemCount = this.addedItemsListBox.Items.Count;
            for (int i = 0; i < itemCount; i++)
            {
                allAvailable.Add(this.addedItemsListBox.Items[i]);
            }

            availableItemsListBox.BeginUpdate();
            foreach (var item in allAvailable)
            {
                availableItemsListBox.Items.Add(item);
            }

            availableItemsListBox.EndUpdate();

            addedItemsListBox.BeginUpdate();
            foreach (var item in allAvailable)
            {
                addedItemsListBox.Items.Remove(item);
            }

            addedItemsListBox.EndUpdate();
        }

        /// <summary>
        /// Double-clicking either list moves its current selection across, the same as the matching
        /// single add or remove button.
        /// </summary>
        private void availableItemsListBox_DoubleClick(object sender, EventArgs e)
        {
            AddOne();
        }

        private void addedItemsListBox_DoubleClick(object sender, EventArgs e)
        {
            RemoveOne();
        }
    }

    /// <summary>
    /// The designer builds its ComponentResourceManager from typeof this non-generic class, so the
    /// generic control's layout resources are looked up under this name.
    /// </summary>
    public class BaDoubleListboxGeneric
    {
        public BaDoubleListboxGeneric()
        {
        }
    }
}
