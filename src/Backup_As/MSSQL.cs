/*
 * Runs T-SQL through sqlcmd to read the server's data root folder and to write database backups,
 * throwing sqlcmd's output on failure.
 */
using System;
using System.Diagnostics;
using System.Linq;

namespace Backup
{
	public class MSSQL
	{
		private string[] Login;
		public string DataPath;

		public MSSQL(string User, string Password, string Server, string Database)
		{
			// The trailing -Q makes each appended statement the query; -h -1 drops column headers
			// and -b turns SQL errors into a nonzero exit code.
			Login = new string[] { "-S", Server, "-d", Database, "-U", User, "-P", Password, "-h", "-1", "-b", "-Q" };
			DataPath = Execute("SET NOCOUNT ON DECLARE @Path nvarchar(512) EXEC xp_instance_regread N'HKEY_LOCAL_MACHINE', N'Software\\Microsoft\\MSSQLServer\\Setup', N'SQLDataRoot', @Path OUTPUT SELECT @Path").Trim();
		}

		public void CreateBackup(string Database, string File, string Name)
		{
			// Doubling ] and ' escapes the identifier and the string literals.
			Execute(string.Format("BACKUP DATABASE [{0}] TO DISK = N'{1}' WITH NAME = N'{2}'", Database.Replace("]", "]]"), File.Replace("'", "''"), Name.Replace("'", "''")));
		}

		private string Execute(string Statement)
		{
			ProcessStartInfo Info = new ProcessStartInfo("sqlcmd", Login.Append(Statement));
			Info.RedirectStandardOutput = true;
			Process Sqlcmd = Process.Start(Info);
			// Reading before waiting keeps a full output pipe from stalling sqlcmd.
			string Output = Sqlcmd.StandardOutput.ReadToEnd();
			Sqlcmd.WaitForExit();
			if (Sqlcmd.ExitCode != 0)
				throw new Exception(Output.Trim());
			return Output;
		}
	}
}
