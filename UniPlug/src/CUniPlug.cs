/*
 * Provides one persistent MonoBehaviour that bridges Unity code to an Android Java class and to a
 * native unzip routine, plus logging and scene search helpers. A call such as getMemoryInfo stores
 * its handler, and request sends a JSON text with "action" and optional "data" to the Java side's
 * static execute method. A reply arrives as a JSON string in onUniPlugResponse, which picks a
 * parser by its "action" value. The parser reads "code" and, when it is 0, the "result" fields,
 * then calls the stored handler. Init must run before any request, since Init is what creates the
 * Java class object.
 */
#region using

using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Security.Cryptography;
using UnityEngine;

using SimpleJSON;
using UniPlug.Asset;

using ICSharpCode.SharpZipLib.Zip;

#endregion

namespace UniPlug
{
    public class CUniPlug : MonoBehaviour
    {
        #region ResponseHandler

        /// <summary>
        /// Callback shapes for the replies: code 0 means the other values were read from the reply,
        /// and any other code leaves them 0 or null.
        /// </summary>
        public class ResponseHandler
        {
            public delegate void onGetMemoryInfo(int code, uint total, uint free, uint used);
            public delegate void onGetLocaleInfo(int code, int country_code_num, string country_code, string country, string language_code, string language);
            public delegate void onAlert();
            public delegate void onGetAvailableStorageSize(int code, ulong free);
        }

        #endregion

        #region Action

        /// <summary>
        /// The same strings serve as JSON keys and action names in request, and as the values that
        /// onUniPlugResponse compares against.
        /// </summary>
        public class Action
        {
            public static string action { get { return "action"; } }
            public static string data { get { return "data"; } }

            public static string getMemoryInfo { get { return "getMemoryInfo"; } }
            public static string getLocaleInfo { get { return "getLocaleInfo"; } }
            public static string getAvailableStorageSize { get { return "getAvailableStorageSize"; } }

            public static string cashslideAppFirstLaunched { get { return "cashslideAppFirstLaunched"; } }
            public static string cashslideMissionCompleted { get { return "cashslideMissionCompleted"; } }

            public static string alert { get { return "alert"; } }
        }

        #endregion

        /// <summary>
        /// Created once by Init; while it is null, request only logs and sends nothing.
        /// </summary>
        private AndroidJavaClass uniplug = null;
        private static CUniPlug _instance;

        public AssetBundleManager assetBundleManager;
        public CBaseSceneManager sceneManager;
        public CWeb web;

        public enum DEBUGGER
        {
            ON,
            OFF
        }

        public static DEBUGGER debug_level = DEBUGGER.OFF;

        /// <summary>
        /// Looks for an existing CUniPlug in the scene before creating a new "UniPlug" object, and
        /// only a newly created one gets its AssetBundleManager and CWeb here. Whenever the cached
        /// reference is empty or its object destroyed, the instance is marked uninitialized and
        /// kept across scene loads, so Init has to run again after that.
        /// </summary>
        public static CUniPlug Instance
        {
            get
            {
                // Make sure only one instance is accessed
                if (!_instance)
                {
                    _instance = FindObjectOfType(typeof(CUniPlug)) as CUniPlug;

                    if (!_instance)
                    {
                        _instance = (new GameObject("UniPlug")).AddComponent(typeof(CUniPlug)) as CUniPlug;
                        if (_instance.assetBundleManager == null)
                        {
                            _instance.assetBundleManager = new AssetBundleManager();
                        }
                        if (_instance.web == null)
                        {
                            _instance.web = new CWeb();
                        }
                        _instance.web.Resume();
                    }

                    if (_instance.gameObject.GetComponent<CUniPlug>() == null)
                    {
                        _instance.gameObject.AddComponent<CUniPlug>();
                    }

                    _instance.m_bInitialized = false;
                    DontDestroyOnLoad(_instance);
                }
                return _instance;
            }
        }

        /// <summary>
        /// Shared last step of both public overloads; the Java class object is made only once per
        /// instance.
        /// </summary>
        private void Init()
        {
            if (m_bInitialized)
            {
                return;
            }

            if (uniplug == null)
            {
                uniplug = new AndroidJavaClass("kr.selvotro.uniplug.UniPlug");
            }

            m_bInitialized = true;
        }

