/*
 * Reads a typed value from the current node of an XPath iterator. attributeName is evaluated as an
 * XPath expression relative to that node, and defaultValue is returned when it selects nothing.
 * Only the first match is used. Integers parse with the current culture, while floats use the
 * invariant culture, so "1.5" reads the same in every locale.
 */
using System;
using System.Globalization;
using System.Xml.XPath;

public static class SerializationDirector
{
	public static int ReadAttributeInt(XPathNodeIterator iterator, string attributeName, int defaultValue)
	{
		XPathNodeIterator attributeIterator = iterator.Current.Select(attributeName);

		if(0 < attributeIterator.Count)
		{
			attributeIterator.MoveNext();
			return Convert.ToInt32(attributeIterator.Current.Value);
		}

		return defaultValue;
	}

	public static float ReadAttributeFloat(XPathNodeIterator iterator, string attributeName, float defaultValue)
	{
		XPathNodeIterator attributeIterator = iterator.Current.Select(attributeName);

		if(0 < attributeIterator.Count)
		{
			attributeIterator.MoveNext();
			return Convert.ToSingle(attributeIterator.Current.Value, CultureInfo.InvariantCulture);
		}

		return defaultValue;
	}

	public static string ReadAttributeString(XPathNodeIterator iterator, string attributeName, string defaultValue)
	{
		XPathNodeIterator attributeIterator = iterator.Current.Select(attributeName);

		if(0 < attributeIterator.Count)
		{
			attributeIterator.MoveNext();
			return attributeIterator.Current.Value;
		}

		return defaultValue;
	}
}
