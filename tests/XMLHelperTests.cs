/*
 * Checks XMLHelper round trips. Serialize by default writes a utf-8 declaration and drops empty
 * elements, and passing false keeps them. A given encoding shows in the declaration and the text
 * still reads back. Empty input deserializes to null, and malformed XML raises
 * ApplicationException.
 */
using System;
using System.Text;
using BaseUtilsNew;
using Xunit;

namespace BaseUtilsNew.Tests
{
    public class Person
    {
        public string Name;
        public string Note;
    }

    public class XMLHelperTests
    {
        [Fact]
        public void SerializeDropsEmptyNodesAndDeserializeReadsBack()
        {
            string xml = XMLHelper.Serialize(new Person { Name = "Tom", Note = "" });
            // The declaration is followed directly by the root, with no whitespace between.
            Assert.StartsWith("<?xml version=\"1.0\" encoding=\"utf-8\"?><Person>", xml);
            Assert.DoesNotContain("Note", xml);
            // Passing false keeps the empty field as <Note />.
            Assert.Contains("<Note />", XMLHelper.Serialize(new Person { Name = "Tom", Note = "" }, false));
            Assert.Equal("Tom", ((Person)XMLHelper.Deserialize(xml, typeof(Person))).Name);
            // An object with every field empty keeps its root element.
            Assert.NotNull(XMLHelper.Deserialize(XMLHelper.Serialize(new Person()), typeof(Person)));
        }

        [Fact]
        public void SerializeKeepsTextForOtherEncodings()
        {
            Encoding gb2312 = Encoding.GetEncoding("gb2312");
            string xml = XMLHelper.Serialize(new Person { Name = "张三" }, gb2312);
            // The declaration names the encoding passed in, and the same encoding is needed to
            // read the Chinese name back.
            Assert.StartsWith("<?xml version=\"1.0\" encoding=\"gb2312\"?>", xml);
            Assert.Equal("张三", ((Person)XMLHelper.Deserialize(xml, typeof(Person), gb2312)).Name);
        }

        [Fact]
        public void DeserializeOfEmptyOrMalformedInput()
        {
            Assert.Null(XMLHelper.Deserialize("", typeof(Person)));
            // An unclosed element fails as ApplicationException, not as a null result.
            Assert.Throws<ApplicationException>(() => XMLHelper.Deserialize("<Person><Name>", typeof(Person)));
        }
    }
}