        private bool m_bInitialized = false;
        public string m_adxTrackingClientId = null;

        // Call At The Very First
        public void Init( string cryptionKey )
        {
            if (m_bInitialized)
            {
                return;
            }

            CAES256.Init( cryptionKey );

            Init();
        }

        /// <summary>
        /// Sends the tracking app-open and "Launch" events before setting the key. Like the other
        /// overload, it does nothing once Init has completed.
        /// </summary>
        public void Init( string cryptionKey, string adxTrackingClientId, string adxAppleId ){

            if (m_bInitialized)
            {
                return;
            }

            m_adxTrackingClientId = adxTrackingClientId;
            AdXTracking.reportAppOpen(m_adxTrackingClientId, adxAppleId);
            AdXTracking.SendAdXEvent(m_adxTrackingClientId, "Launch", string.Empty, string.Empty);

            CAES256.Init( cryptionKey );

            Init();
        }

        /// <summary>
        /// Uses the client id stored by the three-argument Init; after the one-argument Init that
        /// id is null.
        /// </summary>
        public void AdxTrackingEvent( string key, string value = "", string currency = "" )
        {
            AdXTracking.SendAdXEvent(m_adxTrackingClientId, key, value, currency);
        }

        /// <summary>
        /// Suspends the web component while the app is paused and resumes it when the app returns.
        /// </summary>
        void OnApplicationPause(bool paused)
        {
            if (paused && web != null)
            {
                web.Suspend();
            }
            else if (!paused && web != null)
            {
                web.Resume();
            }
        }

        /// <summary>
        /// Builds {"action": action, "data": parsed data}, and null or empty data leaves out the
        /// "data" key. The data text is parsed here, so callers must pass valid JSON text.
        /// </summary>
        private void request(string action, string jsonstringdata)
        {
            JSONClass getdata = new JSONClass();
            getdata[CUniPlug.Action.action] = action;

            if (!string.IsNullOrEmpty(jsonstringdata))
            {
                getdata[CUniPlug.Action.data] = JSON.Parse(jsonstringdata);
            }

            if (uniplug == null)
            {
                DebugLog("uniplug is null");
                return;
            }

            uniplug.CallStatic("execute", getdata.ToString());
        }

        /// <summary>
        /// Dispatches on the "action" value; an action with no branch, such as the cashslide ones,
        /// is ignored.
        /// </summary>
        private void onUniPlugResponse(string result)
        {
            JSONNode json = JSON.Parse(result);
            string action = json[CUniPlug.Action.action];

            if (action.Equals(CUniPlug.Action.getMemoryInfo))
            {
                onGetMemoryInfo(json);
            }
            else if (action.Equals(CUniPlug.Action.getLocaleInfo))
            {
                onGetLocaleInfo(json);
            }
            else if (action.Equals(CUniPlug.Action.getAvailableStorageSize))
            {
                onGetAvailableStorageSize(json);
            }
            else if (action.Equals(CUniPlug.Action.alert))
            {
                if (onAlert != null)
                {
                    onAlert();
                }
            }
        }

        #region getMemoryInfo

        private UniPlug.CUniPlug.ResponseHandler.onGetMemoryInfo getMemoryInfoResponseHandler = null;

        public void getMemoryInfo(UniPlug.CUniPlug.ResponseHandler.onGetMemoryInfo handler)
        {
            getMemoryInfoResponseHandler = handler;
            request(CUniPlug.Action.getMemoryInfo, null);
        }

        /// <summary>
        /// With a non-zero code the handler gets the code and three zeros. Handlers are not cleared
        /// after use, so every later memory reply also reaches the last handler given.
        /// </summary>
        public void onGetMemoryInfo(JSONNode json)
        {
            uint total = 0, free = 0, used = 0;
            int code = json["code"].AsInt;
            if (code == 0)
            {
                total = json["result"]["total"].AsUInt32;
                free = json["result"]["free"].AsUInt32;
                used = json["result"]["used"].AsUInt32;
            }

            if (getMemoryInfoResponseHandler != null)
            {
                getMemoryInfoResponseHandler(code, total, free, used);
            }
        }

        #endregion

        #region getLocaleInfo

        private UniPlug.CUniPlug.ResponseHandler.onGetLocaleInfo getLocaleInfoResponseHandler = null;

