/*
 * Tests that DictionariesViewModel keeps at most one of its dictionaries selected, reacting to
 * changes of each dictionary's IsSelected and raising PropertyChanged as the selection changes.
 * xUnit builds a fresh instance per test, so both dictionaries start unselected and the changed
 * list starts empty.
 */
using System.Collections.Generic;
using Xunit;

namespace SnappyFiltering.Tests
{
    public class DictionariesViewModelTests
    {
        private readonly Dictionary first = new Dictionary("Japanese (Edict)", "edict.gz");
        private readonly Dictionary second = new Dictionary("Japanese (Edict subset)", "edict_sub.gz");
        private readonly DictionariesViewModel viewModel;
        private readonly List<string> changed = new List<string>();

        public DictionariesViewModelTests()
        {
            viewModel = new DictionariesViewModel(new List<Dictionary>() { first, second });
            viewModel.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);
        }

        [Fact]
        public void SelectingOneUnselectsTheOther()
        {
            first.IsSelected = true;
            second.IsSelected = true;

            Assert.Same(second, viewModel.SelectedDictionary);
            Assert.True(viewModel.IsDictionarySelected);
            Assert.False(first.IsSelected);
            // Selecting first raises SelectedDictionary and IsDictionarySelected; selecting second
            // raises only SelectedDictionary, because IsDictionarySelected is already true.
            Assert.Equal(new[] { "SelectedDictionary", "IsDictionarySelected", "SelectedDictionary" }, changed);
        }

        [Fact]
        public void UnselectingTheSelectedOneClearsTheSelection()
        {
            first.IsSelected = true;
            // Drops the notifications from selecting, so only those caused by unselecting are
            // checked.
            changed.Clear();

            first.IsSelected = false;

            Assert.Null(viewModel.SelectedDictionary);
            Assert.False(viewModel.IsDictionarySelected);
            Assert.Equal(new[] { "SelectedDictionary", "IsDictionarySelected" }, changed);
        }
    }
}
