/*
 * Keeps XML as a plain string and finds a tag's contents by text search, not by parsing. getValue
 * wraps the text between the first exact <tag> and the next </tag>; getValueNoNull turns a missing
 * tag into an empty string.
 */
using System;

namespace com.solmeren.trustpay.client
{
	//本类实现功能:
	//            ●以字符串保存的XML文档,按标签取得其中的内容
	public class XMLDocument
	{
		private string iXMLString = "";  //XML文档内容

		public XMLDocument(string aXMLString)
		{
			iXMLString = aXMLString;
		}

		//取得第一个<aTag>与其</aTag>之间的内容,无此标签时返回null
		public virtual XMLDocument getValue(string aTag)
		{
			int tStart = iXMLString.IndexOf("<" + aTag + ">");
			if (tStart == -1)
				return null;
			// Skips '<', the tag and '>'. For ReturnCode, which has ten characters, the content
			// starts twelve characters past the match.
			tStart = tStart + aTag.Length + 2;
			int tEnd = iXMLString.IndexOf("</" + aTag + ">", tStart);
			if (tEnd == -1)
				return null;
			return new XMLDocument(iXMLString.Substring(tStart, tEnd - tStart));
		}

		//取得第一个<aTag>与其</aTag>之间的内容,无此标签时返回""
		public virtual string getValueNoNull(string aTag)
		{
			XMLDocument tValue = getValue(aTag);
			if (tValue == null)
				return "";
			return tValue.ToString();
		}

		public override string ToString()
		{
			return iXMLString;
		}
	}
}
