/*
 * Reads and writes named files in the application's isolated storage, as plain UTF-8 text or as
 * DataContract XML. Each method opens the user store itself and disposes it before returning, so
 * calls share no state. SaveObject serializes through Serialize and writes through
 * SaveStringToFile, turning its false result into an IOException, while LoadObject reads back with
 * a serializer for the given type. The persistence-fields methods tie these to one fixed file name
 * and Engine.PersistenceFields.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Runtime.Serialization;
using System.Text;
using BackendLibrary.Backend.Logger;

namespace BackendLibrary.Backend.EngineFolder.Storage
{
	/// <summary>
	/// Files in the application's isolated store. Objects are kept as DataContract XML.
	/// </summary>
	public static class Cache
	{
		public const string PersistenceFieldsFileName = "persistence_fields";

		public static bool FileExists(string fileName)
		{
			using (var store = IsolatedStorageFile.GetUserStoreForApplication())
			{
				return store.FileExists(fileName);
			}
		}

		public static void DeleteFile(string fileName)
		{
			using (var store = IsolatedStorageFile.GetUserStoreForApplication())
			{
				if (store.FileExists(fileName))
				{
					store.DeleteFile(fileName);
				}
			}
		}

		public static void DeleteAllFilesWithPrefix(string prefix)
		{
			using (var store = IsolatedStorageFile.GetUserStoreForApplication())
			{
				// The search pattern is the prefix plus a wildcard, so every file in the store
				// root whose name starts with the prefix is removed.
				foreach (var fileName in store.GetFileNames(prefix + "*"))
				{
					store.DeleteFile(fileName);
				}
			}
		}

		public static void MoveFile(string from, string to)
		{
			using (var store = IsolatedStorageFile.GetUserStoreForApplication())
			{
				store.MoveFile(from, to);
			}
		}

		/// <summary>
		/// Null when the file does not exist.
		/// </summary>
		public static string LoadFileToString(string fileName)
		{
			using (var store = IsolatedStorageFile.GetUserStoreForApplication())
			{
				if (!store.FileExists(fileName)) return null;
				using (var reader = new StreamReader(store.OpenFile(fileName, FileMode.Open, FileAccess.Read)))
				{
					return reader.ReadToEnd();
				}
			}
		}

		/// <summary>
		/// The file holds only the new content afterwards, whatever the mode; false when it could
		/// not be written.
		/// </summary>
		public static bool SaveStringToFile(string content, string fileName, FileMode mode)
		{
			try
			{
				using (var store = IsolatedStorageFile.GetUserStoreForApplication())
				using (var stream = store.OpenFile(fileName, mode, FileAccess.Write))
				{
					byte[] bytes = Encoding.UTF8.GetBytes(content);
					stream.Write(bytes, 0, bytes.Length);
					// Truncates after the written bytes: a mode such as OpenOrCreate keeps the old
					// length, so writing 3 bytes over a 10-byte file would otherwise leave 7 stale
					// bytes.
					stream.SetLength(stream.Position);
				}
				return true;
			}
			catch (IOException e)
			{
				// Only IOException is turned into false; any other exception reaches the caller.
				LpLogger.LOG_E("Cant write file " + fileName, e);
				return false;
			}
		}

		/// <summary>
		/// Null when the file does not exist.
		/// </summary>
		public static object LoadObject(string fileName, Type type)
		{
			using (var store = IsolatedStorageFile.GetUserStoreForApplication())
			{
				if (!store.FileExists(fileName)) return null;
				using (var stream = store.OpenFile(fileName, FileMode.Open, FileAccess.Read))
				{
					return new DataContractSerializer(type).ReadObject(stream);
				}
			}
		}

		public static void SaveObject(string fileName, object obj, FileMode mode)
		{
			if (!SaveStringToFile(Serialize(obj), fileName, mode))
			{
				throw new IOException("Cant save object to " + fileName);
			}
		}

		public static string Serialize(object obj)
		{
			using (var stream = new MemoryStream())
			{
				new DataContractSerializer(obj.GetType()).WriteObject(stream, obj);
				// The serializer writes UTF-8 by default, so decoding as UTF-8 gives text that
				// SaveStringToFile encodes back to the same bytes.
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		public static void SavePersistenceFields()
		{
			// Create replaces any earlier file with the fields as they stand at this call.
			SaveObject(PersistenceFieldsFileName, Engine.PersistenceFields, FileMode.Create);
		}

		public static void DeletePersistenceFields()
		{
			DeleteFile(PersistenceFieldsFileName);
		}
	}
}
