using System;
using System.ComponentModel.Composition;
using CalsaLix.Common;

namespace SnipeReader.Business
{
	[Export(typeof(IInternalNavigator))]
	public class InternalNavigator : IInternalNavigator
	{
		public NavigationDest Process(Uri uri)
		{
			Guard.ArgumentNull(uri, "uri");
			switch(uri.Scheme)
			{
				case "internal":
					return ProcessSectionLink(uri);
				case "embed":
					return ProcessFileLink(uri);
			}
			throw new ArgumentException("The InternalNavigator cannot process an external URI: " + uri);
		}

		private static NavigationDest ProcessSectionLink(Uri uri)
		{
			if(uri.Host != "section")
			{
				return NavigationDest.Error;
			}
			string idText = uri.LocalPath.TrimStart('/');
			if(idText == "XX")
			{
				return NavigationDest.NotYetComplete;
			}
			int sectionId;
			if(!Int32.TryParse(idText, out sectionId))
			{
				return NavigationDest.Error;
			}
			string anchorName = null;
			// An empty or whitespace-only fragment leaves the anchor null.
			if(!String.IsNullOrEmpty(uri.Fragment))
			{
				anchorName = uri.Fragment.TrimStart('#');
				if(anchorName.Trim().Length == 0)
				{
					anchorName = null;
				}
			}
			return NavigationDest.Create(NavigationResult.Section, sectionId, anchorName);
		}

		private static NavigationDest ProcessFileLink(Uri uri)
		{
			if(uri.Host != "file")
			{
				return NavigationDest.Error;
			}
			string idText = uri.LocalPath.TrimStart('/');
			int fileId;
			if(!Int32.TryParse(idText, out fileId))
			{
				return NavigationDest.Error;
			}
			return NavigationDest.Create(NavigationResult.File, fileId, null);
		}

		public bool IsInternalUri(Uri uri)
		{
			// Accepts the same two schemes Process handles, so checking this first avoids
			// Process's exception.
			return uri.Scheme == "internal" || uri.Scheme == "embed";
		}
	}

	/// <summary>
	/// Outcome of resolving a link. The setters are private, so values come from Create, Error,
	/// NotYetComplete or the default; the last three carry TargetId 0 and a null Name.
	/// </summary>
	public struct NavigationDest
	{
		public NavigationResult Result { get; private set; }
		public int TargetId { get; private set; }
		public string Name { get; private set; }

		public static NavigationDest Create(NavigationResult result, int targetId, string name)
		{
			return new NavigationDest { TargetId = targetId, Name = name, Result = result };
		}

		public static NavigationDest Error
		{
			get { return new NavigationDest { Result = NavigationResult.Error }; }
		}

		public static NavigationDest NotYetComplete
		{
			get { return new NavigationDest { Result = NavigationResult.NotYetComplete }; }
		}
	}
}
