namespace GUILib {
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Reflection;
    using UnityEngine;

    /// <summary>
    /// <para> Reads style files: a line "[Name]" starts a style, lines "Property = value" set its values.
    /// <para> Background is a resource path, BackgroundColor "r, g, b, a"; "#" starts a comment line.
    /// </summary>
    public class StyleParser {
        static StyleParser instance;

        Dictionary<string, Style> styles = new Dictionary<string, Style>();

        StyleParser() { }

        public static StyleParser Instance {
            get {
                if (instance == null) {
                    instance = new StyleParser();
                }
                return instance;
            }
        }

        /// <summary> Loads the files in order, replacing what was loaded before; later files override
        /// <para> earlier ones property by property.
        /// </summary>
        public void InitFiles(List<string> files) {
            styles = new Dictionary<string, Style>();
            foreach (string file in files) {
                TextAsset asset = Resources.Load(file) as TextAsset;
                if (asset == null) {
                    global::Console.Instance.GetLogger("StyleParser").Error("Style file '" + file + "' not found");
                    continue;
                }
                parse(asset.text);
            }
        }

        /// <summary> The style of that name; an unknown name is logged and gives an empty style.
        /// </summary>
        public Style GetStyle(string name) {
            Style style;
            if (styles.TryGetValue(name, out style)) {
                return style;
            }
            global::Console.Instance.GetLogger("StyleParser").Error("Unknown style '" + name + "'");
            return new Style();
        }

        void parse(string text) {
            Style style = null;
            foreach (string raw in text.Split('\n')) {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) {
                    continue;
                }
                if (line.StartsWith("[") && line.EndsWith("]")) {
                    string name = line.Substring(1, line.Length - 2);
                    if (!styles.TryGetValue(name, out style)) {
                        style = new Style();
                        styles.Add(name, style);
                    }
                    continue;
                }
                int split = line.IndexOf('=');
                PropertyInfo property = split > 0 && style != null ? typeof(Style).GetProperty(line.Substring(0, split).Trim()) : null;
                if (property == null) {
                    global::Console.Instance.GetLogger("StyleParser").Error("Cannot read style line '" + line + "'");
                    continue;
                }
                property.SetValue(style, value(property.PropertyType, line.Substring(split + 1).Trim()), null);
            }
        }

        static object value(Type type, string text) {
            Type plain = Nullable.GetUnderlyingType(type) ?? type;
            if (plain == typeof(string)) {
                return text.Replace("\\n", "\n");
            }
            if (plain == typeof(Texture2D)) {
                return Resources.Load(text) as Texture2D;
            }
            if (plain == typeof(Color)) {
                string[] c = text.Split(',');
                return new Color(number(c[0]), number(c[1]), number(c[2]), number(c[3]));
            }
            return Convert.ChangeType(text, plain, CultureInfo.InvariantCulture);
        }

        static float number(string text) {
            return float.Parse(text.Trim(), CultureInfo.InvariantCulture);
        }
    }
}
