/*
 * Exercises BaseFramework.Modeling: an UndoRedoHistory driving property and list change elements,
 * the change events of NotifyingList and NotifyingDictionary with their indices and elements, and
 * a frozen FreezableDictionary. The history test shows Backward and Forward stepping through every
 * recorded element while Undo steps back one, and that a new Do after an undo drops the redo step.
 */
using System.Collections.Generic;
using System.Linq;
using BaseFramework.Formats.Csv;
using BaseFramework.Modeling;
using BaseFramework.Modeling.Restoration;
using BaseFramework.Modeling.Restoration.Specials;
using Xunit;

namespace LorlaTo.Tests.BaseFramework
{
    public class ModelingTests
    {
        [Fact]
        public void HistoryUndoesAndRedoesPropertyAndListChanges()
        {
            var options = new CsvFormatOptions();
            var list = new List<string> { "a", "b" };
            var history = new UndoRedoHistory(100);

            // The property is named by string; undoing brings back the Auto it held before.
            history.Do(new PropertyUndoRedoElement(options, nameof(options.ValueDelimiterType), CsvFormatValueDelimiterType.SemiColon));
            // Traced through the results below, the first flag removes the element at the index
            // and the second inserts the given one there: {a, b} becomes {b}, then {b, c}, then
            // {d, c}.
            history.Do(new ListUndoRedoElement<string>(list, true, false, 0));
            history.Do(new ListUndoRedoElement<string>(list, false, true, list.Count, "c"));
            history.Do(new ListUndoRedoElement<string>(list, true, true, 0, "d"));
            Assert.Equal(CsvFormatValueDelimiterType.SemiColon, options.ValueDelimiterType);
            Assert.Equal(new[] { "d", "c" }, list);

            // Backward undoes all four elements, so the option and the list return to their
            // starting values and nothing is left to undo.
            history.Backward();
            Assert.Equal(CsvFormatValueDelimiterType.Auto, options.ValueDelimiterType);
            Assert.Equal(new[] { "a", "b" }, list);
            Assert.False(history.CanUndo);

            // Forward redoes all four.
            history.Forward();
            Assert.Equal(CsvFormatValueDelimiterType.SemiColon, options.ValueDelimiterType);
            Assert.Equal(new[] { "d", "c" }, list);

            // Undo reverts only the last element, the swap of b for d at index 0.
            history.Undo();
            Assert.Equal(new[] { "b", "c" }, list);
            // Doing a new element after an undo discards the redo step.
            history.Do(new ListUndoRedoElement<string>(list, false, true, 0, "e"));
            Assert.False(history.CanRedo);
        }

        [Fact]
        public void NotifyingListReportsEachChange()
        {
            var list = new NotifyingList<string>();
            var events = new List<NotifyingCollectionChangedEventArgs<int, string>>();
            list.Changed += (s, a) => events.Add(a);

            // AddRange gives one Add event listing indices 0, 1 and 2.
            list.AddRange(new[] { "a", "b", "c" });
            // "a" moves from index 0 to 2, leaving {b, c, a}; the Move event carries old index 0
            // and new index 2.
            list.Move(0, 2);
            // The Replace event carries old "b" and new "x".
            list[0] = "x";
            // In {x, c, a}, "c" is removed from index 1.
            list.Remove("c");
            // Clear gives one Reset event listing the remaining {x, a} as old elements.
            list.Clear();

            Assert.Equal("Add Move Replace Remove Reset", string.Join(" ", events.Select(e => e.Type)));
            Assert.Equal(new[] { 0, 1, 2 }, events[0].NewElements.Select(e => e.Index));
            Assert.Equal((0, "a", 2), (events[1].OldElements[0].Index, events[1].NewElements[0].Element, events[1].NewElements[0].Index));
            Assert.Equal(("b", "x"), (events[2].OldElements[0].Element, events[2].NewElements[0].Element));
            Assert.Equal(1, events[3].OldElements[0].Index);
            Assert.Equal(new[] { "x", "a" }, events[4].OldElements.Select(e => e.Element));
            Assert.Equal(0, list.Count);
        }

        [Fact]
        public void NotifyingListTakesRangesReadFromItself()
        {
            var list = new NotifyingList<string>();
            list.AddRange(new[] { "a", "b", "a2", "b2" });
            var events = new List<NotifyingCollectionChangedEventArgs<int, string>>();
            list.Changed += (s, a) => events.Add(a);

            // The range is a lazy query over this same list, yet the single event lists 0, 2 and
            // 3, the indices before any element left.
            list.RemoveRange(list.Where(e => e != "b"));
            // The duplicate removes the one remaining "b" once, at index 0, without an error for
            // the second.
            list.RemoveRange(new[] { "b", "b" });

            Assert.Equal(0, list.Count);
            Assert.Equal(new[] { 0, 2, 3 }, events[0].OldElements.Select(e => e.Index));
            Assert.Equal(new[] { 0 }, events[1].OldElements.Select(e => e.Index));
        }

        [Fact]
        public void NotifyingDictionaryReportsEachChange()
        {
            var dictionary = new NotifyingDictionary<string, string>();
            var events = new List<NotifyingCollectionChangedEventArgs<string, string>>();
            dictionary.Changed += (s, a) => events.Add(a);

            // Setting a new key reports Add; setting it again reports Replace with old "1" and new
            // "2".
            dictionary["k"] = "1";
            dictionary["k"] = "2";
            dictionary.Add("m", "3");
            // Removing a missing key returns false and raises no event, as the five-event sequence
            // shows.
            Assert.False(dictionary.Remove("none"));
            Assert.True(dictionary.Remove("k"));
            dictionary.Clear();

            Assert.Equal("Add Replace Add Remove Reset", string.Join(" ", events.Select(e => e.Type)));
            Assert.Equal(("1", "2"), (events[1].OldElements[0].Element, events[1].NewElements[0].Element));
            // For the dictionary, an element's Index is its key.
            Assert.Equal(("k", "2"), (events[3].OldElements[0].Index, events[3].OldElements[0].Element));
            Assert.Equal("m", events[4].OldElements.Single().Index);
        }

        [Fact]
        public void FrozenDictionaryRefusesChanges()
        {
            var dictionary = new FreezableDictionary<string, string>();
            dictionary.Set("k", "1");
            // After Freeze, Set, the indexer and Remove all throw ObjectFrozenException and the
            // stored value is kept.
            dictionary.Freeze();

            Assert.True(dictionary.IsFrozen);
            Assert.Throws<ObjectFrozenException>(() => dictionary.Set("m", "2"));
            Assert.Throws<ObjectFrozenException>(() => dictionary["k"] = "2");
            Assert.Throws<ObjectFrozenException>(() => dictionary.Remove("k"));
            Assert.Equal("1", dictionary["k"]);
        }
    }
}
