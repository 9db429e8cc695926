/*
 * Exception that carries schema validation errors, exposed through Data as numbered entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Schema;

namespace CalsaLix.Common.Xml
{
    public class InvalidFileException : Exception
    {
        public InvalidFileException(IEnumerable<ValidationEventArgs> validationErrors)
        {
            int index = 0;
            // Keys count from 1, so the second error is "Error 2". Its value joins severity and
            // message, such as "Error: " followed by the message text.
            _validationErrors = validationErrors.ToDictionary(
                err => "Error {0}".FormatWith(++index),
                err => "{0}: {1}".FormatWith(err.Severity, err.Message));
        }

        public override IDictionary Data
        {
            get { return _validationErrors; }
        }

        private Dictionary<string, string> _validationErrors;
    }
}