        public void getLocaleInfo(UniPlug.CUniPlug.ResponseHandler.onGetLocaleInfo handler)
        {
            getLocaleInfoResponseHandler = handler;
            request(CUniPlug.Action.getLocaleInfo, null);
        }

        /// <summary>
        /// Reads keys that contain spaces, such as "country code"; with a non-zero code the handler
        /// gets 0 and four nulls.
        /// </summary>
        public void onGetLocaleInfo(JSONNode json)
        {
            int code = json["code"].AsInt, country_code_num = 0;
            string country_code = null, country = null, language_code = null, language = null;
            if (code == 0)
            {
                country_code = json["result"]["country code"];
                country_code_num = json["result"]["country code num"].AsInt;
                country = json["result"]["country"];
                language_code = json["result"]["language code"];
                language = json["result"]["language"];
            }

            if (getLocaleInfoResponseHandler != null)
            {
                getLocaleInfoResponseHandler(code, country_code_num, country_code, country, language_code, language);
            }
        }

        #endregion

        #region alert

        private UniPlug.CUniPlug.ResponseHandler.onAlert onAlert;

        /// <summary>
        /// Quotes and backslashes in title, message and ok are escaped before they are put into
        /// the JSON text that request parses.
        /// </summary>
        public void alert(string title, string message, string ok, UniPlug.CUniPlug.ResponseHandler.onAlert handler)
        {
            onAlert = handler;

            String data = string.Empty;
            data += "{\"title\":\"" + EscapeJsonText(title) + "\",";
            data += "\"message\":\"" + EscapeJsonText(message) + "\",";
            data += "\"ok\":\"" + EscapeJsonText(ok) + "\"}";

            request(CUniPlug.Action.alert, data);
        }

        /// <summary>
        /// Backslashes are doubled before quotes are escaped; in the other order, the backslash
        /// added before each quote would be doubled too. Example: a"b\c becomes a\"b\\c. Null
        /// becomes an empty string.
        /// </summary>
        private static string EscapeJsonText(string s)
        {
            if (s == null)
            {
                return string.Empty;
            }
            return s.Replace("\\", "\\\\").Replace("\"", "\\\"");
        }

        #endregion

        #region cashslideAppFirstLaunched

        /// <summary>
        /// Only sends the request: no handler is stored and onUniPlugResponse has no branch for
        /// this action.
        /// </summary>
        public void cashslideAppFirstLaunched(string APP_ID)
        {
            String data = string.Empty;
            data += "{\"APP_ID\":\"" + APP_ID + "\"}";
            request(CUniPlug.Action.cashslideAppFirstLaunched, data);
        }

        #endregion

        #region cashslideMissionCompleted

        /// <summary>
        /// Like cashslideAppFirstLaunched, this only sends the request.
        /// </summary>
        public void cashslideMissionCompleted(string APP_ID)
        {
            String data = string.Empty;
            data += "{\"APP_ID\":\"" + APP_ID + "\"}";
            request(CUniPlug.Action.cashslideMissionCompleted, data);
        }

        #endregion

        #region getAvailableDiskSize
        private UniPlug.CUniPlug.ResponseHandler.onGetAvailableStorageSize getAvailableStorageSizeHandler = null;

        /// <summary>
        /// The path goes under the key "absolutepath", and the reply's free value is read as a
        /// 64-bit unsigned number.
        /// </summary>
        public void getAvailableDiskSize(string absolutpath, UniPlug.CUniPlug.ResponseHandler.onGetAvailableStorageSize handler)
        {
            getAvailableStorageSizeHandler = handler;
            String data = string.Empty;
            data += "{\"absolutepath\":\"" + absolutpath + "\"}";
            request(CUniPlug.Action.getAvailableStorageSize, data);
        }

        public void onGetAvailableStorageSize(JSONNode json)
        {
            int code = json["code"].AsInt;
            ulong free = 0;
            if (code == 0)
            {
                free = json["result"]["free"].AsUInt64;
            }

            if (getAvailableStorageSizeHandler != null)
            {
                getAvailableStorageSizeHandler(code, free);
            }
        }

        #endregion

        #region Utitlity

        /// <summary>
        /// Native extractor from the "Robin" plug-in library; it takes the zip path and the output
        /// folder.
        /// </summary>
        [DllImport("Robin")]
        private static extern void Unzip(string src, string dst);

