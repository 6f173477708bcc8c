/*
 * Reads an XML settings file named by the first argument, backs up one database through
 * Backup.MSSQL into the server's Backup folder as a file named by database and today's date, then
 * zips only that file into the destination folder. Any exception is caught and only its message is
 * printed.
 */
using System;
using System.Xml;

namespace BackupAs
{
	class Program
	{
		[STAThread()]
		private static void Main(string[] args)
		{
			string DestinationPath = "";
			string BaseName = "";
			Backup.MSSQL MSSQLConn = null;
			// Without a non-empty first argument nothing runs.
			if (args.Length > 0 && args[0] != string.Empty)
			{
				try
				{
					XmlTextReader reader = new XmlTextReader(args[0]);
					reader.XmlResolver = null;
					while (reader.Read())
					{
						if (reader.IsStartElement("Database"))
						{
							MSSQLConn = new Backup.MSSQL(reader["User"], reader["Password"], reader["Server"], "master");
							BaseName = reader["Name"];
						}
						else if (reader.IsStartElement("Destination"))
							DestinationPath = reader["Path"];
					}

					string Date = DateTime.Now.ToString("yyyy_MM_dd");
					Console.WriteLine("Stage 1 : Creating Backup files...");

					// If no Database element was read, MSSQLConn is still null here and the
					// exception lands in the catch.
					MSSQLConn.CreateBackup(BaseName, string.Format("{0}/Backup/{1}_{2}.bak", MSSQLConn.DataPath, BaseName, Date), BaseName + " Backup");
					Console.WriteLine("Complete.");
					Console.WriteLine("Stage 2 : Compressing files & copying to destination path");

					ICSharpCode.SharpZipLib.Zip.FastZip Zipping = new ICSharpCode.SharpZipLib.Zip.FastZip();
					// Non-recursive scan; the regex keeps only today's backup file, so older .bak
					// files stay out of the zip.
					Zipping.CreateZip(string.Format("{0}/{1}_{2}.zip", DestinationPath, BaseName, Date), MSSQLConn.DataPath + "/Backup", false, String.Format(@"[/\\]{0}_{1}\.bak$", BaseName, Date));
					Console.WriteLine("Complete");
				}
				catch (Exception e)
				{
					Console.WriteLine(e.Message);
				}

			}
		}
	}
}
