/*
 * Collects XML schema validation exceptions and joins them into one text, with a blank line
 * between entries; an empty list gives an empty string.
 */
using System;
using System.Collections.Generic;
using System.Xml.Schema;

namespace Quavilix.Sorbet.Shared.Droid.Service
{
    public class XmlSchemaExceptionList : List<XmlSchemaException>
    {
        public string FormattedMessage
        {
            get { return GetFormattedMessage(); }
        }

        protected string GetFormattedMessage()
        {
            var messageBuffer = string.Empty;
            foreach (XmlSchemaException exception in this)
            {
                if (messageBuffer != string.Empty)
                {
                    // Separate with a blank line
                    messageBuffer += Environment.NewLine + Environment.NewLine; 
                }

                var exceptionMessage = $"Line {exception.LineNumber}, Position {exception.LinePosition} : {exception.Message}";

                messageBuffer += exceptionMessage;
            }

            return messageBuffer;
        }
    }
}
