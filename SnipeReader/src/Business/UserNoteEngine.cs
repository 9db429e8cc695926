/*
 * Manages user notes for the open package: it creates them, places each as a figure in its
 * section's flow document, and saves the list to a per-project file. PostStyles for a new package
 * records the package, clears the notes and calls LoadNotes, which reads the file, resolves each
 * note's anchor paragraph and rebuilds its figure. Save and Delete change the list and the
 * document and then rewrite the whole file. Edit and delete requests also arrive as messenger
 * messages, registered once imports are set. Note ids come from a counter that LoadNotes resets to
 * one past the highest loaded id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using CalsaLix.Common;
using CalsaLix.Common.MVVM.Services;
using CalsaLix.Common.Model;
using SnipeReader.Messages;
using SnipeReader.Model;
using SnipeReader.View;
using SnipeReader.ViewModel.Dialogs;

namespace SnipeReader.Business
{
		[Export(typeof(IUserNoteEngine))]
		[Export(typeof(INewPackageNotify))]
		public class UserNoteEngine: IUserNoteEngine, IPartImportsSatisfiedNotification, INewPackageNotify
		{
				public const string NotesFileName = "usernotes.dat";

				public ObservableCollection<UserNote> Notes { get; private set; }

				public UserNoteEngine()
				{
						Notes = new ObservableCollection<UserNote>();
						_mutex = new Object();
				}

				#region Imports
				[Import]
				public CalsaLix.Common.Services.IMessenger BroadcastMessenger { private get; set; }

				[Import]
				public IPackageManager PackageManager { private get; set; }

				[Import]
				public ISectionFileReader SectionFileReader { private get; set; }

				[Import]
				public IFileManager FileManager { private get; set; }

				[Import]
				public IDialogService DialogService { private get; set; }
				#endregion

				/// <summary>
				/// The note is not yet in Notes or in the document; Save adds it there. Each call
				/// takes a fresh id from the counter.
				/// </summary>
				public UserNote CreateSidebarNote(ReaderSection section, Block anchor)
				{
						Guard.ArgumentNull(section, "section");
						Guard.ArgumentNull(anchor, "anchor");
						return new UserNote(GetNextID(), anchor, NoteAnchorType.InAnchor)
						{
								Section = section,
								SectionId = section.Id,
								Anchor = anchor
						};
				}

				/// <summary>
				/// The anchor type is stored as given. Save later uses it to choose between a
				/// floater inside the anchor and a paragraph before or after it.
				/// </summary>
				public UserNote CreateFullWidthNote(ReaderSection section, Block anchor, NoteAnchorType anchorType)
				{
						Guard.ArgumentNull(section, "section");
						Guard.ArgumentNull(anchor, "anchor");
						return new UserNote(GetNextID(), anchor, anchorType)
						{
								Section = section,
								SectionId = section.Id
						};
				}

				public void LoadNotes()
				{
						// Reads from _currentPackage, so OnNewPackage_PostStyles must have set it
						// before LoadNotes runs.
						if (FileManager.FileExists(_currentPackage.ProjectGuid, NotesFileName))
						{
								Notes.Clear();
								using (Stream stream = FileManager.ReadFile(_currentPackage.ProjectGuid, NotesFileName))
								{
										IEnumerable<UserNote> notes = ReadNotes(stream, _currentPackage);
										foreach (UserNote note in notes)
										{
												Notes.Add(note);

												// hydrate the main document references
												note.Saved = true;
												// A note whose section did not resolve stays in the
												// list with no anchor and no figure.
												if (note.Section != null)
												{
														note.Anchor = FindAnchor(note.Section, note.AnchorName);
														// A note whose paragraph is no longer in the section
														// (a newer package) stays in the list with no figure too.
														if (note.Anchor == null)
																continue;
														if (note.AnchorType == NoteAnchorType.InAnchor)
														{
																CreateNoteFloater(note);
														}
														else
														{
																CreateNoteParagraph(note);
														}

												}

										}

										if (notes.Count() > 0)
										{
												// The next id is one past the highest loaded id. For
												// example, loaded ids 3 and 7 give 8, and the gap
												// between them is not reused.
												_nextId = Notes.Select(n => n.Id).Max() + 1;
										}
										else
										{
												_nextId = 1;
										}

								}
						}
						else
						{
								_nextId = 1;
						}

				}

				public void Save(UserNote note)
				{
						lock (_mutex)
						{
								// Saved keeps a note from being added twice; re-saving an edited
								// note only rewrites the file.
								if (!note.Saved)
								{
										Notes.Add(note);
										note.Saved = true;
								}

								// The figure is built only once, so an edited note that already
								// has one keeps it.
								if (note.NoteDocumentElement == null)
								{
										if (note.AnchorType == NoteAnchorType.InAnchor)
										{
												CreateNoteFloater(note);
										}
										else
										{
												CreateNoteParagraph(note);
										}
								}

								// SaveNotes takes the same lock again. C# locks are reentrant for
								// the thread that holds them, so this call does not block.
								SaveNotes();
						}

				}

				public void Delete(UserNote note)
				{
						// The element is removed from the container it was inserted into: the
						// anchor paragraph's inlines for a sidebar note, the document's blocks
						// otherwise. A loaded note whose section did not resolve is in no document.
						switch (note.AnchorType)
						{
								case NoteAnchorType.InAnchor:
										(note.Anchor as Paragraph)?.Inlines.Remove(note.NoteDocumentElement as Inline);
										break;
								case NoteAnchorType.AfterAnchor:
								case NoteAnchorType.BeforeAnchor:
										note.Section?.Document.Blocks.Remove(note.NoteDocumentElement as Block);
										break;
						}

						// The note is unlinked from its section and from the list before the file
						// is rewritten, so the saved file no longer holds it.
						note.Section?.RemoveNote(note);
						Notes.Remove(note);

						SaveNotes();
				}

				#region virtual for test
				public virtual int GetNextID()
				{
						// Returns the current value and then advances the counter: with the
						// counter at 8, the call gives 8 and leaves 9.
						return _nextId++;

				}

				public virtual Paragraph FindAnchor(ReaderSection section, string anchorName)
				{
						// A section loads its document lazily, so the document is read here on
						// first use to allow the name search.
						if (section.Document == null)
						{
								SectionFileReader.ReadSection(section);
						}

						// Yields null when no element has that name or when the element found is
						// not a Paragraph.
						return section.Document.FindName(anchorName) as Paragraph;
				}

				private void CreateNoteParagraph(UserNote note)
				{
						UserNoteFigure figure = new UserNoteFigure(note);
						figure.Style = Application.Current.MainWindow.FindResource("UserNoteStyle") as Style;

						note.NoteDocumentElement = figure;
						// Spans the full page width, against 0.3 of a page for a sidebar floater.
						figure.Width = new FigureLength(1.0, FigureUnitType.Page);

						Paragraph paragraph = new Paragraph();
						paragraph.Inlines.Add(figure);
						// NoteDocumentElement ends as the wrapping paragraph, which Delete removes
						// from the document's blocks for before and after notes.
						note.NoteDocumentElement = paragraph;

						if (note.AnchorType == NoteAnchorType.AfterAnchor)
						{
								note.Section.Document.Blocks.InsertAfter(note.Anchor, paragraph);
						}
						else
						{
								note.Section.Document.Blocks.InsertBefore(note.Anchor, paragraph);
						}
				}

				public virtual void CreateNoteFloater(UserNote note)
				{
						// Only a paragraph has an inline collection that can hold the figure.
						if (!(note.Anchor is Paragraph))
						{
								throw new InvalidOperationException("Cannot add a floating note to a block that is not a paragraph");
						}
						UserNoteFigure figure = new UserNoteFigure(note);
						figure.Style = Application.Current.MainWindow.FindResource("UserNoteStyle") as Style;

						note.NoteDocumentElement = figure;
						figure.Width = new FigureLength(0.3, FigureUnitType.Page);

						InlineCollection inlines = (note.Anchor as Paragraph).Inlines;
						// Inserted as the paragraph's first inline, so the figure sits at the
						// start of the anchor paragraph.
						inlines.InsertBefore(inlines.FirstInline, figure);
				}

				public virtual IEnumerable<UserNote> ReadNotes(Stream stream, Package package)
				{
						return UserNoteFileIO.Read(stream, package);
				}

				public virtual void SaveNotes()
				{

						lock (_mutex)
						{
								// The file goes under PackageManager.CurrentPackage's project, not
								// under the package recorded in _currentPackage.
								using (SafeWriteStream outputStream = FileManager.WriteFile(PackageManager.CurrentPackage.ProjectGuid, NotesFileName))
								{
										UserNoteFileIO.Write(Notes.ToList(), outputStream);
										outputStream.Done();
								}
						}
				}
				#endregion

				#region IPartImportsSatisfiedNotification Members

				/// <summary>
				/// Registration waits until MEF has set the imports, because BroadcastMessenger is
				/// not yet set in the constructor.
				/// </summary>
				public void OnImportsSatisfied()
				{
						BroadcastMessenger.Register<EditUserNoteMessage>(OnEditUserNoteMessage);
						BroadcastMessenger.Register<DeleteUserNoteMessage>(OnDeleteUserNoteMessage);
				}

				#endregion

				#region INewPackageNotify Members

				public void OnNewPackage_PreStyles(Package package)
				{
				}

				public void OnNewPackage_PostStyles(Package package)
				{

						_currentPackage = package;

						// Cleared whether or not a package is given, so a null package leaves no
						// notes. LoadNotes runs only when a package is present.
						Notes.Clear();

						if (_currentPackage != null)
						{
								LoadNotes();
						}

				}

				#endregion

				private void OnEditUserNoteMessage(EditUserNoteMessage message)
				{
						EditNoteViewModel vm = new EditNoteViewModel(message.Note);
						// The note is saved only when the dialog returns true; cancelling skips
						// the save and the file rewrite.
						if (DialogService.ShowDialog(vm))
						{
								Save(message.Note);
						}
				}


				private void OnDeleteUserNoteMessage(DeleteUserNoteMessage message)
				{
						Delete(message.Note);
				}

				private int _nextId;
				private object _mutex;
				private Package _currentPackage;
		}
}
