/*
 * Builds a machine code by joining, in order, a network adapter's MAC address, the first physical
 * medium's serial number and the processor id, each read through WMI. It then turns such a code
 * into a hexadecimal serial string. Each hardware reader returns an empty string when its query
 * throws, so a part that cannot be read simply drops out of the concatenation.
 */
using System;
using System.Management;

namespace sh
{
    public class SN
    {
        /// <summary>
        /// 获取CPU序列号
        /// </summary>
        private string GetCpuID()
        {
            try
            {
                string cpuInfo = "";
                ManagementClass mc = new ManagementClass("Win32_Processor");

                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {

                    // Each processor overwrites cpuInfo, so on a machine with several processors
                    // the last one's id is kept.
                    cpuInfo = mo.Properties["ProcessorId"].Value.ToString();
                }
                return cpuInfo;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// 获取硬盘ID
        /// </summary>
        private string GetHardDiskID()
        {
            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_PhysicalMedia");
                String HardDiskID = "";

                foreach (ManagementObject mo in searcher.Get())
                {
                    // Only the first medium returned is used; the loop breaks after it.
                    HardDiskID = mo["SerialNumber"].ToString().Trim();
                    break;
                }
                return HardDiskID;

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message + "\n" + ex.StackTrace);
                return "";
            }
        }

        /// <summary>
        /// 获取网卡硬件地址
        /// </summary>
        /// <returns>String MAC地址</returns>
        private string getNetCardId()
        {
            try
            {
                string mac = "";
                ManagementClass mc;
                mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection moc = mc.GetInstances();

                foreach (ManagementObject mo in moc)
                {
                    // Only adapters with IP enabled count, and the loop stops at the first one
                    // found.
                    if ((bool)mo["IPEnabled"])
                    {
                        mac = mo["MacAddress"].ToString();
                        mac = mac.Replace(":", "");
                        break;
                    }
                }
                return mac;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message + "\n" + ex.StackTrace);
                return "";
            }
        }

        public string getMachineCode()
        {
            // Dashes and spaces are swapped for digits and letters lowered, so in getSN every
            // letter of the code maps to a lowercase character code.
            return (this.getNetCardId() + this.GetHardDiskID() + this.GetCpuID()).Replace('-','9').Replace(' ','8').ToLower();
        }

        public string getSN(string hdId)
        {
            string cUN = "";
            for (int i = 0; i < hdId.Length; i++)
            {
                // Letters are replaced by their decimal character codes and other characters are
                // copied, e.g. "Ab1" becomes "65" + "98" + "1" = "65981".
                if ((hdId[i] >= 'A' && hdId[i] <= 'Z') || (hdId[i] >= 'a' && hdId[i] <= 'z'))
                {
                    int c = hdId[i];
                    cUN += c;
                }
                else
                {
                    cUN += hdId[i];
                }
            }
            hdId = "";
            for (int i = 0; i < cUN.Length; i += 18)
            {
                // Each step moves 18 characters but parses at most 8, so characters 8 to 17 of
                // every block are skipped; "65981" is one block, parsed as 65981 and written as
                // hex 101BD. A block holding anything but digits makes long.Parse throw.
                string tID = cUN.Substring(i, Math.Min(8, (cUN.Length - i)));
                hdId += long.Parse(tID).ToString("X");
            }
            return hdId;
        }
    }
}
