// Stand-in for WMI (System.Management), which Mono does not implement: only the members that
// InstallerPANew calls. It answers "SELECT * FROM Win32_BaseBoard" with this machine's board.
using System.Collections.Generic;
using System.IO;

namespace System.Management
{
    public class ManagementObjectSearcher
    {
        private readonly string query;

        public ManagementObjectSearcher(string query)
        {
            this.query = query;
        }

        public ManagementObject[] Get()
        {
            if (query != "SELECT * FROM Win32_BaseBoard")
                throw new NotSupportedException(query);
            string serial;
            try
            {
                serial = File.ReadAllText("/sys/class/dmi/id/board_serial").Trim();
            }
            catch (Exception)
            {
                serial = "";
            }
            var board = new ManagementObject();
            board.properties["SerialNumber"] = serial;
            return new[] { board };
        }
    }

    public class ManagementObject
    {
        internal readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public object this[string propertyName] => properties[propertyName];
    }
}