        /// <summary>
        /// Extraction happens inside the first step, so StartCoroutine returns only after it has
        /// finished. The method is an enumerator so that CCache can yield on it.
        /// </summary>
        public IEnumerator unzip(string zipfilepath, string outputdir)
        {
            Unzip(zipfilepath, outputdir);
            yield break;
        }

        /// <summary>
        /// Logs only when debug_level is ON. StackFrame(1) is the caller, so a call from
        /// CCache.write prints as "CCache::write -&gt; message".
        /// </summary>
        public static void DebugLog(string strLog)
        {
            if (DEBUGGER.ON != CUniPlug.debug_level)
            {
                return;
            }

            StackFrame frame = new StackFrame(1, true);
            UnityEngine.Debug.Log(string.Format("{0}::{1} -> {2}", frame.GetMethod().ReflectedType.Name, frame.GetMethod().Name, strLog));
        }

        public static void DebugLog(object obj)
        {
            if (DEBUGGER.ON != CUniPlug.debug_level)
            {
                return;
            }

            StackFrame frame = new StackFrame(1, true);
            UnityEngine.Debug.Log(string.Format("{0}::{1} -> {2}", frame.GetMethod().ReflectedType.Name, frame.GetMethod().Name, obj.ToString()));
        }

        /// <summary>
        /// Same caller prefix as DebugLog, but sent as a warning.
        /// </summary>
        public static void DebugLogWarning(string strLog)
        {
            if (DEBUGGER.ON != CUniPlug.debug_level)
            {
                return;
            }

            StackFrame frame = new StackFrame(1, true);
            UnityEngine.Debug.LogWarning(string.Format("{0}::{1} -> {2}", frame.GetMethod().ReflectedType.Name, frame.GetMethod().Name, strLog));
        }

        /// <summary>
        /// Same caller prefix as DebugLog, but sent as an error.
        /// </summary>
        public static void DebugLogError(string strLog)
        {
            if (DEBUGGER.ON != CUniPlug.debug_level)
            {
                return;
            }

            StackFrame frame = new StackFrame(1, true);
            UnityEngine.Debug.LogError(string.Format("{0}::{1} -> {2}", frame.GetMethod().ReflectedType.Name, frame.GetMethod().Name, strLog));
        }

        /// <summary>
        /// A false condition always throws, whatever debug_level is; only the error log depends on
        /// debug_level.
        /// </summary>
        public static void Assert(bool condition, string log)
        {
            if (!condition)
            {
                if (DEBUGGER.ON == CUniPlug.debug_level)
                {
                    StackFrame frame = new StackFrame(1, true);
                    UnityEngine.Debug.LogError(string.Format("{0}::{1} -> {2}", frame.GetMethod().ReflectedType.Name, frame.GetMethod().Name, log));
                }
                throw new System.Exception();
            }
        }

        /// <summary>
        /// ':' is accepted as a path separator, so "UI:Panel:Button" is looked up as
        /// "UI/Panel/Button" below parent. Returns null when nothing matches.
        /// </summary>
        public static GameObject FindObject(string path, GameObject parent)
        {
            path = path.Replace(':', '/');
            Transform find_trans;
            find_trans = parent.transform.Find(path);
            if (find_trans == null)
            {
                return null;
            }
            else
            {
                return find_trans.gameObject;
            }
        }
        /// <summary>
        /// Depth-first search: each child is compared by name, then its whole subtree is searched
        /// before the next sibling. The parent itself is never compared, and the first match found
        /// is returned.
        /// </summary>
        public static GameObject Find(string name, GameObject parent)
        {
            GameObject ret_val = null;

            for (int i = 0; i < parent.transform.childCount; i++)
            {
                if (parent.transform.GetChild(i).name == name)
                    return parent.transform.GetChild(i).gameObject;

                ret_val = Find(name, parent.transform.GetChild(i).gameObject);

                if (ret_val != null)
                {
                    return ret_val;
                }
            }

            return ret_val;

        }

        #endregion

        #region OnDestroy
        /// <summary>
        /// Drops the manager references; web is left as it is.
        /// </summary>
        void OnDestroy()
        {

            sceneManager = null;
            assetBundleManager = null;
        }
        #endregion
    }
}
