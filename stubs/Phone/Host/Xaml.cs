// Stand-in for the phone's XAML reader (behind Application.LoadComponent): builds elements by
// name from their xmlns namespaces, sets attributes as properties (strings converted to the
// property's type), hooks events to the component's methods, registers x:Name for FindName, and
// reads property elements, content, {StaticResource}, {Binding} and DataTemplates.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Xml.Linq;

namespace PhoneStandIn
{
    public static class Xaml
    {
        private const string Presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        private const string X = "http://schemas.microsoft.com/winfx/2006/xaml";
        private static readonly string[] PresentationNamespaces =
        {
            "System.Windows", "System.Windows.Controls", "System.Windows.Controls.Primitives", "System.Windows.Media",
            "System.Windows.Media.Imaging", "System.Windows.Media.Animation", "System.Windows.Shapes",
            "System.Windows.Documents", "System.Windows.Input", "System.Windows.Data", "System.Windows.Navigation"
        };
        private static readonly string[] ContentProperties = { "Children", "Items", "Content", "Child", "Buttons", "Setters", "Text" };
        private static readonly Dictionary<string, Type> Types = new Dictionary<string, Type>();

        private class Context
        {
            public object Component;
            public Dictionary<string, object> Names = new Dictionary<string, object>();
            public List<ResourceDictionary> Scopes = new List<ResourceDictionary>();
        }

        /// <summary>Applies a XAML file (found by its file name among the embedded ones) to the component.</summary>
        public static void Load(object component, string uri, Assembly assembly)
        {
            var stream = FindResource(uri, assembly);
            if (stream == null) throw new FileNotFoundException("XAML not found: " + uri);
            XElement root;
            using (stream) root = XDocument.Load(stream).Root;
            var ctx = new Context { Component = component };
            Apply(component, root, ctx);
            var fe = component as FrameworkElement;
            if (fe != null) fe.NameScope = ctx.Names;
        }

        /// <summary>An embedded resource of the assembly (or of any loaded one) by its file name.</summary>
        public static Stream FindResource(string uri, Assembly assembly)
        {
            string path = uri.Split('?')[0];
            int comp = path.IndexOf(";component/", StringComparison.Ordinal);
            if (comp >= 0)
            {
                try { assembly = Assembly.Load(path.Substring(1, comp - 1)); } catch (IOException) { }
                path = path.Substring(comp + 11);
            }
            // Only the file name is compared here, so two XAML files with the same name in
            // different folders resolve to whichever is found first; the phone's resource lookup
            // uses the whole path inside the assembly.
            string file = path.Replace('\\', '/').Split('/').Last();
            var candidates = new List<Assembly>();
            if (assembly != null) candidates.Add(assembly);
            candidates.AddRange(AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic));
            foreach (var a in candidates)
            {
                var name = a.GetManifestResourceNames().FirstOrDefault(n => n.Equals(file, StringComparison.OrdinalIgnoreCase));
                if (name != null) return a.GetManifestResourceStream(name);
            }
            return null;
        }

        /// <summary>Makes the page that a URI names: the x:Class of its XAML file.</summary>
        public static object CreatePage(string uri)
        {
            var app = Application.Current == null ? null : Application.Current.GetType().Assembly;
            var stream = FindResource(uri, app);
            if (stream == null) throw new InvalidOperationException("No XAML resource was found at the specified Uri " + uri);
            string cls;
            using (stream) cls = (string)XDocument.Load(stream).Root.Attribute(XName.Get("Class", X));
            var type = FindType(cls);
            if (type == null) throw new InvalidOperationException("No class " + cls + " for " + uri);
            return Activator.CreateInstance(type, true);
        }

