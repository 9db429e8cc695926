/*
 * Validates XDocuments against one compiled XML schema, loaded either from an embedded resource or
 * given directly. IsValidXml clears the shared error list, validates, and returns true only if no
 * validation event was recorded. Errors then reports those events.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Xml.Linq;
using System.Xml.Schema;

namespace CalsaLix.Common.Xml
{
    public class XmlValidationHelper
    {
        private XmlSchemaSet schemaSet;
        private IList<ValidationEventArgs> errors;

        private XmlValidationHelper()
        {
            schemaSet = new XmlSchemaSet();
            errors = new List<ValidationEventArgs>();
        }

        /// <summary>
        /// Looks the resource up in the assembly that defines this class.
        /// </summary>
        public XmlValidationHelper(string schemaResource) : this(schemaResource, typeof(XmlValidationHelper).Assembly)
        {
        }

        public XmlValidationHelper(string schemaResource, Assembly schemaAssembly) : this()
        {
            using (var schemaStream = schemaAssembly.GetManifestResourceStream(schemaResource))
            {
                // Add a validation event handler

                var schema = XmlSchema.Read(schemaStream,
                    (s, a) => { errors.Add(a); });
                // Schema-reading events go into the same list, but the next IsValidXml call clears
                // them.
                schemaSet.Add(schema);
                schemaSet.Compile();
            }
        }

        public XmlValidationHelper(XmlSchema schema)
            : this()
        {
            schemaSet.Add(schema);
            schemaSet.Compile();
        }

        public bool IsValidXml(XDocument doc)
        {
            errors.Clear();
            doc.Validate(schemaSet,
                (s, a) => { errors.Add(a); });
            return errors.Count == 0;
        }

        /// <summary>
        /// This is a read-only wrapper over the live list, so a later IsValidXml call changes what
        /// an earlier caller holds.
        /// </summary>
        public IList<ValidationEventArgs> Errors
        {
            get { return new ReadOnlyCollection<ValidationEventArgs>(errors); }
        }
    }
}
