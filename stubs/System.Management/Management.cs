// Stand-in for the WMI client (System.Management) of the Windows host, compiled into ICENICS.exe
// on non-Windows builds, where Mono's own System.Management throws on the first query. It holds
// only the members that src/ calls. The server's WMI instances are read from the text file
// wmi.txt in the current folder, afresh on every query: a "[ClassName]" line starts an instance,
// "Name=Value" lines are its properties (True/False read as booleans, {a,b} as a string array,
// anything else as a string). A method invoked on an instance sets its properties and writes
// wmi.txt back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ConnectionOptions
    {
    }

    public class ManagementScope
    {
        public ManagementScope(string path, ConnectionOptions options)
        {
        }

        /// <summary>
        /// This stub's Connect does nothing, whereas System.Management's Connect opens the WMI
        /// connection and can throw.
        /// </summary>
        public void Connect()
        {
        }
    }

    public class ObjectQuery
    {
        public ObjectQuery(string query)
        {
            QueryString = query;
        }

        internal readonly string QueryString;
    }

    public class SelectQuery : ObjectQuery
    {
        public SelectQuery(string query) : base(query)
        {
        }
    }

    public class ManagementObjectSearcher
    {
        static readonly Regex QueryShape = new Regex(
            @"\bfrom\s+(\w+)(?:\s+where\s+\(?\s*(\w+)\s*=\s*'([^']*)'\s*\)?)?", RegexOptions.IgnoreCase);

        readonly string query;

        public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query) : this(query.QueryString)
        {
        }

        public ManagementObjectSearcher(string query)
        {
            this.query = query;
        }

        public ManagementObjectCollection Get()
        {
            Match m = QueryShape.Match(query);
            if (!m.Success)
                throw new ArgumentException("Invalid query: " + query);
            IEnumerable<ManagementObject> found = WmiStore.Instances(m.Groups[1].Value);
            // Only one Name = 'value' condition is applied here. Any other where clause leaves
            // group 2 unmatched, so every instance of the class is returned, unlike real WQL
            // filtering.
            if (m.Groups[2].Success)
                found = found.Where(o => o[m.Groups[2].Value] != null
                    && string.Equals(o[m.Groups[2].Value].ToString(), m.Groups[3].Value, StringComparison.OrdinalIgnoreCase));
            return new ManagementObjectCollection(found.ToList());
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        readonly List<ManagementObject> objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            this.objects = objects;
        }

        public IEnumerator GetEnumerator()
        {
            return objects.GetEnumerator();
        }
    }

    public class ManagementBaseObject
    {
        internal readonly List<KeyValuePair<string, object>> Properties = new List<KeyValuePair<string, object>>();

        public object this[string propertyName]
        {
            get
            {
                int i = IndexOf(propertyName);
                // An unknown property gives null in this stub, unlike System.Management, which
                // throws a ManagementException.
                return i < 0 ? null : Properties[i].Value;
            }
            set
            {
                int i = IndexOf(propertyName);
                if (i < 0)
                    Properties.Add(new KeyValuePair<string, object>(propertyName, value));
                else
                    Properties[i] = new KeyValuePair<string, object>(Properties[i].Key, value);
            }
        }

        int IndexOf(string propertyName)
        {
            return Properties.FindIndex(p => string.Equals(p.Key, propertyName, StringComparison.OrdinalIgnoreCase));
        }
    }

    public class ManagementObject : ManagementBaseObject
    {
        internal string ClassName;
        internal int Position; // the instance's place in wmi.txt

        public ManagementBaseObject GetMethodParameters(string methodName)
        {
            // This stub returns an empty object for any method name, whereas the real call returns
            // one holding the method's declared in-parameters.
            return new ManagementBaseObject();
        }

        // Sets the instance's properties named like the method's parameters (EnableDHCP sets
        // DHCPEnabled), here and in wmi.txt.
        public ManagementBaseObject InvokeMethod(string methodName, ManagementBaseObject inParameters, object options)
        {
            var changes = new ManagementBaseObject();
            if (inParameters != null)
                changes.Properties.AddRange(inParameters.Properties);
            if (methodName == "EnableDHCP")
                changes["DHCPEnabled"] = true;
            List<ManagementObject> all = WmiStore.Load();
            foreach (var p in changes.Properties)
            {
                this[p.Key] = p.Value;
                all[Position][p.Key] = p.Value;
            }
            WmiStore.Save(all);
            // This stub returns an empty object, so ReturnValue reads null. The real call returns
            // the method's out-parameters, including ReturnValue.
            return new ManagementBaseObject();
        }
    }

    public class ManagementClass : ManagementObject
    {
        public ManagementClass(string path)
        {
            ClassName = path;
        }

        public ManagementObjectCollection GetInstances()
        {
            return new ManagementObjectCollection(WmiStore.Instances(ClassName).ToList());
        }
    }

    static class WmiStore
    {
        const string FileName = "wmi.txt";

        internal static IEnumerable<ManagementObject> Instances(string className)
        {
            return Load().Where(o => string.Equals(o.ClassName, className, StringComparison.OrdinalIgnoreCase));
        }

        internal static List<ManagementObject> Load()
        {
            var all = new List<ManagementObject>();
            foreach (string raw in File.ReadAllLines(FileName))
            {
                string line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                    all.Add(new ManagementObject { ClassName = line.Substring(1, line.Length - 2), Position = all.Count });
                else if (line.Contains("=") && all.Count > 0)
                {
                    int eq = line.IndexOf('=');
                    all[all.Count - 1][line.Substring(0, eq).Trim()] = Parse(line.Substring(eq + 1).Trim());
                }
            }
            return all;
        }

        internal static void Save(List<ManagementObject> all)
        {
            var text = new StringBuilder();
            foreach (ManagementObject o in all)
            {
                text.Append("[" + o.ClassName + "]\n");
                foreach (var p in o.Properties.Where(p => p.Value != null))
                    text.Append(p.Key + "=" + Format(p.Value) + "\n");
                text.Append("\n");
            }
            File.WriteAllText(FileName, text.ToString());
        }

        static object Parse(string value)
        {
            if (value == "True" || value == "False")
                return value == "True";
            if (value.StartsWith("{") && value.EndsWith("}") && !Regex.IsMatch(value, "^{[0-9A-Fa-f-]{36}}$"))
                return value.Length == 2 ? new string[0] : value.Substring(1, value.Length - 2).Split(',');
            return value;
        }

        static string Format(object value)
        {
            var list = value as string[];
            return list != null ? "{" + string.Join(",", list) + "}" : value.ToString();
        }
    }
}
