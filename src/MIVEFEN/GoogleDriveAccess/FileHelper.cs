/*
 * Static file helpers for XML serialization with XmlSerializer and for plain text reads, writes,
 * backups and directory clearing. All XML readers go through GetFromXMLText and all writers
 * through XMLTextFromObject. The editor members are fixed versions that report not being in the
 * editor and do nothing.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace MIVEFEN.GoogleDriveAccess
{
    public class FileHelper
    {
        /// <summary>
        /// extraTypes lets the serializer handle derived types found in the XML; null builds a
        /// serializer for T alone.
        /// </summary>
        public static T GetFromXMLText<T>(string text, Type[] extraTypes = null)
        {
            T returnValue = default(T);
            using (StringReader stringReader = new StringReader(text))
            {
                XmlSerializer serializer = null;
                if (extraTypes != null)
                {
                    serializer = new XmlSerializer(typeof(T), extraTypes);
                }
                else
                {
                    serializer = new XmlSerializer(typeof(T));
                }

                returnValue = (T)serializer.Deserialize(stringReader);
            }

            return returnValue;
        }

        public static T GetFromXMLFile<T>(TextAsset file, Type[] extraTypes = null)
        {
            return GetFromXMLText<T>(file.text, extraTypes);
        }

        /// <summary>
        /// Reads the whole file as text first, then parses it the same way as GetFromXMLText.
        /// </summary>
        public static T GetFromXMLFile<T>(string filePath, Type[] extraTypes = null)
        {
            using (StreamReader reader = System.IO.File.OpenText(filePath))
            {
                return GetFromXMLText<T>(reader.ReadToEnd(), extraTypes);
            }
        }

        /// <summary>
        /// Output is indented one tab per level. The writer is closed before the StringWriter is
        /// read, so all buffered XML is included.
        /// </summary>
        public static string XMLTextFromObject<T>(T serializableObject, Type[] extraTypes = null)
        {
            string returnText = null;
            using (StringWriter stringWriter = new StringWriter())
            {
                XmlSerializer serializer = null;
                if (extraTypes != null)
                {
                    serializer = new XmlSerializer(typeof(T), extraTypes);
                }
                else
                {
                    serializer = new XmlSerializer(typeof(T));
                }
                XmlTextWriter xmlWriter = new XmlTextWriter(stringWriter);
                xmlWriter.Formatting = Formatting.Indented;
                xmlWriter.Indentation = 1;
                xmlWriter.IndentChar = '\t';
                serializer.Serialize(xmlWriter, serializableObject);
                xmlWriter.Close();
                returnText = stringWriter.ToString();
            }
            return returnText;
        }

        /// <summary>
        /// Creates a missing directory and an empty file first; the StreamWriter then overwrites
        /// the whole file.
        /// </summary>
        public static void XMLFileFromObject<T>(string path, T serializableObject, Type[] extraTypes = null)
        {
            DirectoryInfo directoryInfo = new DirectoryInfo(System.IO.Path.GetDirectoryName(path));
            if (!directoryInfo.Exists)
            {
                directoryInfo.Create();
            }
            if (!System.IO.File.Exists(path))
            {
                System.IO.File.Create(path).Dispose();
            }
            Debug.Log(GetTag() + "Saving at: " + path);
            using (StreamWriter stream = new StreamWriter(path))
            {
                stream.Write(XMLTextFromObject(serializableObject, extraTypes));
            }
        }

        /// <summary>
        /// CreateDirectory does nothing when the directory already exists, and any existing file
        /// content is replaced.
        /// </summary>
        public static void WriteAllText(string path, string text)
        {
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
            System.IO.File.WriteAllText(path, text);

            RefreshIfEditor();
        }

        public static string ReadAllText(string path)
        {
            return System.IO.File.ReadAllText(path);
        }

        public static bool DoesFileExist(string path)
        {
            return System.IO.File.Exists(path);
        }

        /// <summary>
        /// The backup sits next to the original with "_backup" before the extension, so
        /// "data/config.xml" is copied to "data/config_backup.xml", replacing any older backup. A
        /// missing source file does nothing.
        /// </summary>
        public static void BackupFile(string path)
        {
            if (System.IO.File.Exists(path))
            {
                string extension = System.IO.Path.GetExtension(path);
                string withoutExt = System.IO.Path.GetFileNameWithoutExtension(path);
                string directory = System.IO.Path.GetDirectoryName(path) ?? string.Empty;
                string backupPath = System.IO.Path.Combine(directory, withoutExt + "_backup" + extension);
                System.IO.File.Copy(path, backupPath, true);
            }
        }

        /// <summary>
        /// Deletes all files and, recursively, all subdirectories but keeps the directory itself;
        /// returns false if it does not exist.
        /// </summary>
        public static bool ClearDirectory(string path)
        {
            DirectoryInfo directory = new DirectoryInfo(path);
            if (directory.Exists)
            {
                foreach (FileInfo file in directory.GetFiles()) { file.Delete(); }

                foreach (DirectoryInfo subDirectory in directory.GetDirectories()) { subDirectory.Delete(true); }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Always logs a warning and returns an empty string.
        /// </summary>
        public static string GetEditorAssetPath(UnityEngine.Object asset)
        {
            Debug.LogWarning(GetTag() + "Attempting to get editor asset path outside of editor");
            return string.Empty;
        }

        public static bool IsEditor()
        {
            return false;
        }

        public static void RefreshIfEditor() { }

        public static void RefreshIfEditor(string assetPath) { }

        #region Utility
        public static string GetTag()
        {
            return "[FileManager] ";
        }
        #endregion
    }
}
