/*
 * Represents one dictionary file and its selection state, and loads its entries from disk only
 * when they are first read. Setting IsSelected raises a property change followed by Selected or
 * Unselected, which a coordinating view model can use to enforce a single selection. Entries are
 * parsed once from a gzip-compressed, EUC-JP text file and then cached for the life of the object.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.IO.Compression;
using System.ComponentModel;

namespace SnappyFiltering
{
    public class Dictionary : INotifyPropertyChanged
    {
        public event EventHandler Selected;
        public event EventHandler Unselected;

        private readonly object syncObj = new object();

        private readonly string filename;
        private readonly string name;

        /// <summary>
        /// Volatile so the unlocked check in Entries sees a list that another thread has fully
        /// published.
        /// </summary>
        private volatile IEnumerable<DictionaryEntry> entries;

        public Dictionary(string name, string filename)
        {
            this.filename = filename;
            this.name = name;
        }

        public string Name
        {
            get { return name; }
        }

        public bool Exists
        {
            get { return File.Exists(filename); }
        }

        public bool IsSelected
        {
            get { return isSelected; }
            // Events fire only on an actual change, so setting the same value twice raises nothing
            // the second time.
            set
            {
                if (isSelected != value)
                {
                    isSelected = value;
                    OnPropertyChanged("IsSelected");

                    if (isSelected)
                    {
                        OnSelected();
                    }
                    else
                    {
                        OnUnselected();
                    }
                }
            }
        }

        private bool isSelected;

        /// <summary>
        /// Double-checked locking means that concurrent first reads parse the file once. A missing
        /// file produces an empty list, which is cached, so the file is not looked for again.
        /// </summary>
        public IEnumerable<DictionaryEntry> Entries
        {
            get
            {
                if (entries == null)
                {
                    lock (syncObj)
                    {
                        if (entries == null)
                        {
                            entries = LoadEntries(filename);
                        }
                    }
                }

                return entries;
            }
        }

        /// <summary>
        /// Decompresses the file, decodes it as EUC-JP and discards the first line. Every other
        /// line is split at its first '/' only. For example, "abc /def/ghi/" gives Entry "abc " and
        /// Definition "def/ghi/". Lines containing no '/' are dropped.
        /// </summary>
        private static IEnumerable<DictionaryEntry> LoadEntries(string filename)
        {
            var entries = new List<DictionaryEntry>();

            if (File.Exists(filename))
            {
                var encoding = Encoding.GetEncoding("euc-jp");

                char[] delimiter = new char[] { '/' };

                using (var fs = new FileStream(filename, FileMode.Open))
                using (var gs = new GZipStream(fs, CompressionMode.Decompress))
                using (var reader = new StreamReader(gs, encoding))
                {
                    reader.ReadLine();

                    for (string line = reader.ReadLine(); line != null; line = reader.ReadLine())
                    {
                        string[] splitLine = line.Split(delimiter, 2);

                        if (splitLine.Length == 2)
                        {
                            entries.Add(new DictionaryEntry { Entry = splitLine[0], Definition = splitLine[1] });
                        }
                    }
                }
            }

            return entries;
        }

        private void OnSelected()
        {
            if (Selected != null)
            {
                Selected(this, new EventArgs());
            }
        }

        private void OnUnselected()
        {
            if (Unselected != null)
            {
                Unselected(this, new EventArgs());
            }
        }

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

    /// <summary>
    /// One parsed line, with the text before the first '/' and everything after it.
    /// </summary>
    public class DictionaryEntry
    {
        public string Entry { get; set; }
        public string Definition { get; set; }
    }
}
