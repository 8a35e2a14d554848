/*
 * Keeps at most one of a set of dictionaries selected and exposes the current one for binding. The
 * view model subscribes to each dictionary's selection events. When one reports selection it
 * becomes SelectedDictionary and every other dictionary is turned off. When the current one
 * reports deselection the selection is cleared. IsDictionarySelected follows SelectedDictionary
 * and raises its own change notification.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace SnappyFiltering
{
    public class DictionariesViewModel : INotifyPropertyChanged
    {
        #region Data

        private Dictionary selectedDictionary;
        private IEnumerable<Dictionary> dictionaries;

        #endregion

        #region Constructor

        /// <summary>
        /// The sequence is enumerated here to attach handlers and again whenever a selection
        /// occurs, so it should yield the same instances each time.
        /// </summary>
        public DictionariesViewModel(IEnumerable<Dictionary> dictionaries)
        {
            foreach (var dictionary in dictionaries)
            {
                dictionary.Selected += new EventHandler(dictionary_Selected);
                dictionary.Unselected += new EventHandler(dictionary_Unselected);
            }

            this.dictionaries = dictionaries;
        }

        /// <summary>
        /// SelectedDictionary is updated before the others are cleared. Clearing them raises their
        /// Unselected events, and because none of them is current any more, dictionary_Unselected
        /// leaves the new selection in place.
        /// </summary>
        private void dictionary_Selected(object sender, EventArgs e)
        {
            var newDictionary = sender as Dictionary;

            if (newDictionary != null)
            {
                SelectedDictionary = newDictionary;

                foreach (var dictionary in dictionaries)
                {
                    if (dictionary != newDictionary)
                    {
                        dictionary.IsSelected = false;
                    }
                }
            }
        }

        /// <summary>
        /// A deselection only clears the current selection if it comes from that dictionary. Events
        /// from other dictionaries are ignored.
        /// </summary>
        private void dictionary_Unselected(object sender, EventArgs e)
        {
            var dictionary = sender as Dictionary;

            if (dictionary != null && dictionary == SelectedDictionary)
            {
                SelectedDictionary = null;
            }
        }

        #endregion

        #region Presentation Members

        public bool IsDictionarySelected
        {
            get { return isDictionarySelected; }
            private set
            {
                if (isDictionarySelected != value)
                {
                    isDictionarySelected = value;
                    OnPropertyChanged("IsDictionarySelected");
                }
            }
        }

        private bool isDictionarySelected;

        public Dictionary SelectedDictionary
        {
            get { return selectedDictionary; }
            private set
            {
                if (selectedDictionary != value)
                {
                    selectedDictionary = value;
                    OnPropertyChanged("SelectedDictionary");
                    // Kept in step with SelectedDictionary so bindings can test for a selection
                    // without a null converter.
                    IsDictionarySelected = (selectedDictionary != null);
                }
            }
        }

        public IEnumerable<Dictionary> Dictionaries
        {
            get { return dictionaries; }
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
