/*
 * Unit tests for the shared collection, model, messaging, file and lookup helpers. Each fact
 * builds its own objects, drives them through a short sequence of changes and compares the final
 * state, so each expected array encodes the traced effect of every step. A helper builds four
 * chapters with an empty second one to check section navigation across chapter boundaries.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using CalsaLix.Common;
using CalsaLix.Common.Model;
using CalsaLix.Common.Services;
using Xunit;

namespace SnipeReader.Tests
{
    public class CommonTests
    {
        [Fact]
        public void CompositeCollectionFollowsItsSourcesAtTheirOffsets()
        {
            var first = new ObservableCollection<string> { "a", "b", "c" };
            var second = new ObservableCollection<string> { "x", "y" };
            var composite = new CompositeObservableCollection<string>(first, second);

            // The second source's items sit after the three of the first. Inserting at 1 gives
            // a,b,c,x,new,y. Moving 0 to 2 makes the second source new,y,x. Removing a from the
            // first shifts everything to b,c,new,y,x.
            second.Insert(1, "new");
            second.Move(0, 2);
            first.RemoveAt(0);

            Assert.Equal(new[] { "b", "c", "new", "y", "x" }, composite);
            Assert.Throws<NotImplementedException>(() => second.Clear());
        }

        [Fact]
        public void FactoryCollectionMirrorsAddsMovesAndRemoves()
        {
            var source = new ObservableCollection<int> { 1, 2, 3 };
            var mirror = new FactoryObservableCollection<int, string>(source, i => "#" + i);

            // Traced: inserting 9 gives 1,9,2,3; moving index 0 to 3 gives 9,2,3,1; removing the
            // value 2 leaves 9,3,1, each mapped through the factory to a '#'-prefixed string.
            source.Insert(1, 9);
            source.Move(0, 3);
            source.Remove(2);

            Assert.Equal(new[] { "#9", "#3", "#1" }, mirror);
            Assert.Throws<NotImplementedException>(() => source[0] = 5);
        }

        [Fact]
        public void NullObjectCollectionKeepsTheNullObjectFirst()
        {
            var source = new ObservableCollection<string> { "a", "b" };
            var withNull = new ObservableCollectionForNullObjectPattern<string>(source, "(none)");

            // The null object holds index 0, so each source index maps one higher. Adding c gives
            // a,b,c, moving 2 to 0 gives c,a,b, and removing index 1 leaves c,b after (none).
            source.Add("c");
            source.Move(2, 0);
            source.RemoveAt(1);

            Assert.Equal(new[] { "(none)", "c", "b" }, withNull);
            Assert.Throws<NotImplementedException>(() => source.Clear());
        }

        [Fact]
        public void KeyedCollectionReportsAReplacedItem()
        {
            var keyed = new LambdaKeyedCollection<string, string>(s => s) { "a", "b" };
            NotifyCollectionChangedEventArgs raised = null;
            keyed.CollectionChanged += (s, e) => raised = e;

            // Assigning through the indexer must raise one Replace event carrying both the old and
            // the new item.
            keyed[1] = "c";

            Assert.Equal(NotifyCollectionChangedAction.Replace, raised.Action);
            Assert.Equal("b", raised.OldItems[0]);
            Assert.Equal("c", raised.NewItems[0]);
        }

        private static Package ChaptersWithAGap(out Section[] sections)
        {
            sections = new[] { new Section(1, "a1", "a1"), new Section(2, "a2", "a2"), new Section(3, "c1", "c1"), new Section(4, "d1", "d1") };
            // Chapter B has no sections, so stepping forward from a2 must reach c1 in chapter C,
            // and stepping back from c1 must reach a2; the ends return null.
            return new Package(
                new Chapter(1, "A", sections[0], sections[1]),
                new Chapter(2, "B"),
                new Chapter(3, "C", sections[2]),
                new Chapter(4, "D", sections[3]));
        }

        [Fact]
        public void NextAndPreviousSectionCrossChaptersAndSkipEmptyOnes()
        {
            Section[] s;
            var package = ChaptersWithAGap(out s);

            Assert.Same(s[1], package.GetNextSection(s[0]));
            Assert.Same(s[2], package.GetNextSection(s[1]));
            Assert.Null(package.GetNextSection(s[3]));
            Assert.Same(s[2], package.GetPrevSection(s[3]));
            Assert.Same(s[1], package.GetPrevSection(s[2]));
            Assert.Null(package.GetPrevSection(s[0]));
        }

        [Fact]
        public void PackageChangesNotifyAndMarkItDirty()
        {
            var package = new Package();
            var changed = new List<string>();
            package.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            package.Name = "Book";
            package.IsDirty = false;
            package.Name = "Book";

            // The first Name set raises Name and then IsDirty, and clearing IsDirty raises it
            // again. Repeating the same Name raises nothing, which IsDirty staying false confirms.
            Assert.Equal(new[] { "Name", "IsDirty", "IsDirty" }, changed);
            Assert.False(package.IsDirty);

            int oldCount;
            var counter = new Counter();
            // An unset key reports the default 0 as the old value, and the call returns true
            // because the value changed.
            Assert.True(counter.Set(3, out oldCount));
            Assert.Equal(0, oldCount);
            Assert.True(counter.Set(4, out oldCount));
            Assert.Equal(3, oldCount);
        }

        private class Counter : PropertyStore
        {
            public bool Set(int value, out int oldValue)
            {
                return SetValue("Count", value, out oldValue);
            }
        }

        [Fact]
        public void MessengerReachesLaterHandlersWhenOneThrows()
        {
            var messenger = new Messenger();
            var received = new List<string>();
            // The throwing handler is registered first. The test passes only if Send neither stops
            // at it nor rethrows, and if the int handler is skipped for a string message.
            messenger.Register<string>(m => { throw new InvalidOperationException(m); });
            messenger.Register<string>(m => received.Add(m));
            messenger.Register<int>(m => received.Add("int"));

            messenger.Send("hello");

            Assert.Equal(new[] { "hello" }, received);
        }

        [Fact]
        public void FileSystemClearsNestedFoldersAndSafeWriteStreamLeavesTheTargetUntouchedUntilDone()
        {
            var folder = TestFiles.NewFolder();
            Directory.CreateDirectory(Path.Combine(folder, "sub", "deeper"));
            File.WriteAllText(Path.Combine(folder, "sub", "file.txt"), "x");
            File.WriteAllText(Path.Combine(folder, "top.txt"), "x");
            // The folder itself must survive, since GetFileSystemEntries needs it to exist; only
            // its files and nested folders go.
            new FileSystem().ClearDirectory(folder);
            Assert.Empty(Directory.GetFileSystemEntries(folder));

            var target = Path.Combine(TestFiles.NewFolder(), "target.txt");
            File.WriteAllText(target, "old");

            using (var stream = new SafeWriteStream(target))
            {
                stream.Write(new byte[] { 65, 66 }, 0, 2);
            }
            Assert.Equal("old", File.ReadAllText(target));

            using (var stream = new SafeWriteStream(target))
            {
                stream.Write(new byte[] { 65, 66 }, 0, 2);
                // Written bytes are not visible in the target while the stream is open; only Done
                // followed by disposal replaces the old content.
                Assert.Equal("old", File.ReadAllText(target));
                stream.Done();
            }
            Assert.Equal("AB", File.ReadAllText(target));
        }

        [Fact]
        public void InternalUriBuildsAndParsesSectionAndFileLinks()
        {
            var package = TestFiles.SamplePackage();
            var section = package.GetSectionById(3);
            Section parsed;
            EmbeddedFile file;

            var uri = InternalUri.Build(section, "para2");
            Assert.Equal("internal://section/3#para2", uri.ToString());
            Assert.True(InternalUri.TryParseSection(uri, package, out parsed));
            Assert.Same(section, parsed);
            // A link built from a null section still parses as a section link and yields null.
            Assert.True(InternalUri.TryParseSection(InternalUri.Build((Section)null), package, out parsed));
            Assert.Null(parsed);
            Assert.False(InternalUri.TryParseSection(new Uri("http://example.com/"), package, out parsed));

            Assert.True(InternalUri.TryParseFile(InternalUri.Build(package.Files[0]), package, out file));
            Assert.Same(package.Files[0], file);
            // A well-formed file link whose id matches no file in the package fails to parse.
            Assert.False(InternalUri.TryParseFile(new Uri("embed://file/7"), package, out file));
        }

        private class Node
        {
            public int Value;
            public Node[] Children = new Node[0];
        }

        [Fact]
        public void FindInTreeNextIdAndMutableLookup()
        {
            var deep = new Node { Value = 7 };
            var tree = new[] { new Node { Value = 1, Children = new[] { new Node { Value = 2, Children = new[] { deep } } } }, new Node { Value = 7 } };
            // Both the nested node and the second root match. Getting the nested one shows the
            // search descends into the first root before moving on to its sibling.
            Assert.Same(deep, tree.FindInTree(n => n.Children, n => n.Value == 7));
            Assert.Null(tree.FindInTree(n => n.Children, n => n.Value == 9));

            Assert.Equal(1, new Section[0].NextId());
            // The next id is one above the highest existing id (8 gives 9), not the count plus
            // one; an empty sequence starts at 1.
            Assert.Equal(9, new[] { new Section(3, "", ""), new Section(8, "", ""), new Section(5, "", "") }.NextId());

            var lookup = new MutableLookup<string, int>();
            lookup.Add("a", 1);
            lookup.Add("b", 2);
            // Adding the same key and value twice keeps both entries. Count counts keys, so it is
            // 2, and an absent key throws from the indexer but not from Contains.
            lookup.Add("a", 1);
            Assert.Equal(new[] { 1, 1 }, lookup["a"]);
            Assert.Equal(2, lookup.Count);
            Assert.False(lookup.Contains("c"));
            Assert.Throws<KeyNotFoundException>(() => lookup["c"]);
        }
    }
}
