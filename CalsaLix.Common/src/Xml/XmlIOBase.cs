/*
 * Base for reading and writing an object of type T as XML that is checked against a schema.
 * Subclasses supply the two Build methods that map between T and an XDocument. Read loads,
 * validates, then builds; TryWrite builds, validates, then writes. A failed check returns
 * default(T) or false, or throws InvalidFileException when ThrowOnInvalidFile is set. FileSystem
 * must be imported before the path-based overloads are used.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;

namespace CalsaLix.Common.Xml
{
    public abstract class XmlIOBase<T>
    {
        protected XmlIOBase(string schemaResource)
        {
            validationHelper = new XmlValidationHelper(schemaResource);
        }

        protected XmlIOBase(string schemaResource, Assembly assembly)
        {
            this.validationHelper = new XmlValidationHelper(schemaResource, assembly);
        }

        public bool ThrowOnInvalidFile
        { get; set; }

        [Import]
        public IFileSystem FileSystem
        { private get; set; }

        public T Read(string file)
        {
            Debug.Assert(file != null, "Null file passed");

            // A missing file returns default(T) without validation or error.
            if (!FileSystem.FileExists(file))
                return default(T);

            using (Stream stream = FileSystem.OpenFileForReading(file))
                return Read(stream);
        }

        public T Read(Stream stream)
        {
            XDocument doc;
            // With XmlResolver set to null, external resources such as DTDs are not fetched while
            // loading.
            using (var reader = new XmlTextReader(stream) { XmlResolver = null })
                doc = XDocument.Load(reader);

            // Documents that fail the schema never reach Build.
            if (Validate(doc))
                return Build(doc);

            OnInvalidFile();
            return default(T);
        }

        public bool TryWrite(T obj, Stream stream)
        {
            // The built document is validated first, so nothing is written when it fails the
            // schema.
            XDocument doc = Build(obj);

            if (Validate(doc))
            {
                // Disposing the writer flushes it, and by default it leaves the caller's stream
                // open.
                using (var writer = XmlWriter.Create(stream, new XmlWriterSettings() { Indent = true }))
                {
                    doc.WriteTo(writer);
                }

                return true;
            }
            else
            {
                OnInvalidFile();
                return false;
            }
        }

        public bool TryWrite(T obj, string fileName)
        {
            XDocument doc = Build(obj);
            if (Validate(doc))
            {
                // For a bare name such as out.xml the directory part is empty, which resolves to
                // the working directory.
                FileSystem.CreateDirectoryIfNeeded(Path.GetDirectoryName(fileName));
                FileSystem.WriteXmlToFile(fileName, doc);

                return true;
            }
            else
            {
                OnInvalidFile();
                return false;
            }
        }

        protected bool Validate(XDocument doc)
        {
            return validationHelper.IsValidXml(doc);
        }

        public IList<ValidationEventArgs> Errors
        {
            // The same list that OnInvalidFile passes to InvalidFileException.
            get { return validationHelper.Errors; }
        }

        /// <summary>
        /// Virtual so a subclass can react to a failed validation. The default throws only when
        /// ThrowOnInvalidFile is set; otherwise callers see default(T) or false.
        /// </summary>
        protected virtual void OnInvalidFile()
        {
            if (ThrowOnInvalidFile)
                throw new InvalidFileException(Errors);
        }

        protected abstract T Build(XDocument doc);
        protected abstract XDocument Build(T obj);
        XmlValidationHelper validationHelper;
    }
}
