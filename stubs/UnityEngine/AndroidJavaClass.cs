// Stand-in for UnityEngine.AndroidJavaObject and UnityEngine.AndroidJavaClass (Unity engine), for running the game's scripts outside Unity.
using System;
using System.Globalization;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
	/// <summary>
	/// Stands in for the device's Java side. The UniPlug bridge's "execute" answers through
	/// SendMessage("onUniPlugResponse", reply) to the "UniPlug" object on the next frame, as UnitySendMessage does,
	/// with values read from this machine.
	/// </summary>
	public class AndroidJavaObject
	{
		private static readonly JsonSerializerOptions s_json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		internal readonly string m_className;

		/// <summary>
		/// Unity's AndroidJavaObject constructor is public and passes its extra arguments to a Java
		/// constructor; this one is internal, takes only the class name and creates no Java object.
		/// </summary>
		internal AndroidJavaObject(string className)
		{
			m_className = className;
		}

		public void CallStatic(string methodName, params object[] args)
		{
			// Unity calls the named Java static method; here no Java runs, only "execute" with one
			// string argument is handled, from this machine, and any other call only logs a
			// warning and returns.
			if (methodName != "execute" || args.Length != 1 || !(args[0] is string))
			{
				Debug.LogWarning("AndroidJavaObject: " + m_className + "." + methodName + " is not available here.");
				return;
			}
			JsonObject request;
			try
			{
				request = JsonNode.Parse((string)args[0], null, new JsonDocumentOptions { AllowTrailingCommas = true }) as JsonObject;
			}
			catch (JsonException e)
			{
				Debug.LogError("UniPlug.execute: " + e.Message);
				return;
			}
			JsonObject reply = request == null ? null : Execute((string)request["action"], request["data"] as JsonObject);
			if (reply == null)
			{
				return;
			}
			string text = reply.ToJsonString(s_json);
			EngineHost.QueueDeviceMessage(() =>
			{
				GameObject target = GameObject.Find("UniPlug");
				if (ReferenceEquals(target, null))
				{
					Debug.LogError("SendMessage: object UniPlug not found!");
					return;
				}
				Messages.Send(target, "onUniPlugResponse", text, true, SendMessageOptions.RequireReceiver);
			});
		}

		private static JsonObject Execute(string action, JsonObject data)
		{
			JsonObject reply = new JsonObject { ["action"] = action, ["code"] = 0 };
			JsonObject result = null;
			switch (action)
			{
				case "getMemoryInfo":
					result = MemoryInfo();
					break;
				case "getLocaleInfo":
					result = LocaleInfo();
					break;
				case "getAvailableStorageSize":
					string path = data == null ? null : (string)data["absolutepath"];
					if (!string.IsNullOrEmpty(path) && (Directory.Exists(path) || File.Exists(path)))
					{
						result = new JsonObject { ["free"] = new DriveInfo(Path.GetFullPath(path)).AvailableFreeSpace };
					}
					break;
				case "alert":
					Console.WriteLine("[Alert] " + (string)data?["title"] + ": " + (string)data?["message"] + " [" + (string)data?["ok"] + "]");
					return reply;
				default:
					return null;
			}
			if (result == null)
			{
				reply["code"] = 1;
			}
			else
			{
				reply["result"] = result;
			}
			return reply;
		}

		/// <summary>MemTotal and MemAvailable of /proc/meminfo, in MB.</summary>
		private static JsonObject MemoryInfo()
		{
			long total = -1, free = -1;
			try
			{
				foreach (string line in File.ReadAllLines("/proc/meminfo"))
				{
					string[] parts = line.Split(new[] { ' ', ':' }, StringSplitOptions.RemoveEmptyEntries);
					if (parts.Length >= 2 && parts[0] == "MemTotal")
					{
						total = long.Parse(parts[1]) / 1024;
					}
					else if (parts.Length >= 2 && parts[0] == "MemAvailable")
					{
						free = long.Parse(parts[1]) / 1024;
					}
				}
			}
			catch (Exception)
			{
				return null;
			}
			if (total < 0 || free < 0)
			{
				return null;
			}
			return new JsonObject { ["total"] = total, ["free"] = free, ["used"] = total - free };
		}

		private static JsonObject LocaleInfo()
		{
			CultureInfo culture = CultureInfo.CurrentCulture;
			RegionInfo region;
			try
			{
				region = culture.Name.Length == 0 ? new RegionInfo("US") : new RegionInfo(CultureInfo.CreateSpecificCulture(culture.Name).Name);
			}
			catch (ArgumentException)
			{
				region = new RegionInfo("US");
			}
			CultureInfo language = culture.Name.Length == 0 ? new CultureInfo("en") : new CultureInfo(culture.TwoLetterISOLanguageName);
			return new JsonObject
			{
				["country code"] = region.TwoLetterISORegionName,
				["country code num"] = region.GeoId,
				["country"] = region.NativeName,
				["language code"] = language.TwoLetterISOLanguageName,
				["language"] = language.NativeName,
			};
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
