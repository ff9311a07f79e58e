// Stand-in for the game's content server: lists and serves the content packages made from the project's package folders.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text.Json.Nodes;

namespace RobinGameServer
{
    /// <summary>
    /// Each folder under "Packages" beside the program is a package: its download is a zip holding one
    /// "&lt;name&gt;.assetBundle", itself a zip of the folder's files (the engine stand-in's bundle). Made once, with
    /// the files' times, so that the same folder gives the same crc.
    /// </summary>
    public class Packages
    {
        private readonly Dictionary<string, byte[]> m_zips = new Dictionary<string, byte[]>();
        private readonly JsonArray m_list = new JsonArray();

        public Packages(string folder, string url)
        {
            foreach (string package in Directory.Exists(folder) ? Directory.GetDirectories(folder) : new string[0])
            {
                string name = Path.GetFileName(package);
                DateTime changeTime = DateTime.MinValue;
                MemoryStream bundle = new MemoryStream();
                using (ZipArchive zip = new ZipArchive(bundle, ZipArchiveMode.Create, true))
                {
                    foreach (string file in Directory.GetFiles(package, "*", SearchOption.AllDirectories))
                    {
                        DateTime time = File.GetLastWriteTimeUtc(file);
                        changeTime = time > changeTime ? time : changeTime;
                        ZipArchiveEntry entry = zip.CreateEntry(Path.GetRelativePath(package, file).Replace('\\', '/'));
                        entry.LastWriteTime = time;
                        using (Stream stream = entry.Open())
                        {
                            stream.Write(File.ReadAllBytes(file));
                        }
                    }
                }
                MemoryStream download = new MemoryStream();
                using (ZipArchive zip = new ZipArchive(download, ZipArchiveMode.Create, true))
                {
                    ZipArchiveEntry entry = zip.CreateEntry(name + ".assetBundle");
                    entry.LastWriteTime = changeTime;
                    using (Stream stream = entry.Open())
                    {
                        stream.Write(bundle.ToArray());
                    }
                }
                m_zips[name] = download.ToArray();
                m_list.Add(new JsonObject
                {
                    ["name"] = name,
                    ["version"] = 1,
                    ["crc"] = Convert.ToHexString(SHA256.HashData(m_zips[name]), 0, 4),
                    ["changeTime"] = changeTime.ToString("yyyyMMddHHmmss"),
                    ["url"] = url + "package/" + name + ".zip",
                });
            }
        }

        /// <summary>The "resources" of the resourceList answer.</summary>
        public JsonArray List()
        {
            return (JsonArray)m_list.DeepClone();
        }

        /// <summary>The download at a package's url path ("package/&lt;name&gt;.zip"), or null.</summary>
        public byte[] Zip(string path)
        {
            byte[] zip;
            return path.StartsWith("/package/") && m_zips.TryGetValue(Path.GetFileNameWithoutExtension(path), out zip) ? zip : null;
        }
    }
}
