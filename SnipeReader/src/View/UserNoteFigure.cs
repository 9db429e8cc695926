/*
 * Renders one UserNote inside a flow document as a Figure. The figure holds a bold title paragraph
 * with a floating strip of edit and delete buttons, then one paragraph for each line of the body.
 * It listens to the note's PropertyChanged and either rebuilds the body or replaces the title text
 * in place. All figures share two static commands, and each button passes its own note as the
 * command parameter. The button strip starts invisible and fades in when the mouse enters and out
 * when it leaves.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using CalsaLix.Common.MVVM;
using SnipeReader.Messages;
using SnipeReader.Model;

namespace SnipeReader.View
{
	/// <summary>
	/// This is a figure within a reader window that contains a few child
	/// elements used to represent a single freeform user note.
	/// </summary>
	public class UserNoteFigure
		: Figure
	{
		public static ICommand EditNoteCommand { get; private set; }
		public static ICommand DeleteNoteCommand { get; private set; }

		private FrameworkElement _header;
		private Run _titleRun;
		private Paragraph _titleParagraph;
		public UserNote Note { get; set; }

		/// <summary>
		/// The static constructor runs before any instance exists, so BuildHeader can wire the
		/// buttons to commands that are already created.
		/// </summary>
		static UserNoteFigure()
		{
			EditNoteCommand = new MessageCommand<UserNote, EditUserNoteMessage>(EditUserNoteMessage.Factory);
			DeleteNoteCommand = new MessageCommand<UserNote, DeleteUserNoteMessage>(DeleteUserNoteMessage.Factory);
			Composition.Compose(EditNoteCommand, DeleteNoteCommand);
		}

		/// <summary>
		/// Creates a UserNoteFigure from the specified note
		/// </summary>
		/// <param name="note">the note to be corresponded to</param>
		public UserNoteFigure(UserNote note)
		{
			Note = note;
			this.DataContext = note;

			// The header is built first because the title paragraph wraps it in a right-aligned
			// Floater, and the bold title run is appended after that Floater.
			_header = BuildHeader(note);
			_titleRun = new Run(note.Title);
			_titleParagraph = new Paragraph(
				new Floater(new Paragraph(
					new InlineUIContainer(_header)) { Margin = new Thickness(0) }
				) { TextAlignment = TextAlignment.Right, BaselineAlignment = BaselineAlignment.Top, Margin = new Thickness(1), Padding = new Thickness(1) }
			);
			_titleRun.FontWeight = FontWeights.Bold;
			_titleParagraph.Inlines.Add(_titleRun);
			// InsertNoteBody re-adds _titleParagraph as the first block, so it must run after the
			// title paragraph has been built.
			InsertNoteBody(Note.Body);

			// Fades last 100 ms, and HoldEnd keeps the header at its final opacity after the
			// animation ends.
			animFadeIn = new DoubleAnimation(1.0, new Duration(TimeSpan.FromMilliseconds(100)));
			animFadeIn.FillBehavior = FillBehavior.HoldEnd;
			animFadeOut = new DoubleAnimation(0.0, new Duration(TimeSpan.FromMilliseconds(100)));
			animFadeOut.FillBehavior = FillBehavior.HoldEnd;

			note.PropertyChanged += new PropertyChangedEventHandler(OnPropertyChanged);
		}
		private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case UserNote.BodyProperty:
					InsertNoteBody(Note.Body);
					break;
				case UserNote.TitleProperty:
					_titleRun.Text = Note.Title;
					break;
			}
		}
		private void InsertNoteBody(string rawBody)
		{
			// Every body change clears all blocks and rebuilds them, reusing the same title
			// paragraph object.
			Blocks.Clear();
			Blocks.Add(_titleParagraph);

			// For example, "One\r\nTwo\n" splits into "One\r", "Two" and ""; trimming removes the
			// \r, which gives three paragraphs, the last one empty.
			string[] rawParagraphs = rawBody.Split('\n');
			IEnumerable<Paragraph> paragraphs =
					rawParagraphs.Select(rawPara => { return new Paragraph(new Run(rawPara.Trim())); });
			Blocks.AddRange(paragraphs);
		}

		protected override void OnMouseEnter(MouseEventArgs e)
		{
			base.OnMouseEnter(e);
			// The animations have only a target value, so they start from the current opacity, and
			// a quick enter followed by a leave reverses smoothly.
			_header.BeginAnimation(Control.OpacityProperty, animFadeIn);
		}
		protected override void OnMouseLeave(MouseEventArgs e)
		{
			base.OnMouseLeave(e);
			_header.BeginAnimation(Control.OpacityProperty, animFadeOut);
		}
		/// <summary>
		/// The panel starts at opacity 0, and the buttons cannot take focus or be tabbed to, so
		/// they stay hidden and out of the keyboard path until hovered.
		/// </summary>
		private static FrameworkElement BuildHeader(UserNote note)
		{
			StackPanel panel = new StackPanel();
			panel.Orientation = Orientation.Horizontal;
			panel.Opacity = 0.0;
			Button editButton = new Button { Content = "E", Command = EditNoteCommand, CommandParameter = note, ToolTip = "Edit Note", IsTabStop = false, Focusable = false };
			Button deleteButton = new Button { Content = "D", Command = DeleteNoteCommand, CommandParameter = note, ToolTip = "Delete Note", IsTabStop = false, Focusable = false };
			panel.Children.Add(editButton);
			panel.Children.Add(deleteButton);
			return panel;
		}

		DoubleAnimation animFadeIn;
		DoubleAnimation animFadeOut;

	}
}
