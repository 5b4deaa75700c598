/*
 * Stores and loads SaveGame objects in Steam Remote Storage, turning them into bytes with
 * BinaryFormatter and VersionDeserializationBinder. Save slots are named SAVEGAME_DEFAULT_NAME
 * plus a slot number from 1 to 4 plus the current product's abbreviation. Writing calls
 * OnBeforeSerialize before serializing, and reading calls OnAfterDeserialize after deserializing.
 * Most entry points check SteamManager.Initialized first and return null, false, 0 or nothing when
 * Steam is not running. Deleting a file both forgets and deletes it, and bulk deletes route
 * through DeleteSavegame.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Orwell.Saving
{
    public static class SteamCloudReadWrite
    {
        /// <summary>
        /// Does nothing when the session is null or Steam is not initialized.
        /// </summary>
        public static void WriteSessionToSteamFolder(SaveGame session, string savegameName)
        {
            if (session == null) return;

            if (SteamManager.Initialized)
            {
                // Must run before ObjectToByteArray so the state it prepares is captured in the
                // bytes.
                session.OnBeforeSerialize();

                byte[] currentSession = ObjectToByteArray(session);

                if (Steamworks.SteamRemoteStorage.FileWrite(savegameName, currentSession, currentSession.Length))
                    UnityEngine.Debug.Log("Savegame successfully written via steam io");
                else
                {
                    UnityEngine.Debug.LogError("Failed to write savegame via steam io");
                    int overallQuota;
                    int availableQuota;
                    // On a failed write the overall and available quota are logged to show whether
                    // storage space was the cause.
                    Steamworks.SteamRemoteStorage.GetQuota(out overallQuota, out availableQuota);
                    UnityEngine.Debug.LogError("Overall Quota: " + overallQuota + "; Available: " + availableQuota);
                }
            }
        }

        /// <summary>
        /// Returns null when Steam is not initialized, the file is absent, or deserialization
        /// throws. If the cast yields null, the OnAfterDeserialize call throws and is caught, so
        /// that case also returns null.
        /// </summary>
        public static SaveGame ReadSteamSavegame(string savegameName)
        {
            if (SteamManager.Initialized && Steamworks.SteamRemoteStorage.FileExists(savegameName))
            {
                int size = Steamworks.SteamRemoteStorage.GetFileSize(savegameName);
                // The buffer is sized from GetFileSize so FileRead reads the whole file.
                byte[] sessionBytes = new byte[size];
                Steamworks.SteamRemoteStorage.FileRead(savegameName, sessionBytes, size);

                try
                {
                    SaveGame session = SteamCloudReadWrite.ByteArrayToObject(sessionBytes) as SaveGame;
                    session.OnAfterDeserialize();

                    UnityEngine.Debug.Log("Savegame read from steam cloud");
                    return session;
                }
                catch (Exception ex)
                {
                    UnityEngine.Debug.LogError(ex);
                    return null;
                }
            }
            else return null;
        }

        /// <summary>
        /// Checks whether any of the four slot files exists rather than the named file. Returns 0
        /// when none exists.
        /// </summary>
        public static long GetSavegameTimestamp(string savegameName)
        {
            if (SteamCloudReadWrite.CloudSavegameExists())
            {
                return Steamworks.SteamRemoteStorage.GetFileTimestamp(savegameName);
            }
            return 0;
        }

        /// <summary>
        /// True only when cloud storage is enabled for both the user's account and this app.
        /// </summary>
        public static bool SteamCloudIsEnabled()
        {
            if (SteamManager.Initialized)
                return Steamworks.SteamRemoteStorage.IsCloudEnabledForAccount() && Steamworks.SteamRemoteStorage.IsCloudEnabledForApp();
            else
                return false;
        }

        public static bool CloudSavegameExists()
        {
            if (!SteamManager.Initialized) return false;

            // Slot names are built as, for example, i=0 giving SAVEGAME_DEFAULT_NAME + "1" +
            // abbreviation. Returns at the first slot found.
            for (int i = 0; i < 4; i++)
            {
                if (Steamworks.SteamRemoteStorage.FileExists(SaveGameManager.SAVEGAME_DEFAULT_NAME + (i + 1) + ProductManager.CurrentProduct.SAVEGAME_ABBREVIATION))
                {
                    return true;
                }
            }
            return false;
        }

        public static Dictionary<string, int> GetAllFileInfosStoredInCloud()
        {
            int counter = 0;
            int fileSize = 0;
            Dictionary<string, int> fileInfos = new Dictionary<string, int>();

            // Walks file indices from 0 until an empty name comes back. Each index is queried
            // twice: once to test for the end, once to take the name and size. Dictionary.Add
            // throws if the same name appears twice.
            while (Steamworks.SteamRemoteStorage.GetFileNameAndSize(counter, out fileSize) != String.Empty)
            {
                string fileName = Steamworks.SteamRemoteStorage.GetFileNameAndSize(counter, out fileSize);
                fileInfos.Add(fileName, fileSize);
                counter++;
            }

            return fileInfos;
        }

        public static List<SaveGame> GetAllProfileSaveGames()
        {
            List<SaveGame> savegames = new List<SaveGame>();
            // Reads slots 1 to 4 in order and skips unreadable ones. The list can hold 0 to 4
            // entries, and its index need not match the slot number.
            for (int i = 0; i < 4; i++)
            {
                string savegameName = SaveGameManager.SAVEGAME_DEFAULT_NAME + (i + 1) + ProductManager.CurrentProduct.SAVEGAME_ABBREVIATION;
                SaveGame savegame = ReadSteamSavegame(savegameName);
                if (savegame != null)
                {
                    savegames.Add(savegame);
                }
            }
            return savegames;
        }

        public static object ByteArrayToObject(byte[] bytes)
        {
            BinaryFormatter formatter = new BinaryFormatter();
            // The binder remaps stored type names onto the running assembly when deserializing.
            formatter.Binder = new VersionDeserializationBinder();
            object sessionObject = null;
            using (MemoryStream memStream = new MemoryStream(bytes))
            {
                sessionObject = formatter.Deserialize(memStream);
            }
            return sessionObject;
        }

        public static byte[] ObjectToByteArray(object obj)
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new VersionDeserializationBinder();
            using (MemoryStream memoryStream = new MemoryStream())
            {
                formatter.Serialize(memoryStream, obj);
                return memoryStream.ToArray();
            }
        }

        public static void DeleteSavegame(string savegameName, bool addAbbreviation = true)
        {
            if (SteamManager.Initialized)
            {
                // Pass false when the name already carries its abbreviation.
                if (addAbbreviation)
                    savegameName += ProductManager.CurrentProduct.SAVEGAME_ABBREVIATION;
                
                bool forgotten = Steamworks.SteamRemoteStorage.FileForget(savegameName);
                bool deleted = Steamworks.SteamRemoteStorage.FileDelete(savegameName);
                // Both results are logged, since either call can fail on its own.
                UnityEngine.Debug.LogWarningFormat("File \"{0}\" was forgotten: {1}; was deleted: {2}",savegameName, forgotten, deleted);
            }
        }

        public static void DeleteAllCloudFiles()
        {
            if (SteamManager.Initialized)
            {
                int counter = 0;
                int fileSize = 0;
                List<string> filenames = new List<string>();
                string filename;
                // Names are gathered first and deleted afterwards, so the index walk over the file
                // list is not mixed with deletions. The do-while stops at the first null or empty
                // name.
                do
                {
                    filename = Steamworks.SteamRemoteStorage.GetFileNameAndSize(counter, out fileSize);
                    if (!String.IsNullOrEmpty(filename))
                    {
                        filenames.Add(filename);
                    }
                    counter++;
                } while (!String.IsNullOrEmpty(filename));

                for (int i = 0; i < filenames.Count; i++)
                {
                    // Names from storage are already complete, so no abbreviation is appended.
                    DeleteSavegame(filenames[i], addAbbreviation: false);
                }
            }
        }

        public static void DeleteLastExistingProfile()
        {
            if (SteamManager.Initialized)
            {
                // Counts down from slot 4 and deletes only the highest-numbered slot that exists.
                // The name is passed without the abbreviation because DeleteSavegame appends it.
                for (int i = 4; i > 0; i--)
                {
                    string saveGameName = SaveGameManager.SAVEGAME_DEFAULT_NAME + i;
                    if (Steamworks.SteamRemoteStorage.FileExists(saveGameName + ProductManager.CurrentProduct.SAVEGAME_ABBREVIATION))
                    {
                        DeleteSavegame(saveGameName);
                        return;
                    }
                }
            }
        }

    }

    public sealed class VersionDeserializationBinder : SerializationBinder
    {
        /// <summary>
        /// When both names are present, the recorded assembly name is replaced with the executing
        /// assembly's full name, so types resolve against the running code whatever assembly was
        /// recorded. Returns null if either name is empty or Type.GetType finds no match.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (!string.IsNullOrEmpty(assemblyName) && !string.IsNullOrEmpty(typeName))
            {
                Type typeToDeserialize = null;

                assemblyName = System.Reflection.Assembly.GetExecutingAssembly().FullName;

                typeToDeserialize = Type.GetType(String.Format("{0}, {1}", typeName, assemblyName));

                return typeToDeserialize;
            }

            return null;
        }
    }
}
