/*
 * Holds the app's persistent JSON record in one static node, kept in the file "data.bin" as text
 * encrypted through CAES256. load returns the node already in memory; otherwise it reads and
 * decrypts the file, and creates the file first when it is missing. save writes the whole node
 * back.
 */
using UnityEngine;

using System.Runtime.Serialization.Formatters.Binary;

using System.Security.Cryptography;
using System;
using SimpleJSON;

namespace UniPlug
{
    public class CSaveData
    {
        /// <summary>
        /// Null until load succeeds; CCache reads and changes it directly and calls save
        /// afterwards.
        /// </summary>
        public static JSONNode data = null;
        public static JSONNode load()
        {
            if (data != null)
            {
                return data;
            }

            //then into the loadgame part
            //1. check data.bin
            string result = CFileManager.readStringFromFile("data.bin");
            if (result == null) // file not exist
            {
                data = create();
            }
            else
            {
                // decrypt
                string dataJsonString = CAES256.dec(result);
                // decrypt error
                try
                {
                    data = JSON.Parse(dataJsonString);
                }
                catch (System.Exception)
                {
                    CUniPlug.DebugLog("CSaveData::load() - databin is not null but parse error ...");
                    // data stays null, so the next load reads the file again.
                    return null;
                }
            }
            return data;
        }

        public static void save()
        {
            if (data != null)
            {
                // save to data.bin
                CFileManager.writeStringToFile(
                    CAES256.enc(data.ToString()), // enc
                    "data.bin"                              // path
                    );
            }
        }

        /// <summary>
        /// Writes a new file that holds only a "created" UTC time stamp, then reads it back through
        /// load so that data comes from the file.
        /// </summary>
        private static JSONNode create()
        {
            JSONClass tmp = new JSONClass();
            tmp["created"] = System.DateTime.UtcNow.ToString();
            CFileManager.writeStringToFile(
                CAES256.enc(tmp.ToString()),
                "data.bin"
                );
            return load();
        }

    }
}
