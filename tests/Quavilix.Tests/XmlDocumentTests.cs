/*
 * Serializes a Notification with the serializer from XmlSerializerCache and
 * DefaultXmlWriterSettings, then checks that the output carries XMLConst.Namespace and that
 * StripNamepsace removes it. A second, separate cache then reads the same namespaced text back,
 * and every field must survive the round trip.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using Mango.Domain.Xml;
using Xunit;

namespace Quavilix.Tests
{
    public class XmlDocumentTests
    {
        [Fact]
        public void NotificationWrittenWithTheCachedSerializerReadsBackWithoutItsNamespace()
        {
            var notification = new Notification { XmlId = Guid.NewGuid(), LoginName = "guard1", Message = "Gate 3 open" };
            var text = new StringBuilder();
            using (var writer = XmlWriter.Create(text, XmlUtilities.DefaultXmlWriterSettings))
                new XmlSerializerCache()[typeof(Notification)].Serialize(writer, notification);

            // The text starts at the element itself, so these writer settings emit no XML
            // declaration in front of it.
            Assert.StartsWith("<Notification", text.ToString());
            Assert.Contains(XMLConst.Namespace, text.ToString());
            Assert.DoesNotContain(XMLConst.Namespace, XmlUtilities.StripNamepsace(text.ToString()));

            var read = (Notification)new XmlSerializerCache()[typeof(Notification)].Deserialize(new StringReader(text.ToString()));
            Assert.Equal(notification.XmlId, read.XmlId);
            Assert.Equal("guard1", read.LoginName);
            Assert.Equal("Gate 3 open", read.Message);
        }
    }
}
