// Stand-in for Unity's Resources folder: Resources.Load reads src/Resources/<Name>.prefab, a
// plain text prefab, one object a line: "Path Component... key=value...". The first line is the
// root; paths are full from the root's name, parents first. Keys: tag, active, pos=x,y, and any
// field of the object's components, set as the inspector would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Resources {
		public static Object Load (string path) {
			string file = Path.Combine (AppContext.BaseDirectory, "Resources", path + ".prefab");
			// Unlike Unity, the result is not a GameObject, so "as GameObject" gives null; it only
			// works when given to Instantiate, which builds a new copy each time.
			return File.Exists (file) ? new Prefab { name = path, lines = File.ReadAllLines (file) } : null;
		}
	}

	class Prefab : Object {
		internal string[] lines;
		static Dictionary<string, Type> types = typeof (Prefab).Assembly.GetTypes ().Where (t => typeof (Component).IsAssignableFrom (t)).GroupBy (t => t.Name).ToDictionary (g => g.Key, g => g.First ());

		/// <summary>Builds a fresh copy, sets every field, then wakes the active objects.</summary>
		internal GameObject Build () {
			Dictionary<string, GameObject> objects = new Dictionary<string, GameObject> ();
			List<(GameObject, string, string)> fields = new List<(GameObject, string, string)> ();
			GameObject root = null;
			Engine.building = true;
			foreach (string line in lines.Select (l => l.Split ('#')[0].Trim ()).Where (l => l != "")) {
				string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
				int slash = words[0].LastIndexOf ('/');
				GameObject gameObject = new GameObject (words[0].Substring (slash + 1));
				if (slash >= 0) {
					gameObject.transform.parent = objects[words[0].Substring (0, slash)].transform;
				}
				objects[words[0]] = gameObject;
				if (root == null) {
					root = gameObject;
				}
				foreach (string word in words.Skip (1)) {
					int equals = word.IndexOf ('=');
					if (equals < 0) {
						gameObject.AddComponent (types[word]);
					} else {
						fields.Add ((gameObject, word.Substring (0, equals), word.Substring (equals + 1)));
					}
				}
			}
			foreach ((GameObject gameObject, string key, string value) in fields) {
				Set (gameObject, key, value, objects);
			}
			Engine.building = false;
			Engine.AwakeTree (root);
			return root;
		}

		static void Set (GameObject gameObject, string key, string value, Dictionary<string, GameObject> objects) {
			switch (key) {
			case "tag":
				gameObject.tag = value;
				return;
			case "active":
				gameObject.activeSelf = bool.Parse (value);
				return;
			case "pos":
				gameObject.transform.localPosition = (Vector3)Value (typeof (Vector3), value, objects);
				return;
			}
			foreach (Component component in gameObject.components) {
				FieldInfo field = component.GetType ().GetField (key, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (field != null) {
					field.SetValue (component, Value (field.FieldType, value, objects));
					return;
				}
			}
			throw new ArgumentException ("No field " + key + " on " + gameObject.path);
		}

		static object Value (Type type, string value, Dictionary<string, GameObject> objects) {
			if (type == typeof (Vector3)) {
				float[] xy = value.Split (',').Select (float.Parse).ToArray ();
				return new Vector3 (xy[0], xy[1]);
			}
			if (type == typeof (GameObject)) {
				return objects[value];
			}
			if (typeof (Component).IsAssignableFrom (type)) {
				return objects[value].GetComponent (type);
			}
			// A field of an asset type gets a new empty object that holds only the given name,
			// where Unity would refer to the loaded asset itself.
			if (typeof (Object).IsAssignableFrom (type)) {
				Object placeholder = (Object)Activator.CreateInstance (type);
				placeholder.name = value;
				return placeholder;
			}
			if (type.IsArray) {
				return value.Split (',').Select (p => objects[p]).ToArray ();
			}
			if (type == typeof (List<GameObject>)) {
				return value.Split (',').Select (p => objects[p]).ToList ();
			}
			return Convert.ChangeType (value, type);
		}
	}
}
