/*
 * Defines the exception thrown for a bad package file, which can carry a list of extra strings
 * alongside its message.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalsaLix.Schemas
{
	/// <summary>
	/// Represents an error/problem with a PackageFile.
	/// </summary>
	public class InvalidPackageFileException : Exception
	{
		public InvalidPackageFileException(string message)
			: base(message)
		{ }

		public InvalidPackageFileException(string message, Exception innerException)
			: base(message, innerException)
		{ }

		public InvalidPackageFileException(string message, IEnumerable<string> additionalData)
			: base(message)
		{
			// When additionalData is null, AdditionalData stays null rather than becoming an empty
			// array; otherwise the sequence is copied into a new array once.
			if (additionalData != null)
				AdditionalData = additionalData.ToArray();
		}

		public string[] AdditionalData { get; private set; }
	}
}
