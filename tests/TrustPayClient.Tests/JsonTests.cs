/*
 * Pins down the static JSON helper: the writers that build request text and the readers that
 * search the text last passed to setJsonString. That text is shared state, so each read here
 * follows its own setJsonString call.
 */
using System.Collections;
using System.Collections.Generic;
using Xunit;

namespace com.solmeren.trustpay.client.tests
{
	//JSON
	public class JsonTests
	{
		[Fact]
		public void WritesDictionariesAsTheRequestsUseThem()
		{
			// WriteDictionary leaves the object open without its closing brace, so more members
			// can follow; the test adds the brace before reading. A quote and a backslash in a
			// value come back unchanged.
			Assert.Equal("{\"OrderNo\":\"1\",\"Amount\":\"2.00\"", JSON.WriteDictionary(new Dictionary<string, string> { { "OrderNo", "1" }, { "Amount", "2.00" } }));
			Dictionary<int, Dictionary<string, string>> tRows = new Dictionary<int, Dictionary<string, string>>
			{
				{ 1, new Dictionary<string, string> { { "ProductName", "a" } } },
				{ 2, new Dictionary<string, string> { { "ProductName", "b" } } }
			};
			// Row keys are dropped, and the rows become a plain array.
			Assert.Equal("[{\"ProductName\":\"a\"},{\"ProductName\":\"b\"}]", JSON.WriteDictionarys(tRows));
			JSON.setJsonString(JSON.WriteDictionary(new Dictionary<string, string> { { "Name", "5\" \\ 笔" } }) + "}");
			Assert.Equal("5\" \\ 笔", JSON.GetKeyValue("Name"));
		}

		[Fact]
		public void ReadsKeysOfAReply()
		{
			// Nested keys are found by whole name: Order does not match OrderNo. A nested object
			// comes back as its text, and a missing key gives an empty string.
			JSON.setJsonString(" {\"MSG\":{\"Message\":{\"OrderNo\":\"ON1\",\"No\":\"7\",\"Sub\":{\"A\":{\"B\":\"1\"}}}}} ");
			Assert.Equal("{\"A\":{\"B\":\"1\"}}", JSON.GetKeyValue("Sub"));
			Assert.Equal("ON1", JSON.GetKeyValue("OrderNo"));
			Assert.Equal("7", JSON.GetKeyValue("No"));
			Assert.Equal("", JSON.GetKeyValue("Amount"));
			Assert.Equal("", JSON.GetKeyValue("Order"));
			// Unquoted numbers and booleans come back as their text. A value equal to a key name,
			// such as the value Count under Note, is not taken for that key.
			JSON.setJsonString("{\"Note\":\"Count\",\"Count\": 12,\"Paid\": true}");
			Assert.Equal("12", JSON.GetKeyValue("Count"));
			Assert.Equal("true", JSON.GetKeyValue("Paid"));
		}

		[Fact]
		public void ReadsArraysWithColonsInTheirValues()
		{
			// Array items come back indexed from 0 as Hashtables. Colons and commas inside values
			// stay in the value, and OldOrderItems is not taken for OrderItems. A missing array,
			// an empty array or an empty item gives an empty collection.
			JSON.setJsonString("{\"OrderItems\":[{\"OrderNo\":\"1\",\"OrderTime\":\"10:00:00\"},{\"OrderNo\":\"2\",\"URL\":\"http://127.0.0.1:80/a\"}],\"X\":\"1\"}");
			Dictionary<int, Hashtable> tItems = JSON.GetArrayValue("OrderItems");
			Assert.Equal(2, tItems.Count);
			Assert.Equal("10:00:00", tItems[0]["OrderTime"]);
			Assert.Equal("http://127.0.0.1:80/a", tItems[1]["URL"]);
			Assert.Empty(JSON.GetArrayValue("Refunds"));
			JSON.setJsonString("{\"OldOrderItems\":[{\"A\":\"1\"}],\"OrderItems\":[{\"Name\":\"a,b\"}, {\"Name\":\"c\"},{}]}");
			tItems = JSON.GetArrayValue("OrderItems");
			Assert.Equal("a,b", tItems[0]["Name"]);
			Assert.Equal("c", tItems[1]["Name"]);
			Assert.Empty(tItems[2]);
			JSON.setJsonString("{\"OrderItems\":[]}");
			Assert.Empty(JSON.GetArrayValue("OrderItems"));
			Assert.Equal("a:b", JSON.ParseString("{\"K\":\"a:b\"}")["K"]);
		}
	}
}
