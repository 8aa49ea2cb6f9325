/*
 * Saves and restores the engine's model as a serialized file, together with a stored hash and an
 * encrypted client id. Saving writes a new file first and then swaps it in. Loading prefers that
 * new file when it is readable, so a save cut off before the swap still yields a model. Both save
 * and load run under Model.Lock.
 */
using System;
using System.IO;
using System.Xml;
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.Backend.Logger;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.Utils;

namespace BackendLibrary.Backend.EngineFolder.Storage
{
	public static class ModelCache
	{
		private const string ModelFileName = "model.txt";
		private const string ModelNewFileName = "model_new.txt";
		private const string ModelHashFileName = "header_address";

		public const string ClientIdFileName = "model_data";
		public const string ClientIdKeychainKey = "facebook_app_token";

		public static void SaveModel()
		{
			lock (Model.Lock)
			{
				// An incorrect model is not saved, so the files on disk keep the last correct one.
				if (!Model.IsModelCorrect(Engine.Model))
				{
					return;
				}

				Cache.SaveObject(ModelNewFileName, Engine.Model, FileMode.Create);
				Cache.SaveStringToFile(Engine.ModelHash, ModelHashFileName, FileMode.Create);

				// Runs only after both writes: the old model file is deleted and model_new.txt is
				// renamed to model.txt.
				CommitNewModelFile();
			}
		}

		public static void LoadModel()
		{
			lock (Model.Lock)
			{
				bool result = LoadModelFromFile(ModelNewFileName);
				if (result)
				{
					CommitNewModelFile();
				}
				else
				{
					result = LoadModelFromFile(ModelFileName);
				}
				if (!result)
				{
					throw new LpCantLoadFileException("Can't load model from file: " + ModelFileName + ". LoadModelFromFile() returned false.");
				}

				// A stored hash that differs from Engine.ModelHash raises the manual-modification
				// event, but the loaded model is still kept.
				var modelHash = Cache.LoadFileToString(ModelHashFileName);
				if (modelHash != Engine.ModelHash)
				{
					FailEventsHandler.OnModelInCacheWasModifiedManually();
				}
			}
		}

		/// <summary>
		/// Sets Engine.Model only when the file deserializes and passes IsModelCorrect; every
		/// failure returns false. XML errors log the last 500 characters, e.g. characters 1500 to
		/// 1999 of a 2000-character file.
		/// </summary>
		public static bool LoadModelFromFile(string filename)
		{
			if (!Cache.FileExists(filename))
			{
				return false;
			}

			try
			{
				var objectRaw = Cache.LoadObject(filename, typeof(Model));
				
				if (objectRaw == null)
				{
					LpLogger.LOG_E("Cant load model");
					return false;
				}
				var model = (Model)objectRaw;
				
				if(Model.IsModelCorrect(model))
				{
					Engine.Model = model;
					return true;
				}
				return false;
			}
			catch (XmlException e)
			{
				var modelFileString = Cache.LoadFileToString(filename);
				LpLogger.LOG_W("Cant load model from " + filename + Environment.NewLine + " Last part of xml: " + 
					Environment.NewLine + (modelFileString.Length > 500 ? modelFileString.Substring(modelFileString.Length - 500) : modelFileString), e);
				return false;
			}
			catch (Exception e)
			{
				LpLogger.LOG_W("Cant load model from " + filename, e);
				return false;
			}
		}

		private static void CommitNewModelFile()
		{
			if (Cache.FileExists(ModelFileName))
			{
				Cache.DeleteFile(ModelFileName);
			}
			Cache.MoveFile(ModelNewFileName, ModelFileName);
		}

		public static void DeleteModel()
		{
			Cache.DeleteFile(ModelFileName);
			Cache.DeleteFile(ModelNewFileName);
			Cache.DeleteFile(ModelHashFileName);
			Cache.DeleteFile("FirstLoadingCompleted");
		}

		/// <summary>
		/// Nothing is saved for an empty client id, which leaves any earlier saved value in place.
		/// </summary>
		public static void SaveClientId()
		{
			if (!string.IsNullOrEmpty(Engine.Model.ClientId))
			{
				string savedClientId = Crypto.LpEncryptString(Engine.Model.ClientId);

				Cache.SaveObject(ClientIdFileName, savedClientId, FileMode.Create);
			}
		}

		/// <summary>
		/// A stored value that is not a string reaches LpDecryptString as null.
		/// </summary>
		public static string GetLastClientId()
		{
			var objectRaw = Cache.LoadObject(ClientIdFileName, typeof(string));
			return Crypto.LpDecryptString(objectRaw as string);
		}

		public static void DeleteClientId()
		{
			Cache.DeleteFile(ClientIdFileName);
		}

		public static bool LastClientIdExist()
		{
			return Cache.FileExists(ClientIdFileName);
		}

		/// <summary>
		/// Keychain lookup has no storage behind it here: it reports no entry and returns an empty
		/// id.
		/// </summary>
		public static bool LastClientIdKeyChainExist()
		{
			return false;
		}

		public static string GetLastClientIdKeyChain()
		{
			return "";
		}
	}
}
