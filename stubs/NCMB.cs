// Stand-in for the NIFCLOUD mobile backend SDK (NCMB): a small working data store of records kept in a
// JSON file, ncmb.json in the folder named by the setting NCMB_DATA_DIR (default: the app's data folder).
// A new store starts from the shipped seed file, ncmb_seed.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace NCMB
{
	public class NCMBException : Exception { }

	public class NCMBObject
	{
		readonly string _ClassName;
		readonly Dictionary<string, object> _Fields = new Dictionary<string, object>();
		readonly Dictionary<string, long> _Increments = new Dictionary<string, long>();

		public NCMBObject(string className) { _ClassName = className; }

		internal NCMBObject(string className, JsonObject record) : this(className) { Read(record); }

		void Read(JsonObject record)
		{
			foreach (var kv in record)
			{
				var v = kv.Value.AsValue();
				_Fields[kv.Key] = v.TryGetValue(out long l) ? l : v.TryGetValue(out double d) ? (object)d : v.ToString();
			}
		}

		public object this[string key]
		{
			get { return _Fields.TryGetValue(key, out var v) ? v : null; }
			set { _Fields[key] = value; }
		}

		/// <summary>Adds one here, and one to the stored value on the next save, whatever it is by then.</summary>
		public void Increment(string key)
		{
			_Fields[key] = Convert.ToInt64(this[key] ?? 0L) + 1;
			_Increments[key] = (_Increments.TryGetValue(key, out var n) ? n : 0) + 1;
		}

		/// <summary>Writes the record, then calls back, as the service answers a save.</summary>
		public void SaveAsync(Action<NCMBException> callback)
		{
			var store = Store.Load();
			var record = Store.Find(store, _ClassName, this["objectId"] as string);
			if (record == null)
			{
				this["objectId"] = _ClassName + Guid.NewGuid().ToString("N");
				record = new JsonObject();
				((JsonArray)(store[_ClassName] ??= new JsonArray())).Add(record);
			}
			foreach (var kv in _Fields)
			{
				if (_Increments.TryGetValue(kv.Key, out var n))
				{
					record[kv.Key] = (record[kv.Key]?.GetValue<long>() ?? 0) + n;
				}
				else
				{
					record[kv.Key] = JsonValue.Create(kv.Value);
				}
			}
			_Increments.Clear();
			Store.Save(store);
			callback(null);
		}

		public void FetchAsync()
		{
			var record = Store.Find(Store.Load(), _ClassName, this["objectId"] as string);
			if (record != null) Read(record);
		}
	}

	public class NCMBQuery<T> where T : NCMBObject
	{
		readonly string _ClassName;
		public NCMBQuery(string className) { _ClassName = className; }

		public void FindAsync(Action<List<T>, NCMBException> callback)
		{
			var records = Store.Load()[_ClassName] as JsonArray ?? new JsonArray();
			callback(records.Select(r => (T)new NCMBObject(_ClassName, (JsonObject)r)).ToList(), null);
		}
	}

	static class Store
	{
		static string File_
		{
			get
			{
				var dir = Environment.GetEnvironmentVariable("NCMB_DATA_DIR");
				if (string.IsNullOrEmpty(dir)) dir = UnityEngine.Application.persistentDataPath;
				Directory.CreateDirectory(dir);
				return Path.Combine(dir, "ncmb.json");
			}
		}

		internal static JsonObject Load()
		{
			var file = File_;
			if (!File.Exists(file)) File.Copy(Path.Combine(AppContext.BaseDirectory, "ncmb_seed.json"), file);
			return (JsonObject)JsonNode.Parse(File.ReadAllText(file));
		}

		internal static void Save(JsonObject store) { File.WriteAllText(File_, store.ToJsonString()); }

		internal static JsonObject Find(JsonObject store, string className, string id)
		{
			return (store[className] as JsonArray)?.OfType<JsonObject>().FirstOrDefault(r => id != null && (string)r["objectId"] == id);
		}
	}
}
