using System.IO;
using UnityEngine;

namespace UniPlug
{
    /// <summary>
    /// Text files under Application.persistentDataPath.
    /// </summary>
    public class CFileManager
    {
        /// <summary>
        /// Returns null when the file is not there or can't be read.
        /// </summary>
        public static string readStringFromFile(string filename)
        {
            string path = Application.persistentDataPath + "/" + filename;
            if (!File.Exists(path))
            {
                return null;
            }
            try
            {
                return File.ReadAllText(path);
            }
            catch (IOException e)
            {
                CUniPlug.DebugLog(filename + " read exception : " + e.Message);
                return null;
            }
        }

        public static void writeStringToFile(string text, string filename)
        {
            File.WriteAllText(Application.persistentDataPath + "/" + filename, text);
        }
    }
}
