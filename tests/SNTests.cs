using System;
using System.IO;
using sh;
using Xunit;

// The tests set the current directory and WMI_DATA, which the whole process shares.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace tests
{
    public class SNTests
    {
        [Fact]
        public void MachineCodeJoinsMacDiskAndCpuFromWmi()
        {
            string data = Path.GetTempFileName();
            File.WriteAllText(data, "[Win32_NetworkAdapterConfiguration]\nMacAddress=00:AA:00:00:00:01\nIPEnabled=False\n"
                + "[Win32_NetworkAdapterConfiguration]\nMacAddress=52:54:00:AB:CD:EF\nIPEnabled=True\n"
                + "[Win32_NetworkAdapterConfiguration]\nMacAddress=52:54:00:00:00:02\nIPEnabled=True\n"
                + "[Win32_PhysicalMedia]\nSerialNumber= WD-X 12 \n[Win32_PhysicalMedia]\nSerialNumber=OTHER\n"
                + "[Win32_Processor]\nProcessorId=AAAA\n[Win32_Processor]\nProcessorId=BFEBFBFF000906EA\n");
            Environment.SetEnvironmentVariable("WMI_DATA", data);
            Assert.Equal("525400abcdef" + "wd9x812" + "bfebfbff000906ea", new SN().getMachineCode());

            // A part that WMI cannot give adds nothing: no adapter with IP, a disk without a serial.
            File.WriteAllText(data, "[Win32_NetworkAdapterConfiguration]\nIPEnabled=False\n[Win32_PhysicalMedia]\nModel=X\n[Win32_Processor]\nProcessorId=AB-C\n");
            Assert.Equal("ab9c", new SN().getMachineCode());
            File.Delete(data);
        }

        [Fact]
        public void SerialReadsEightOfEveryEighteenDigitsAsHex()
        {
            // "abcdefghij" gives 979899100101102103104105106: 97989910 and 10410510.
            Assert.Equal("5D73516" + "9EDA0E", new SN().getSN("abcdefghij"));
        }
    }
}
