// Stand-in for Windows' WMI (System.Management), which only Windows has. It serves the machine
// described by the plain text file that the environment variable WMI_DATA names: a line
// [ClassName] starts one instance of that class, and the Name=Value lines under it are its
// properties (True and False are booleans). With WMI_DATA unset there are no instances.
using System;
using System.Collections.Generic;
using System.IO;

namespace System.Management
{
    public class PropertyData
    {
        public object Value { get; internal set; }
    }

    public class PropertyDataCollection
    {
        internal Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        // A property that the instance lacks reads as null.
        public PropertyData this[string name]
        {
            get
            {
                object value;
                values.TryGetValue(name, out value);
                return new PropertyData { Value = value };
            }
        }
    }

    public class ManagementObject
    {
        public PropertyDataCollection Properties { get; } = new PropertyDataCollection();

        public object this[string name]
        {
            get { return Properties[name].Value; }
        }
    }

    public class ManagementObjectCollection : List<ManagementObject>
    {
        // Every instance of the class in the WMI_DATA file, in the file's order.
        internal static ManagementObjectCollection Load(string className)
        {
            ManagementObjectCollection instances = new ManagementObjectCollection();
            string path = Environment.GetEnvironmentVariable("WMI_DATA");
            if (string.IsNullOrEmpty(path))
            {
                return instances;
            }
            ManagementObject current = null;
            foreach (string line in File.ReadAllLines(path))
            {
                int eq = line.IndexOf('=');
                if (line.Trim().StartsWith("["))
                {
                    current = null;
                    if (string.Equals(line.Trim().Trim('[', ']'), className, StringComparison.OrdinalIgnoreCase))
                    {
                        current = new ManagementObject();
                        instances.Add(current);
                    }
                }
                else if (current != null && eq > 0)
                {
                    string value = line.Substring(eq + 1);
                    current.Properties.values[line.Substring(0, eq).Trim()] = value == "True" ? (object)true : value == "False" ? (object)false : value;
                }
            }
            return instances;
        }
    }

    public class ManagementClass
    {
        private string path;

        public ManagementClass(string path)
        {
            this.path = path;
        }

        public ManagementObjectCollection GetInstances()
        {
            return ManagementObjectCollection.Load(path);
        }
    }

    public class ManagementObjectSearcher
    {
        private string query;

        public ManagementObjectSearcher(string query)
        {
            this.query = query;
        }

        // Takes the class named after FROM in the query.
        public ManagementObjectCollection Get()
        {
            string rest = query.Substring(query.ToUpperInvariant().IndexOf(" FROM ") + 6).Trim();
            return ManagementObjectCollection.Load(rest.Split(' ')[0]);
        }
    }
}
