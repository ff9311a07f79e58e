/*
 * Keeps downloaded asset bundles in a "cached" folder beside the app's persistent data folder and
 * records each one (filename, version, crc, changeTime, size) in the "cached" array of
 * CSaveData.data. A download round starts with startUnzip, which resets the shared queue and
 * starts the worker coroutine. Each write then stores a zip and queues an element, enqFinish
 * queues an end marker, and isUnzipDone polls until every queued element is done. The worker takes
 * elements in list order, extracts each zip, replaces its record, saves and reports through the
 * callback. isCached, remove, clear, read and bundle then work on the extracted .assetBundle files
 * and their records.
 */
#region using

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using System.Security.Cryptography;
using ICSharpCode.SharpZipLib.Zip;
using SimpleJSON;

#endregion

namespace UniPlug
{
    public class CCache
    {
        #region Variables
        /// <summary>
        /// Set on the first cachedPath call and reused after that; the folder is created only at
        /// that point.
        /// </summary>
        private static string m_cachedPath = null;
        public delegate void unzipresult(bool result, UnzipElement element);
        /// <summary>
        /// The worker calls this once per processed file: with true after the record is saved, or
        /// with false when no extracted file appears.
        /// </summary>
        private static unzipresult onUnzipResult = null;
        /// <summary>
        /// Number of files expected in the current round; isUnzipDone waits for total + 1 entries,
        /// the extra one being the end marker from enqFinish.
        /// </summary>
        private static int total = 0;
        /// <summary>
        /// Queue shared by write, enqFinish, the worker and isUnzipDone; it is null before
        /// startUnzip and again after isUnzipDone finishes a round.
        /// </summary>
        private static List<UnzipElement> unzipList = null;
        /// <summary>
        /// The worker sets this when it starts; a write failure or a finished round sets it false,
        /// which makes the worker leave its loop at its next check.
        /// </summary>
        private static bool runUnzipThread = false;
        /// <summary>
        /// Its length decides how many workers startUnzip launches; with one slot, elements are
        /// extracted one at a time in list order.
        /// </summary>
        private static Coroutine[] coroutines = new Coroutine[1];

        /// <summary>
        /// One queued file; unzipState is 0 when queued, 1 once the worker claims it, 2 when done
        /// and 3 after a failed extraction.
        /// </summary>
        public class UnzipElement
        {
            public string filename;
            public int version;
            public string crc;
            public string changeTime;
            public int unzipState = 0;

            public UnzipElement(string filename, int version, string crc, string changeTime)
            {
                this.filename = filename;
                this.version = version;
                this.crc = crc;
                this.changeTime = changeTime;
                this.unzipState = 0;
            }

            /// <summary>
            /// Resets every field to its empty value when the queue is torn down at the end of a
            /// round.
            /// </summary>
            public void Clear()
            {
                this.filename = null;
                this.version = 0;
                this.crc = null;
                this.changeTime = null;
                this.unzipState = 0;
            }
        }
        #endregion

        /// <summary>
        /// The folder is a sibling of persistentDataPath: for "/x/y/files" the part after the last
        /// '/' is cut and "/cached" is added, giving "/x/y/cached". CreateDirectory does nothing
        /// when the folder already exists.
        /// </summary>
        public static string cachedPath()
        {
            if (m_cachedPath == null)
            {
                m_cachedPath = Application.persistentDataPath;
                m_cachedPath = m_cachedPath.Substring(0, m_cachedPath.LastIndexOf('/'));
                m_cachedPath += "/cached";
                Directory.CreateDirectory(m_cachedPath);
            }
            return m_cachedPath;
        }

        /// <summary>
        /// It counts as cached only when the extracted file exists and its crc, changeTime and file
        /// length all equal the stored record. CSaveData.load must have run first so that
        /// CSaveData.data is set.
        /// </summary>
        public static bool isCached(string filename, int version, string crc, string changeTime)
        {
            if (CSaveData.data["cached"] != null)
            {
                foreach (JSONNode j in CSaveData.data["cached"].AsArray)
                {
                    if (j["filename"] != null && filename.Equals(j["filename"]))
                    {
                        FileInfo fi = new FileInfo(cachedPath() + "/" + filename + ".assetBundle");
                        if (fi != null && fi.Exists && crc.Equals(j["crc"]) && changeTime.Equals(j["changeTime"]) && fi.Length.Equals(j["size"].AsInt))
                        {
                            fi = null;
                            return true;
                        }
                        // A matching record that fails any check ends the search, so a later
                        // record with the same name is never looked at.
                        break;
                    }
                }
            }
            return false;
        }
        
