/*
 * Persists three kinds of diagnostic data. Ordinary logs go into numbered box files in isolated
 * storage. Crash logs are written to one per-partner file both in isolated storage and in a folder
 * on Android external storage, and loading prefers the external copy. The black box is a
 * serialized list of records that grows by appending. Crash log files hold
 * "length|clientId|message", written by SaveCrashLogsToFile and parsed back through
 * LoadCrashLogFromString.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Text;
using BackendLibrary.Backend.Blackbox;
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.Backend.Logger;
using BackendLibrary.SocialNetworks;


namespace BackendLibrary.Backend.EngineFolder.Storage
{
	public static class LogsCache
	{
		private const string LogsCachePrefix = "logs_";
		public const string CrashLogsCachePrefix = "clogs";

		private const string BlackBoxFileName = "blackbox.txt";

		/// <summary>
		/// Box 3 gives "logs_3.txt"; DeleteAllLogs relies on the shared "logs_" prefix.
		/// </summary>
		private static string ComposeLogBoxFilename(int boxNumber)
		{
			return LogsCachePrefix + boxNumber + ".txt";
		}

		/// <summary>
		/// Gives the same name for every crash of one partner, so each save replaces the previous
		/// crash log.
		/// </summary>
		private static string ComposeCrashLogBoxFilename()
		{
			return CrashLogsCachePrefix + MD5.GetMD5Hash(LpBackend.Instance.PlatformConfiguration.PartnerId.ToString());
		}

		/// <summary>
		/// A box counts as empty when its file does not exist; the content is not checked.
		/// </summary>
		public static bool IsLogBoxEmpty(int boxNumber)
		{
			string fileName = ComposeLogBoxFilename(boxNumber);
			return !Cache.FileExists(fileName);
		}

		public static string LoadLogsFromBox(int boxNumber)
		{
			string fileName = ComposeLogBoxFilename(boxNumber);
			return Cache.LoadFileToString(fileName);
		}

		/// <summary>
		/// Any exception becomes false, so SaveLogs reports failure only through its result.
		/// </summary>
		private static bool SaveLogsToBox(string logs, int boxNumber)
		{
			try
			{
				string fileName = ComposeLogBoxFilename(boxNumber);
				return Cache.SaveStringToFile(logs, fileName, FileMode.OpenOrCreate);
			}
			catch (Exception)
			{
				return false;
			}
		}

		public static bool SaveLogs(string logs)
		{
			int boxNumber = LpLogger.GetNextEmptyBoxNumber();
			return SaveLogsToBox(logs, boxNumber);				
		}

		public static void SaveCrashLogs(LpCrashLog lpCrashLog)
		{
			string fileName = ComposeCrashLogBoxFilename();
			SaveCrashLogsToFile(lpCrashLog, fileName);
		}

		/// <summary>
		/// Builds &lt;external storage&gt;/logs/&lt;PartnerId&gt;; callers append the crash log
		/// file name.
		/// </summary>
		static string GetAndroidCrashLogsPath()
		{
			string path = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;
			path = Path.Combine(path, "logs");
			path = Path.Combine(path, LpBackend.Instance.PlatformConfiguration.PartnerId.ToString());
			return path;
		}

		/// <summary>
		/// Tries the external storage copy first and falls back to the isolated storage copy; any
		/// exception is logged and gives null.
		/// </summary>
		public static LpCrashLog LoadCrashLogs()
		{
			try
			{
				string path;

				path = GetAndroidCrashLogsPath();
				Java.IO.File fileFolder = new Java.IO.File(path);
				if (fileFolder.Exists())
				{
					path = System.IO.Path.Combine(path, ComposeCrashLogBoxFilename());
					Java.IO.File file = new Java.IO.File(path);
					if (file.Exists())
					{
						using (FileStream fileStream = new FileStream(path, FileMode.Open, System.IO.FileAccess.Read))
						{
							// The header is read from the first five bytes, so the length field
							// may have at most five digits. Example: contents "abc|hello" (9
							// chars) are stored as "9|abc|hello"; the first five bytes "9|abc"
							// give "9", and the buffer is 1 + 1 + 9 = 11 bytes, the whole record.
							byte[] firstPart = new byte[5];
							fileStream.Read(firstPart, 0, firstPart.Length);
							string lengthPart = Encoding.UTF8.GetString(firstPart).Split('|')[0];
							int length = Convert.ToInt32(lengthPart);

							fileStream.Position = 0;
							byte[] data = new byte[lengthPart.Length + 1 + length];
							fileStream.Read(data, 0, data.Length);

							string contents = System.Text.Encoding.UTF8.GetString(data);
							return LoadCrashLogFromString(contents);
						}
					}
					else
					{
						file.Delete();
					}
				}

				if (!Cache.FileExists(ComposeCrashLogBoxFilename())) return null;
				return LoadCrashLogsFromFile(ComposeCrashLogBoxFilename());
			}
			catch (Exception e)
			{
				LpLogger.LOG_W("Exception in loading crash logs", e);	
			}
			return null;
		}

		public static void DeleteLogsBox(int boxNumber)
		{
			Cache.DeleteFile(ComposeLogBoxFilename(boxNumber));
		}

		/// <summary>
		/// Removes crash logs in both places: every isolated storage file with the "clogs" prefix,
		/// and the partner's file on external storage.
		/// </summary>
		public static void DeleteCrashLogs()
		{
			Cache.DeleteAllFilesWithPrefix(CrashLogsCachePrefix);
			
			string path;

			path = GetAndroidCrashLogsPath();
			Java.IO.File fileFolder = new Java.IO.File(path);
			if (fileFolder.Exists())
			{
				path = System.IO.Path.Combine(path, ComposeCrashLogBoxFilename());
				Java.IO.File file = new Java.IO.File(path);
				if (file.Exists())
				{
					file.Delete();
				}
			}
		}

		public static void DeleteAllLogs()
		{
			Cache.DeleteAllFilesWithPrefix(LogsCachePrefix);
		}

		public static void DeleteLogsAndBlackbox()
		{
			DeleteAllLogs();
			DeleteBlackBox();
		}

		/// <summary>
		/// Returns null for a missing file but wraps any read or parse failure in
		/// LpCantLoadFileException, unlike LoadCrashLogs, which swallows errors.
		/// </summary>
		public static LpCrashLog LoadCrashLogsFromFile(string fileName)
		{
			try
			{
				using (var store = IsolatedStorageFile.GetUserStoreForApplication())
				{
					if (!Cache.FileExists(fileName))
					{
						LpLogger.LOG_W("Could not load " + fileName + " from cache: file does not exist.");
						return null;
					}
					string contents;
					using (var reader = new StreamReader(store.OpenFile(fileName, FileMode.Open, FileAccess.Read)))
					{
						contents = reader.ReadToEnd();
						reader.Close();
					}
					return LoadCrashLogFromString(contents);
				}
			}
			catch (Exception e)
			{
				throw new LpCantLoadFileException("Cant load file " + fileName, e);
			}
		}

		/// <summary>
		/// Empty or null content gives null. The first field, the length, is ignored here; only
		/// LoadCrashLogs uses it to size its read.
		/// </summary>
		private static LpCrashLog LoadCrashLogFromString(string contents)
		{
			if (string.IsNullOrEmpty(contents))
			{
				return null;
			}
			// The format is length|clientId|message. The message is all after the second '|', so a
			// '|' inside it is kept.
			string clientId = contents.Split(new[] { '|' }, 3)[1];
			string message = contents.Split(new[] { '|' }, 3)[2];
			return new LpCrashLog(clientId, message);
		}

		/// <summary>
		/// Writes the same record twice: first to isolated storage, then to the external storage
		/// folder, which Mkdirs creates if needed. The length counts the characters of
		/// "clientId|message", so "abc|hello" becomes "9|abc|hello". If the external write fails,
		/// the isolated copy stays and the error is only logged.
		/// </summary>
		public static void SaveCrashLogsToFile(LpCrashLog lpCrashLog, string fileName)
		{
			try
			{
				string contents = lpCrashLog.ClientId + "|" + lpCrashLog.Message;
				string firstPartLog = contents.Length + "|" + contents;
				using (var store = IsolatedStorageFile.GetUserStoreForApplication())
				{
					using (var writer = new StreamWriter(store.OpenFile(fileName, FileMode.Create, FileAccess.Write)))
					{
						writer.Write(firstPartLog);
						writer.Dispose();
					}
					store.Dispose();
				}
				{
					string path;

					path = GetAndroidCrashLogsPath();
					Java.IO.File fileFolder = new Java.IO.File(path);
					fileFolder.Mkdirs();
				
					path = System.IO.Path.Combine(path, fileName);
					using (FileStream fileStream = new FileStream(path, FileMode.Create, System.IO.FileAccess.Write))
					{
						// ASCII gives one byte per character, so the character count in the header
						// matches the byte count that LoadCrashLogs reads.
						fileStream.Write(System.Text.Encoding.ASCII.GetBytes(firstPartLog), 0, System.Text.Encoding.ASCII.GetByteCount(firstPartLog));
					}
				}
			}
            catch (IOException ex)
            {
                if (ex.Message.Contains("Disk full"))
                {
                    LpLogger.LOG_E("Isolated storage is full", ex);
                    FailEventsHandler.OnFullIsolatedStorage();
                }
                else
                {
                    LpLogger.LOG_E("Exception was catched during writing file " + fileName, ex);
                }
		    }
			catch (IsolatedStorageException ex)
			{
				LpLogger.LOG_E("Isolated storage exception was catched during writing file " + fileName, ex);
			}
			catch (Exception ex)
			{
				LpLogger.LOG_E("Exception was catched during writing file " + fileName, ex);
			}
		}

		/// <summary>
		/// Returns an empty list when the file is missing or deserialization gives null, so callers
		/// get a list to append to.
		/// </summary>
		public static List<BlackBoxRecord> LoadBlackBox()
		{
			if (Cache.FileExists(BlackBoxFileName))
			{
				object data = Cache.LoadObject(BlackBoxFileName, typeof(List<BlackBoxRecord>));
				return (List<BlackBoxRecord>)data 
					?? new List<BlackBoxRecord>();
			}

			return new List<BlackBoxRecord>();
		}

		/// <summary>
		/// Appends by reading all stored records, adding the new ones and saving the whole list;
		/// any failure, including a failed load, returns false.
		/// </summary>
		public static bool DumpBlackBox(List<BlackBoxRecord> blackBoxRecords)
		{
			try
			{
				List<BlackBoxRecord> allRecords = LoadBlackBox();
				allRecords.AddRange(blackBoxRecords);

				Cache.SaveObject(BlackBoxFileName, allRecords, FileMode.OpenOrCreate);

				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		public static void DeleteBlackBox()
		{
			Cache.DeleteFile(BlackBoxFileName);
		}
	}
}
