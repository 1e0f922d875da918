/*
 * Reads address entries from an XML file with an inline schema into an array of structs, and
 * writes a DataTable to XML with its schema included.
 */
using System;
using System.Data;
using System.Collections;
using System.Xml.Serialization;

using NetScanner;

namespace NetScanner.Data
{
	public class AddressList
	{
		public struct AddressListObject
		{
			public string HostNameOrAddress;

			public bool ToBeScanned;

			public string strMacAddress;

			public AddressListObject(string address, bool toBeScanned, string sMacAddress)
			{
				HostNameOrAddress = address;
				ToBeScanned = toBeScanned;
				strMacAddress = sMacAddress;
			}
		}

		public static AddressListObject[] GetAddresses(string xmlFileName)
		{
			ArrayList list = new ArrayList();

			using(DataTable dt = new DataTable())
			{
				// The schema is loaded first so the table has columns before ReadXml fills its
				// rows.
				dt.ReadXmlSchema(xmlFileName);
				dt.ReadXml(xmlFileName);
				foreach(DataRow dr in dt.Rows)
				{
					try
					{
						// Columns are read by position as address, scan flag and MAC; a row with a
						// missing column or a flag that won't convert to bool is skipped.
						list.Add(new AddressListObject(dr[0].ToString(),Convert.ToBoolean(dr[1]),dr[2].ToString()));
					}
					catch(Exception) {}
				}
			}

			// Callers get null rather than an empty array when no row could be used.
			if(list.Count == 0)
				return null;
			else
				return (AddressListObject[])list.ToArray(typeof(AddressListObject));
		}


		public static bool SaveIPTable(DataTable table, string xmlFileName)
		{
			// WriteXml throws on an unnamed DataTable, so a default name is set first.
			if (string.IsNullOrEmpty(table.TableName))
				table.TableName = "IPList";

			try
			{
				table.WriteXml(xmlFileName, XmlWriteMode.WriteSchema);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}
	}
}
