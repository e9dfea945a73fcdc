// Stand-in for Windows' WMI. It serves the machine described by the text file that WMI_DATA
// names: a line [ClassName] starts an instance, the Name=Value lines under it are its properties.
using System.Collections.Generic;
using System.IO;

namespace System.Management
{
    public class PropertyData
    {
        public object Value;
    }

    public class PropertyDataCollection
    {
        internal Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        // A property that the instance lacks reads as null.
        public PropertyData this[string name]
        {
            get
            {
                // Real WMI throws ManagementException for a name the class does not define. Here
                // any name gives null.
                PropertyData data = new PropertyData();
                values.TryGetValue(name, out data.Value);
                return data;
            }
        }
    }

    public class ManagementObject
    {
        public PropertyDataCollection Properties = new PropertyDataCollection();

        public object this[string name]
        {
            get { return Properties[name].Value; }
        }
    }

    public class ManagementObjectCollection : List<ManagementObject>
    {
        internal ManagementObjectCollection(string className)
        {
            string path = Environment.GetEnvironmentVariable("WMI_DATA");
            ManagementObject current = null;
            foreach (string line in string.IsNullOrEmpty(path) ? new string[0] : File.ReadAllLines(path))
            {
                int eq = line.IndexOf('=');
                if (line.StartsWith("["))
                {
                    current = line.Trim().Trim('[', ']').Equals(className, StringComparison.OrdinalIgnoreCase) ? new ManagementObject() : null;
                    if (current != null)
                    {
                        Add(current);
                    }
                }
                else if (current != null && eq > 0)
                {
                    string value = line.Substring(eq + 1);
                    current.Properties.values[line.Substring(0, eq).Trim()] = value == "True" ? (object)true : value == "False" ? (object)false : value;
                }
            }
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
            return new ManagementObjectCollection(path);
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
            // Any WHERE clause is ignored here, so every instance of the class comes back. WMI
            // returns only the instances that match it.
            string[] words = query.Split(' ');
            return new ManagementObjectCollection(words[Array.FindIndex(words, w => w.ToUpper() == "FROM") + 1]);
        }
    }
}
