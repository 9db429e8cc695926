using System;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition;
using System.Windows;
using System.Collections.Generic;
using System.Linq;

namespace CalsaLix.Common.MVVM
{
	/// <summary>
	/// Static access to a single MEF container. Every helper here does nothing, or returns
	/// defaults, while Container is null.
	/// </summary>
	public static class Composition
	{
		public const string ViewAssembliesContract = "MVVM View Assemblies";

		/// <summary>
		/// Gets or sets the MEF container.
		/// </summary>
		/// <value>The container.</value>
		public static CompositionContainer Container { get; set; }

		/// <summary>
		/// Composes the parts if the container is not null.
		/// </summary>
		/// <param name="parts">The parts.</param>
		public static void Compose(params object[] parts)
		{
			if (Container != null)
				AttributedModelServices.ComposeParts(Container, parts);
		}

		/// <summary>
		/// Composes the parts if the container is not null.
		/// </summary>
		/// <param name="parts">The parts.</param>
		public static void Compose<T>(IEnumerable<T> parts)
		{
			if (Container != null)
				AttributedModelServices.ComposeParts(Container, parts.Cast<object>().ToArray());
		}

		/// <summary>
		/// Creates an instance of an object and composes it.
		/// </summary>
		/// <typeparam name="TObject">The type of the object.</typeparam>
		/// <returns></returns>
		public static TObject CreateInstance<TObject>() where TObject : new()
		{
			// Without a container the object is returned uncomposed, with its imports unset.
			TObject result = new TObject();
			Compose(result);
			return result;
		}

		/// <summary>
		/// Creates the instance.
		/// </summary>
		/// <typeparam name="TObject">The type of the object.</typeparam>
		/// <param name="parameters">The parameters.</param>
		/// <returns></returns>
		public static TObject CreateInstance<TObject>(params object[] parameters)
		{
			// Activator picks the constructor that matches the argument types at runtime. No match
			// throws MissingMethodException.
			TObject result = (TObject)Activator.CreateInstance(typeof(TObject), parameters);
			Compose(result);
			return result;
		}

		/// <summary>
		/// Gets an instance from the available container.  If the container doesn't exist, 
		/// will return that type's default value
		/// </summary>
		/// <typeparam name="TObject">The type of the object.</typeparam>
		/// <returns></returns>
		public static TObject GetInstance<TObject>()
		{
			// With a container, throws unless exactly one export matches.
			return Container == null ? default(TObject) : Container.GetExportedValue<TObject>();
		}
	}
}