        public static Type FindType(string fullName)
        {
            Type t;
            lock (Types)
                if (Types.TryGetValue(fullName, out t)) return t;
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (a.IsDynamic) continue;
                t = a.GetType(fullName);
                if (t != null) break;
            }
            if (t != null) lock (Types) Types[fullName] = t;
            return t;
        }

        private static Type Resolve(XName name)
        {
            string ns = name.NamespaceName, local = name.LocalName;
            if (ns == Presentation || ns == "")
            {
                foreach (var n in PresentationNamespaces)
                {
                    var t = FindType(n + "." + local);
                    if (t != null) return t;
                }
                throw new InvalidOperationException("Unknown XAML element " + local);
            }
            if (ns.StartsWith("clr-namespace:"))
            {
                var parts = ns.Substring(14).Split(';');
                var asm = parts.FirstOrDefault(p => p.StartsWith("assembly="));
                if (asm != null) try { Assembly.Load(asm.Substring(9)); } catch (IOException) { }
                var t = FindType(parts[0] + "." + local);
                if (t != null) return t;
            }
            throw new InvalidOperationException("Unknown XAML element " + name);
        }

        /// <summary>
        /// Attributes and elements in any other namespace, such as designer ones, are skipped here
        /// whether or not mc:Ignorable lists them, whereas the phone's reader rejects an element or
        /// attribute in an unknown namespace that is not declared ignorable.
        /// </summary>
        private static bool Ignored(string ns)
        {
            return ns != "" && ns != Presentation && ns != X && !ns.StartsWith("clr-namespace:");
        }

        private static object Create(XElement el, Context ctx)
        {
            var type = Resolve(el.Name);
            if (typeof(FrameworkTemplate).IsAssignableFrom(type))
            {
                var template = (FrameworkTemplate)Activator.CreateInstance(type);
                var body = el.Elements().FirstOrDefault(e => !e.Name.LocalName.Contains('.'));
                var scopes = ctx.Scopes.ToList();
                if (body != null)
                    template.Factory = () =>
                    {
                        var inner = new Context { Component = ctx.Component, Scopes = scopes.ToList() };
                        var made = Create(body, inner);
                        var fe = made as FrameworkElement;
                        if (fe != null) fe.NameScope = inner.Names;
                        return made;
                    };
                return template;
            }
            if (type == typeof(string)) return el.Value;
            var obj = Activator.CreateInstance(type, true);
            Apply(obj, el, ctx);
            return obj;
        }

        private static void Apply(object obj, XElement el, Context ctx)
        {
            var fe = obj as FrameworkElement;
            ResourceDictionary scope = fe != null ? fe.Resources : obj is Application ? ((Application)obj).Resources : null;
            if (scope != null) ctx.Scopes.Add(scope);
            try
            {
                // Resources first, so that the attributes and children can refer to them.
                foreach (var pe in el.Elements().Where(e => e.Name.LocalName.EndsWith(".Resources")))
                    SetPropertyElement(obj, pe, ctx);
                foreach (var a in el.Attributes())
                {
                    if (a.IsNamespaceDeclaration || Ignored(a.Name.NamespaceName)) continue;
                    if (a.Name.NamespaceName == X)
                    {
                        if (a.Name.LocalName == "Name") Register(obj, a.Value, ctx);
                        continue;
                    }
                    if (a.Name.LocalName == "Name" && obj is FrameworkElement) { Register(obj, a.Value, ctx); continue; }
                    SetMember(obj, a.Name.LocalName, a.Name.NamespaceName, a.Value, el, ctx);
                }
                var content = new List<object>();
                foreach (var node in el.Nodes())
                {
                    var child = node as XElement;
                    if (child != null)
                    {
                        if (Ignored(child.Name.NamespaceName)) continue;
                        if (child.Name.LocalName.Contains('.'))
                        {
                            if (!child.Name.LocalName.EndsWith(".Resources")) SetPropertyElement(obj, child, ctx);
                        }
                        else if (obj is TextBlock && (child.Name.LocalName == "Run" || child.Name.LocalName == "LineBreak"))
                            content.Add(child.Name.LocalName == "Run" ? (string)child.Attribute("Text") ?? child.Value : "\n");
                        else if (obj is ResourceDictionary)
                            ((ResourceDictionary)obj)[KeyOf(child)] = Create(child, ctx);
                        else content.Add(Create(child, ctx));
                    }
                    else if (node is XText && ((XText)node).Value.Trim().Length > 0)
                        content.Add(((XText)node).Value.Trim());
                }
                if (content.Count > 0)
                {
                    if (obj is TextBlock) ((TextBlock)obj).Text = string.Concat(content);
                    else SetContent(obj, content);
                }
            }
            finally { if (scope != null) ctx.Scopes.Remove(scope); }
        }

        private static string KeyOf(XElement el)
        {
            return (string)el.Attribute(XName.Get("Key", X)) ?? (string)el.Attribute(XName.Get("Name", X)) ?? el.Name.LocalName;
        }

        private static void Register(object obj, string name, Context ctx)
        {
            ctx.Names[name] = obj;
            var fe = obj as FrameworkElement;
            if (fe != null) fe.Name = name;
        }

        private static void SetContent(object obj, List<object> content)
        {
            foreach (var name in ContentProperties)
            {
                var p = obj.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
                if (p == null) continue;
                SetOrAdd(obj, p, content);
                return;
            }
            throw new InvalidOperationException(obj.GetType().Name + " takes no content");
        }

        /// <summary>Adds the values to a collection property, or sets the property to the one value.</summary>
        private static void SetOrAdd(object obj, PropertyInfo p, List<object> values)
        {
            var current = p.CanRead ? p.GetValue(obj) : null;
            if (values.Count == 1 && p.CanWrite && p.GetSetMethod() != null && (current == null || p.PropertyType.IsInstanceOfType(values[0])) && !(current is ResourceDictionary))
            {
                p.SetValue(obj, Convert(values[0], p.PropertyType));
                return;
            }
            var dict = current as ResourceDictionary;
            if (dict != null)
            {
                foreach (var v in values)
                    if (v is ResourceDictionary) foreach (DictionaryEntry kv in (IDictionary)v) dict[kv.Key] = kv.Value;
                return;
            }
            var list = current as IList;
            if (list == null) throw new InvalidOperationException("Can't add to " + p.Name);
            foreach (var v in values) list.Add(v);
        }

        private static void SetPropertyElement(object obj, XElement pe, Context ctx)
        {
            var dot = pe.Name.LocalName.IndexOf('.');
            var ownerName = pe.Name.LocalName.Substring(0, dot);
            var prop = pe.Name.LocalName.Substring(dot + 1);
            var values = new List<object>();
            var p = obj.GetType().GetProperty(prop, BindingFlags.Public | BindingFlags.Instance);
            if (p != null && typeof(ResourceDictionary).IsAssignableFrom(p.PropertyType))
            {
                var dict = (ResourceDictionary)p.GetValue(obj);
                foreach (var child in pe.Elements())
                {
                    var v = Create(child, ctx);
                    if (v is ResourceDictionary) foreach (DictionaryEntry kv in (IDictionary)v) dict[kv.Key] = kv.Value;
                    else dict[KeyOf(child)] = v;
                }
                return;
            }
            foreach (var child in pe.Elements()) values.Add(Create(child, ctx));
            var owner = Resolve(XName.Get(ownerName, pe.Name.NamespaceName));
            if (p != null && owner.IsInstanceOfType(obj)) SetOrAdd(obj, p, values);
            else SetAttached(owner, prop, obj, values.FirstOrDefault());
        }

        private static void SetAttached(Type owner, string prop, object target, object value)
        {
            var setter = owner.GetMethod("Set" + prop, BindingFlags.Public | BindingFlags.Static);
            // An owner with no static Set method for the property leaves the value unset with no
            // error here, unlike the phone's reader, which fails on an unknown attached property.
            if (setter != null)
                setter.Invoke(null, new[] { target, Convert(value, setter.GetParameters()[1].ParameterType) });
        }

        private static void SetMember(object obj, string name, string ns, string text, XElement el, Context ctx)
        {
            int dot = name.IndexOf('.');
            if (dot > 0)
            {
                var owner = Resolve(XName.Get(name.Substring(0, dot), ns == "" ? Presentation : ns));
                if (owner.IsInstanceOfType(obj) && obj.GetType().GetProperty(name.Substring(dot + 1)) != null) name = name.Substring(dot + 1);
                else
                {
                    SetAttached(owner, name.Substring(dot + 1), obj, Value(text, ctx));
                    return;
                }
            }
            var type = obj.GetType();
            var ev = type.GetEvent(name);
            if (ev != null)
            {
                var target = ctx.Component;
                var m = target.GetType().GetMethod(text, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                if (m == null) throw new InvalidOperationException("No handler " + text + " for " + name);
                ev.AddEventHandler(obj, Delegate.CreateDelegate(ev.EventHandlerType, target, m));
                return;
            }
            var p = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            if (p == null) throw new InvalidOperationException(type.Name + " has no property " + name);
            var value = Value(text, ctx);
            var binding = value as Binding;
            if (binding != null && p.PropertyType != typeof(Binding))
            {
                var fe = obj as FrameworkElement;
                if (fe != null) fe.AddBinding(p, binding);
                return;
            }
            // A read-only property is skipped silently here, whereas the phone's reader throws
            // when XAML tries to set one.
            if (!p.CanWrite) return;
            p.SetValue(obj, Convert(value, p.PropertyType));
        }

        /// <summary>An attribute's value: a markup extension's result, or the text itself.</summary>
        private static object Value(string text, Context ctx)
        {
            if (text.StartsWith("{}")) return text.Substring(2);
            if (!text.StartsWith("{")) return text;
            int pos = 0;
            return Extension(text, ref pos, ctx);
        }

        private static object Extension(string s, ref int pos, Context ctx)
        {
            pos++; // '{'
            int start = pos;
            while (pos < s.Length && !char.IsWhiteSpace(s[pos]) && s[pos] != '}') pos++;
            string kind = s.Substring(start, pos - start);
            var positional = new List<object>();
            var named = new Dictionary<string, object>();
            while (pos < s.Length && s[pos] != '}')
            {
                while (pos < s.Length && (char.IsWhiteSpace(s[pos]) || s[pos] == ',')) pos++;
                if (s[pos] == '}') break;
                string key = null;
                int eq = -1;
                for (int i = pos; i < s.Length && s[i] != ',' && s[i] != '}' && s[i] != '{'; i++) if (s[i] == '=') { eq = i; break; }
                if (eq >= 0) { key = s.Substring(pos, eq - pos).Trim(); pos = eq + 1; }
                while (pos < s.Length && char.IsWhiteSpace(s[pos])) pos++;
                object value;
                if (s[pos] == '{') value = Extension(s, ref pos, ctx);
                else
                {
                    int vs = pos;
                    bool quoted = s[pos] == '\'';
                    if (quoted) { pos++; vs = pos; while (s[pos] != '\'') pos++; value = s.Substring(vs, pos - vs); pos++; }
                    else { while (pos < s.Length && s[pos] != ',' && s[pos] != '}') pos++; value = s.Substring(vs, pos - vs).Trim(); }
                }
                if (key == null) positional.Add(value); else named[key] = value;
            }
            pos++; // '}'
            switch (kind.Contains(':') ? kind.Substring(kind.IndexOf(':') + 1) : kind)
            {
                case "StaticResource":
                    return Resource((string)positional[0], ctx);
                case "Binding":
                    // Only Path, Source, ElementName, Converter, ConverterParameter and
                    // StringFormat are read; Mode, FallbackValue, RelativeSource and the other
                    // Binding settings the phone honours are dropped in this stub.
                    var b = new Binding(positional.Count > 0 ? (string)positional[0] : "");
                    object v;
                    if (named.TryGetValue("Path", out v)) b.Path = new PropertyPath((string)v);
                    if (named.TryGetValue("Source", out v)) b.Source = v;
                    if (named.TryGetValue("ElementName", out v)) b.ElementName = (string)v;
                    if (named.TryGetValue("Converter", out v)) b.Converter = (IValueConverter)v;
                    if (named.TryGetValue("ConverterParameter", out v)) b.ConverterParameter = v;
                    if (named.TryGetValue("StringFormat", out v)) b.StringFormat = (string)v;
                    return b;
                case "Null":
                    return null;
                // TemplateBinding, RelativeSource and any other extension not handled above give
                // null in this stub, whereas the phone's reader builds the known ones and throws
                // for an unknown one.
                default:
                    return null;
            }
        }

        private static object Resource(string key, Context ctx)
        {
            for (int i = ctx.Scopes.Count - 1; i >= 0; i--)
                if (ctx.Scopes[i].ContainsKey(key)) return ctx.Scopes[i][key];
            if (Application.Current != null && Application.Current.Resources.ContainsKey(key)) return Application.Current.Resources[key];
            object v;
            if (Theme.Resources.TryGetValue(key, out v)) return v;
            throw new InvalidOperationException("Cannot find a Resource with the Name/Key " + key);
        }

        /// <summary>Converts a value (a XAML string mostly) to a property's type.</summary>
        public static object Convert(object value, Type type)
        {
            if (value == null) return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(value)) return value;
            var inner = Nullable.GetUnderlyingType(type);
            if (inner != null) return Convert(value, inner);
            var s = value as string;
            if (type == typeof(string)) return System.Convert.ToString(value, CultureInfo.CurrentCulture);
            if (s == null)
            {
                if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type)) return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
                if (value is System.Windows.Media.Color && typeof(System.Windows.Media.Brush).IsAssignableFrom(type)) return new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)value);
                s = value.ToString();
            }
            if (type.IsEnum) return Enum.Parse(type, s, true);
            if (type == typeof(double) && s == "Auto") return double.NaN;
            if (type == typeof(bool)) return bool.Parse(s);
            if (type.IsPrimitive || type == typeof(decimal)) return System.Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
            if (type == typeof(Uri)) return new Uri(s, UriKind.RelativeOrAbsolute);
            if (type == typeof(TimeSpan)) return TimeSpan.Parse(s, CultureInfo.InvariantCulture);
            if (type.IsAssignableFrom(typeof(System.Windows.Media.SolidColorBrush))) return System.Windows.Media.SolidColorBrush.Parse(s);
            if (type.IsAssignableFrom(typeof(System.Windows.Media.Imaging.BitmapImage))) return new System.Windows.Media.Imaging.BitmapImage(new Uri(s, UriKind.RelativeOrAbsolute));
            if (type == typeof(object)) return s;
            var parse = type.GetMethod("Parse", BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(string) }, null);
            if (parse != null) return parse.Invoke(null, new object[] { s });
            var ctor = type.GetConstructor(new[] { typeof(string) });
            if (ctor != null) return ctor.Invoke(new object[] { s });
            throw new InvalidOperationException("Can't convert '" + s + "' to " + type.Name);
        }
    }
}
