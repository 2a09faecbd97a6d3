/*
 * Tests SerializationDirector's attribute readers on a /level element parsed from an inline XML
 * string. Each reader takes an iterator positioned on that element, an XPath to an attribute and a
 * default value that it returns when the attribute is absent. The assembly attribute turns off
 * xUnit's parallel runs across test classes, so tests that reset the game's static state or change
 * the current culture don't run at the same time.
 */
using System.Globalization;
using System.IO;
using System.Xml.XPath;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class SerializationDirectorTests
{
	static XPathNodeIterator Level (string xml)
	{
		XPathNodeIterator it = new XPathDocument (new StringReader (xml)).CreateNavigator ().Select ("/level");
		// MoveNext moves the iterator onto the first /level node, so Current is the element that
		// the readers query.
		it.MoveNext ();
		return it;
	}

	[Fact]
	public void ReadsAttributesAndFallsBackToTheDefault ()
	{
		XPathNodeIterator level = Level ("<level kills='12' speed='1.5' name='Vertex'/>");
		Assert.Equal (12, SerializationDirector.ReadAttributeInt (level, "@kills", 3));
		Assert.Equal (1.5f, SerializationDirector.ReadAttributeFloat (level, "@speed", 1f));
		Assert.Equal ("Vertex", SerializationDirector.ReadAttributeString (level, "@name", "none"));
		Assert.Equal (3, SerializationDirector.ReadAttributeInt (level, "@points", 3));
		Assert.Equal (2f, SerializationDirector.ReadAttributeFloat (level, "@gravity", 2f));
		Assert.Equal ("none", SerializationDirector.ReadAttributeString (level, "@music", "none"));
	}

	[Fact]
	public void ReadsADecimalThePointWayUnderACommaLocale ()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		// Under de-DE the text "1.5" is not read as 1.5 by the culture's own rules, so this checks
		// that the reader parses with a point as the decimal separator. The finally block restores
		// the culture for later tests.
		CultureInfo.CurrentCulture = new CultureInfo ("de-DE");
		try {
			Assert.Equal (1.5f, SerializationDirector.ReadAttributeFloat (Level ("<level speed='1.5'/>"), "@speed", 1f));
		} finally {
			CultureInfo.CurrentCulture = culture;
		}
	}
}
