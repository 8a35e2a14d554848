/*
 * Builds the dictionary list and its view model, sets the view model as the window's data context,
 * and selects the first dictionary whose file exists. Typing in the search box filters the bound
 * entry list by case-insensitive substring, either at once or, when the fast option is checked,
 * after a 250 ms pause in typing. The filter is also reapplied when the list's binding target
 * updates.
 */
namespace SnappyFiltering
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Automation;

    public partial class Window1 : Window
    {
        #region Constructor

        public Window1()
        {
            InitializeComponent();

            var dictionaries = new List<Dictionary>()
            {
               new Dictionary("Japanese (Edict)", "edict.gz"),                             
               new Dictionary("Japanese (Edict subset)", "edict_sub.gz")
            };

            viewModel = new DictionariesViewModel(dictionaries);

            this.DataContext = viewModel;

            // Only the first existing file is selected. If no file exists, nothing is selected.
            foreach (var dictionary in dictionaries)
            {
                if (dictionary.Exists)
                {
                    dictionary.IsSelected = true;
                    break;
                }
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// The deferred action is created on first use and reused, so each keystroke restarts the
        /// same timer.
        /// </summary>
        private void searchBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (fastCheckBox.IsChecked == true)
            {
                if (deferredAction == null)
                {
                    deferredAction = DeferredAction.Create(() => ApplySearchCriteria());
                }

                deferredAction.Defer(searchDelay);
            }
            else
            {
                ApplySearchCriteria();
            }
        }

        /// <summary>
        /// Replaces the default view's filter with one that captures the text as it is now. An
        /// empty search matches every entry, because Contains("") is true.
        /// </summary>
        private void ApplySearchCriteria()
        {
            var dataView = CollectionViewSource.GetDefaultView(entriesListBox.ItemsSource);

            if (dataView != null)
            {
                string text = searchBox.Text.ToLowerInvariant();

                dataView.Filter = obj =>
                {
                    var entry = obj as DictionaryEntry;

                    return (entry != null &&
                        (entry.Entry.ToLowerInvariant().Contains(text) ||
                        entry.Definition.ToLowerInvariant().Contains(text)));
                };
            }
        }

        /// <summary>
        /// Reapplies the current search text when the list's bound target updates.
        /// </summary>
        private void ListBox_TargetUpdated(object sender, DataTransferEventArgs e)
        {
            ApplySearchCriteria();
        }

        #endregion

        #region Data

        private readonly TimeSpan searchDelay = TimeSpan.FromMilliseconds(250);
        private readonly DictionariesViewModel viewModel;

        private DeferredAction deferredAction;

        #endregion
    }
}
