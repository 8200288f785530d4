// Part of the engine stand-in: builds a scene or prefab from its plain-text description in
// src/Resources (the engine's own scene files are not on these machines).
//
//   # comment
//   <path> [!] [: Component Component ...]     an object ("." is the root); "!" starts it inactive
//   <path> #<tag>                               its tag
//   <path> : Component.field = value            an inspector field: a path for objects, "a b c" for arrays,
//                                               "x,y,z" for vectors, a plain value otherwise
//   <path> : Button.onClick = <path> SetActive true  a call set on a button in the inspector
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Describe
    {
        public static Type FindType(string name)
        {
            try { Assembly.Load("Game"); } catch { }
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
            {
                var t = a.GetTypes().FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
                if (t != null) return t;
            }
            throw new Exception("no component type " + name);
        }

        public static GameObject Build(string[] lines, string name, bool template)
        {
            Engine.building++;
            try
            {
                var root = new GameObject(name) { isTemplate = template };
                var fields = new List<(GameObject, string, string)>();
                foreach (var raw in lines)
                {
                    var line = raw.Trim();
                    if (line.Length == 0 || line.StartsWith("#")) continue;
                    int colon = line.IndexOf(" :");
                    string head = colon < 0 ? line : line.Substring(0, colon).Trim(), rest = colon < 0 ? "" : line.Substring(colon + 2).Trim();
                    bool inactive = false;
                    string tag = null;
                    var parts = head.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    foreach (var p in parts.Skip(1))
                        if (p == "!") inactive = true; else if (p.StartsWith("#")) tag = p.Substring(1);
                    var go = Ensure(root, parts[0]);
                    if (inactive) go.activeSelf_ = false;
                    if (tag != null) go.tag = tag;
                    if (rest.Contains("=")) { int eq = rest.IndexOf('='); fields.Add((go, rest.Substring(0, eq).Trim(), rest.Substring(eq + 1).Trim())); continue; }
                    foreach (var c in rest.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                        go.AddComponent(FindType(c));
                }
                foreach (var (go, target, value) in fields) Set(root, go, target, value);
                return root;
            }
            finally { Engine.building--; }
        }

        static GameObject Ensure(GameObject root, string path)
        {
            if (path == ".") return root;
            var t = root.transform;
            foreach (var part in path.Split('/'))
            {
                var next = t.children.FirstOrDefault(c => c.go.name == part);
                if (next == null)
                {
                    var go = new GameObject(part);
                    go.transform.parent_ = t;
                    t.children.Add(go.transform);
                    next = go.transform;
                }
                t = next;
            }
            return t.go;
        }

        static void Set(GameObject root, GameObject go, string target, string value)
        {
            int dot = target.LastIndexOf('.');
            var comp = go.GetComponent(FindType(target.Substring(0, dot)));
            string member = target.Substring(dot + 1);
            if (comp is UI.Button button && member == "onClick")
            {
                var call = value.Split(' ');
                var to = (GameObject)Parse(root, typeof(GameObject), call[0]);
                // Whatever method the line names, the listener only calls SetActive, with the
                // third word parsed as a bool. Unity's inspector can set a button to call other
                // methods.
                button.onClick.AddListener(() => to.SetActive(bool.Parse(call[2])));
                return;
            }
            var f = comp.GetType().GetField(member, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f != null) { f.SetValue(comp, Parse(root, f.FieldType, value)); return; }
            var p = comp.GetType().GetProperty(member);
            p.SetValue(comp, Parse(root, p.PropertyType, value));
        }

        static object Parse(GameObject root, Type type, string value)
        {
            if (type.IsArray)
            {
                var items = value.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                var a = Array.CreateInstance(type.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++) a.SetValue(Parse(root, type.GetElementType(), items[i]), i);
                return a;
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var go = value == "." ? root : root.transform.Find(value)?.gameObject;
                if (go == null) throw new Exception("no object " + value + " in " + root.name);
                return type == typeof(GameObject) ? go : (object)go.GetComponent(type);
            }
            if (typeof(Object).IsAssignableFrom(type)) return Engine.Load(value, type);
            if (type == typeof(Vector3) || type == typeof(Vector2))
            {
                var n = value.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
                var v = new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0);
                return type == typeof(Vector3) ? v : (object)(Vector2)v;
            }
            if (type.IsEnum) return Enum.Parse(type, value);
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
