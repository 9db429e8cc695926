/*
 * Keeps a browser-style back and forward history of visited sections and search results in a
 * linked list with a cursor node. Adding an entry while the cursor is not at the end first
 * discards every entry after the cursor. Moving back or forward only shifts the cursor. The Move
 * methods throw when no move is possible, so callers check CanMoveForward or CanMoveBackward
 * first.
 */
using System;
using System.Collections.Generic;
using SnipeReader.Model;


namespace SnipeReader.ViewModel
{
	using BrowseHistoryList = LinkedList<BrowseHistoryEntry>;
	using BrowseHistoryNode = LinkedListNode<BrowseHistoryEntry>;
	public class BrowseHistory
	{
		protected BrowseHistoryList _history;

		protected BrowseHistoryNode _current;

		public BrowseHistory()
		{
			_history = new BrowseHistoryList();
		}

		public BrowseHistoryEntry Current
		{
			// Current is valid only after the first SetCurrent, because _current starts as null.
			get { return _current.Value; }
		}

		public BrowseHistoryEntry SetCurrent(ReaderSection section)
		{
			BrowseHistoryEntry newEntry = new BrowseHistoryEntry(section);
			SetCurrent(newEntry);
			return newEntry;
		}
		public BrowseHistoryEntry SetCurrent(SearchResults results)
		{
			BrowseHistoryEntry newEntry = new BrowseHistorySearchEntry(results);
			SetCurrent(newEntry);
			return newEntry;
		}
		private void SetCurrent(BrowseHistoryEntry newEntry)
		{
			// For example, with history A,B,C and the cursor moved back to A, setting D removes C
			// and then B, which leaves A,D with the cursor on D.
			if (_current != null)
			{
				while (_current.Next != null)
				{
					_history.RemoveLast();
				}
			}
			_history.AddLast(newEntry);
			_current = _history.Last;
		}
		public BrowseHistoryEntry MoveForward()
		{
			if (_current == null || _current.Next == null)
			{
				throw new InvalidOperationException("Could not browse forward");
			}
			_current = _current.Next;
			return _current.Value;
		}
		public bool CanMoveForward
		{
			get { return _current != null && _current.Next != null; }
		}
		public BrowseHistoryEntry MoveBackward()
		{
			if (_current == null || _current.Previous == null)
			{
				throw new InvalidOperationException("Could not browse backward");
			}
			_current = _current.Previous;
			return _current.Value;
		}
		public bool CanMoveBackward
		{
			get { return _current != null && _current.Previous != null; }
		}

	}
}