        /// <summary>
        /// Deletes both files of every recorded package, then empties the list and saves. Files in
        /// the folder that have no record stay where they are.
        /// </summary>
        public static void clear()
        {
            if (CSaveData.data["cached"] != null)
            {
                foreach (JSONNode j in CSaveData.data["cached"].AsArray)
                {
                    FileInfo fi = new FileInfo(cachedPath() + "/" + (string)j["filename"] + ".assetBundle");
                    if (fi != null && fi.Exists)
                    {
                        File.Delete(cachedPath() + "/" + (string)j["filename"] + ".assetBundle");
                    }
                    fi = null;
                    fi = new FileInfo(cachedPath() + "/" + (string)j["filename"] + ".assetBundle.zip");
                    if (fi != null && fi.Exists)
                    {
                        File.Delete(cachedPath() + "/" + (string)j["filename"] + ".assetBundle.zip");
                    }
                    fi = null;
                }
            }
            // This runs even when there was no list, so afterwards the record always holds an
            // empty "cached" array.
            CSaveData.data["cached"] = new JSONArray();
            CSaveData.save(); //save
        }

        /// <summary>
        /// Deletes the extracted file and the zip only when a record with that filename exists,
        /// then drops that record and saves. A name with no record leaves any files on disk
        /// untouched.
        /// </summary>
        public static void remove(string filename)
        {
            if (CSaveData.data["cached"] != null)
            {
                foreach (JSONNode j in CSaveData.data["cached"].AsArray)
                {
                    if (j["filename"] != null && filename.Equals(j["filename"]))
                    {
                        FileInfo fi = new FileInfo(cachedPath() + "/" + filename + ".assetBundle");
                        if (fi != null && fi.Exists)
                        {
                            File.Delete(cachedPath() + "/" + filename + ".assetBundle");
                            fi = null;
                        }
                        fi = new FileInfo(cachedPath() + "/" + filename + ".assetBundle.zip");
                        if (fi != null && fi.Exists)
                        {
                            File.Delete(cachedPath() + "/" + filename + ".assetBundle.zip");
                            fi = null;
                        }
                        CSaveData.data["cached"].Remove(j);
                        CSaveData.save(); //save
                        // Leaves the loop right after the array has changed, before the
                        // enumeration moves on.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Stores the downloaded zip as "&lt;filename&gt;.assetBundle.zip" and queues it for the
        /// worker; startUnzip must have run so the queue exists. Only IOException is caught: it is
        /// logged, the worker is told to stop, and false is returned without queuing. Any other
        /// exception leaves the method.
        /// </summary>
        public static bool write(string filename, int version, string crc, string changeTime, byte[] data)
        {
            try
            {
                File.WriteAllBytes(cachedPath() + "/" + filename + ".assetBundle.zip", data);
            }
            catch (IOException e)
            {
                CUniPlug.DebugLog("(" + filename + "," + version + "," + crc + "," + changeTime + ")" + " : write exception : " + e.Message);
                runUnzipThread = false;
                return false;
            }

            // The new element starts in state 0, so the worker's next scan claims it.
            unzipList.Add(new UnzipElement(filename, version, crc, changeTime));
            return true;
        }

        /// <summary>
        /// Checks every 0.01 s. Nothing is counted until the queue holds total + 1 entries; after
        /// that, a single state-3 element ends the wait at once and leaves the queue and the worker
        /// flag as they are. Example: with total 3, the round is over only when 4 entries, the
        /// marker included, are in state 2.
        /// </summary>
        public static IEnumerator isUnzipDone()
        {
            // foreach coroutine is over
            bool unzipping = true;
            while (unzipping)
            {
                yield return new WaitForSeconds(0.01f);
                if ((total + 1) == unzipList.Count)
                {
                    // count all coroutines  unzipState
                    int cnt = 0;
                    foreach (UnzipElement element in unzipList)
                    {
                        if( element.unzipState == 3 )
                        {
                            // zip error
                            yield break;
                        }
                        else if (element.unzipState == 2 )
                        {
                            cnt++;
                        }
                    }
                    
                    if(cnt == (total+1))
                    {
                        CUniPlug.DebugLog("all done ...");
                        unzipping = false;
                    }
                }
            }
            // delete unzip thread if exist

            if (runUnzipThread)
            {
                // Clearing the flag first makes a worker that is still looping end at its next
                // check. The queue is then emptied and set to null, so a new round needs
                // startUnzip again.
                runUnzipThread = false;
                if (unzipList != null)
                {
                    // delete list
                    if (unzipList.Count > 0)
                    {
                        for (int i = 0; i < unzipList.Count; i++)
                        {
                            unzipList[i].Clear();
                            unzipList[i] = null;
                        }
                    }
                    unzipList.Clear();
                    unzipList = null;
                }
            }

            yield break;
        }

        /// <summary>
        /// Begins a round: it resets the expected count, stores the callback and replaces the queue
        /// with an empty one before starting the workers. Unity runs each started coroutine up to
        /// its first yield right away, so runUnzipThread is already true when this returns, which
        /// enqFinish depends on.
        /// </summary>
        public static void startUnzip(int filecount, unzipresult onUnzipResult)
        {
            total = filecount;
            CCache.onUnzipResult = onUnzipResult;
            unzipList = new List<UnzipElement>();
            for (int i = 0; i < coroutines.Length; i++)
            {
                coroutines[i] = CUniPlug.Instance.StartCoroutine(UnzipThread());
            }
        }

        /// <summary>
        /// On each pass the worker claims the first element still in state 0 by setting it to 1, so
        /// no element is taken twice. When there is no unclaimed element or the queue is empty it
        /// waits one second, and a null queue means the round was torn down, so it ends.
        /// </summary>
        private static IEnumerator UnzipThread()
        {
            // coroutine running
            runUnzipThread = true;
            UnzipElement element = null;
            bool result = false;

            // unzipping one file
            while (runUnzipThread)
            {
                // if deleted
                if (unzipList == null)
                {
                    if (element != null)
                    {
                        element.Clear();
                        element = null;
                    }
                    yield break;
                }

                if (unzipList.Count > 0)
                {
                    result = false;
                    element = null;

                    for (int i = 0; i < unzipList.Count; i++)
                    {
                        if (unzipList[i] != null && unzipList[i].unzipState == 0) // not started
                        {
                            unzipList[i].unzipState = 1; // unzip start
                            element = unzipList[i];
                            break;
                        }
                    }

                    // if deleted
                    if (element == null)
                    {
                        // Every entry is already claimed or done; wait for write or enqFinish to
                        // add more.
                        yield return new WaitForSeconds(1.0f);
                        continue;
                    }

                    // Elements are claimed in list order, so the worker reaches the marker only
                    // after every element queued before it has been handled.
                    if (element.filename.Equals("unzipFinish"))
                    {
                        CUniPlug.DebugLog("element is unzip finished");
                        element.unzipState = 2;
                        yield break;
                    }

                    // unzip
                    yield return CUniPlug.Instance.StartCoroutine(CUniPlug.Instance.unzip(cachedPath() + "/" + element.filename + ".assetBundle.zip", cachedPath()));
                    // The zip is deleted whether or not extraction worked.
                    File.Delete(cachedPath() + "/" + element.filename + ".assetBundle.zip");

                    // remove data if exist
                    foreach (JSONNode j in CSaveData.data["cached"].AsArray)
                    {
                        // The old record for this name is dropped before the result is known; if
                        // extraction fails below, it stays dropped in memory and no save runs.
                        if (j["filename"] != null && element.filename.Equals(j["filename"]))
                        {
                            CSaveData.data["cached"].AsArray.Remove(j);
                            break;
                        }
                    }

                    JSONClass new_cached_data = new JSONClass();
                    new_cached_data["filename"] = element.filename;
                    new_cached_data["version"].AsInt = element.version;
                    new_cached_data["crc"] = element.crc;
                    new_cached_data["changeTime"] = element.changeTime;

                    // Success is judged only by whether "<filename>.assetBundle" now exists. Its
                    // length is stored as the size that isCached compares later.
                    FileInfo fi = new FileInfo(cachedPath() + "/" + element.filename + ".assetBundle");
                    if (fi != null && fi.Exists)
                    {
                        new_cached_data["size"].AsInt = (int)fi.Length;
                        result = true;
                    }
                    else
                    {
                        CUniPlug.DebugLog("(" + element.filename + ", " + element.version + ") create or unzip failed");
                        //unzip failed!
                        if (onUnzipResult != null)
                        { onUnzipResult(false, element); }
                        element.unzipState = 3; // error
                        // Ends the worker, so no later element in the list is unzipped.
                        yield break;
                    }

                    // unzip done success
                    CUniPlug.DebugLog("(" + element.filename + ", " + element.version + ") unzipped");
                    // Saving after each file keeps the stored list current even if a later file
                    // fails.
                    CSaveData.data["cached"].Add(new_cached_data);

                    CSaveData.save();

                    if (onUnzipResult != null)
                        onUnzipResult(result, element); // when finished => it map the data
                    // State 2 is what isUnzipDone counts toward total + 1.
                    element.unzipState = 2; // unzip done success : 

                    yield return new WaitForSeconds(0.01f);
                }
                else
                {

                    yield return new WaitForSeconds(1.0f);
                }

            }

            // if deleted
            if (element != null)
            {
                element.Clear();
                element = null;
            }
        }

        /// <summary>
        /// Queues the end marker that isUnzipDone counts as its extra entry. It is added only while
        /// a round is running, and without it the round never completes.
        /// </summary>
        public static void enqFinish()
        {
            if (unzipList != null && runUnzipThread)
                unzipList.Add(new UnzipElement("unzipFinish", 0, null, null));
        }

        /// <summary>
        /// Returns the extracted bundle's bytes, or null after logging when reading fails for any
        /// reason.
        /// </summary>
        static private byte[] read(string filename)
        {
            byte[] result = null;
            try
            {
                result = File.ReadAllBytes(cachedPath() + "/" + filename + ".assetBundle");
            }
            catch (System.Exception e)
            {
                CUniPlug.DebugLog(filename + " read exception : " + e.Message);
            }
            return result;
        }

        /// <summary>
        /// Loads the extracted bundle by its path in the cache folder.
        /// </summary>
        public static AssetBundle bundle(string filename)
        {
            return AssetBundle.CreateFromFile(cachedPath() + "/" + filename + ".assetBundle");
        }
    }
}
