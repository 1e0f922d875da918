/*
 * Exercises the scanner's XML address list and its line-based config file options under xUnit.
 * xUnit builds a new instance for each test, so the constructor gives every test its own empty
 * temporary folder and Dispose removes it afterwards. Config tests first write a file from given
 * lines through NewConfigFile and only then construct the ConfigFile over it.
 */
using System;
using System.Data;
using System.IO;
using System.Net;
using NetScanner.Data;
using NetScanner.Net;
using Xunit;

namespace NetScanner.Tests
{
	public class NetScannerTests : IDisposable
	{
		/// <summary>
		/// The Guid in "N" form (32 hex digits, no dashes) keeps folders from separate instances or
		/// concurrent runs apart.
		/// </summary>
		private readonly string m_folder = Path.Combine(Path.GetTempPath(), "netscanner-tests-" + Guid.NewGuid().ToString("N"));

		public NetScannerTests()
		{
			Directory.CreateDirectory(m_folder);
		}

		public void Dispose()
		{
			// Deletes recursively, so files the tests wrote inside the folder go with it.
			Directory.Delete(m_folder, true);
		}

		private ConfigFile NewConfigFile(params string[] lines)
		{
			// Every call within one test writes to this same path, replacing any earlier contents.
			string file = Path.Combine(m_folder, "NetScanner.cfg");
			File.WriteAllLines(file, lines);
			return new ConfigFile(file);
		}

		[Fact]
		public void AddressListRoundTripsThroughXml()
		{
			DataTable table = new DataTable();
			table.Columns.Add("Address");
			table.Columns.Add("ToBeScanned", typeof(bool));
			table.Columns.Add("MacAddress");
			table.Rows.Add("10.0.0.1", true, "00-11-22-33-44-55");
			table.Rows.Add("printer.local", false, "");
			string file = Path.Combine(m_folder, "addresses.xml");

			// The save is expected to report success and to give the table the name checked at the
			// end.
			Assert.True(AddressList.SaveIPTable(table, file));
			AddressList.AddressListObject[] addresses = AddressList.GetAddresses(file);

			Assert.Equal(2, addresses.Length);
			// These are freshly built instances, so the comparison relies on the object's Equals
			// and not on reference identity.
			Assert.Equal(new AddressList.AddressListObject("10.0.0.1", true, "00-11-22-33-44-55"), addresses[0]);
			Assert.Equal(new AddressList.AddressListObject("printer.local", false, ""), addresses[1]);
			Assert.Equal("IPList", table.TableName);
		}

		[Fact]
		public void OptionsReadBackWhatWasSetAndLeaveOtherLines()
		{
			// The final address line is not touched by any setter and is read back afterwards to
			// show it survives the writes.
			ConfigFile config = NewConfigFile("IP List = old.xml", "Automatic IP List Rescan = False", "IP List Rescan Interval = 10",
				"Automatic Internet Services Rescan = False", "Internet Services Rescan Interval = 20", "10.0.0.1 = 80");

			config.IPList = "list.xml";
			config.AutmaticIPListRescan = true;
			config.IPListRescanInterval = 15;
			config.AutmaticInternetServicesRescan = true;
			config.InternetServicesRescanInterval = 30;

			Assert.Equal("list.xml", config.IPList);
			Assert.True(config.AutmaticIPListRescan);
			Assert.Equal(15, config.IPListRescanInterval);
			Assert.True(config.AutmaticInternetServicesRescan);
			Assert.Equal(30, config.InternetServicesRescanInterval);
			Assert.Equal(new[] { 80 }, config.GetServicePorts("10.0.0.1"));
		}

		[Fact]
		public void MissingOptionsReadAsDefaults()
		{
			// Only an unrelated key is present, so each getter must fall back to an empty string,
			// false, zero or null.
			ConfigFile config = NewConfigFile("Something else = 1");

			Assert.Equal(string.Empty, config.IPList);
			Assert.False(config.AutmaticIPListRescan);
			Assert.Equal(0, config.IPListRescanInterval);
			Assert.Null(config.CustomInternetServices);
			Assert.Null(config.GetServicePorts("10.0.0.1"));
		}

		[Fact]
		public void CustomInternetServicesAreListedAndFoundByPort()
		{
			// Each service is written as (Name, Port, Description), and the entries are separated
			// by semicolons.
			ConfigFile config = NewConfigFile("Custom Internet Services = (HTTP, 80, Web server);(FTP, 21, File transfer)");

			NetService[] services = config.CustomInternetServices;
			NetService ftp = null;

			Assert.Equal(2, services.Length);
			Assert.Equal("HTTP", services[0].Name);
			Assert.Equal(80, services[0].Port);
			Assert.Equal("FTP", services[1].Name);
			Assert.Equal(21, services[1].Port);
			// On a hit, the ref argument is filled with the matching service.
			Assert.True(config.GetService(21, ref ftp));
			Assert.Equal("FTP", ftp.Name);
			Assert.Equal(21, ftp.Port);
			// Port 443 is not listed, so the lookup reports false.
			Assert.False(config.GetService(443, ref ftp));
		}

		[Fact]
		public void ServicePortsAreSavedPerAddressAndReplaced()
		{
			ConfigFile config = NewConfigFile("IP List = list.xml");

			Assert.True(config.SaveServicePorts("10.0.0.1", new[] { 21, 80 }));
			Assert.True(config.SaveServicePorts("10.0.0.12", new[] { 22 }));
			Assert.True(config.SaveServicePorts("10.0.0.1", new[] { 443 }));

			Assert.Equal(new[] { 443 }, config.GetServicePorts("10.0.0.1"));
			// Looks the address up through the IPAddress overload instead of a string.
			Assert.Equal(new[] { 22 }, config.GetServicePorts(IPAddress.Parse("10.0.0.12")));
			// Saving ports must leave the existing IP List line intact.
			Assert.Equal("list.xml", config.IPList);
		}
	}
}
