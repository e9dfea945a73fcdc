/*
 * Runs each helper once and prints what it returns: the machine code and the serial made from it,
 * twenty getARnd draws, a setting written and read back in the current folder, a series of record
 * changes on ninmus.xml, and one log line.
 */
using System;
using System.IO;
using sh;

namespace example
{
    class Program
    {
        static void Main(string[] args)
        {
            SN sn = new SN();
            string code = sn.getMachineCode();
            Console.WriteLine("machine code: " + code);
            Console.WriteLine("serial: " + sn.getSN(code));

            Console.Write("getARnd(10):");
            for (int i = 0; i < 20; i++)
            {
                Console.Write(" " + Functions.getARnd(10));
            }
            Console.WriteLine();

            FileIO fileIO = new FileIO();
            string folder = Directory.GetCurrentDirectory();
            fileIO.Writue(folder, "window", "width", "800");
            Console.WriteLine("setting width: " + fileIO.ReadValue(folder, "window", "width"));
            // The tests expect an empty string for a key that was never written, so this prints
            // empty quotes.
            Console.WriteLine("setting never written: \"" + fileIO.ReadValue(folder, "window", "height") + "\"");

            // Each run starts from an empty record file.
            File.WriteAllText("ninmus.xml", "<allNinus />");
            Console.WriteLine("add tiger: " + fileIO.add("tiger", "run　fast", "10", "3", 0));
            Console.WriteLine("add crane: " + fileIO.add("crane", "fly", "20", "5", 1));
            // Tiger is already taken, so the tests expect false and ninmus.xml unchanged.
            Console.WriteLine("add tiger again: " + fileIO.add("tiger", "walk", "1", "1", 0));
            // Crane is edited at index 1 before tiger is deleted at index 0. The tests expect del
            // to shift later records down, so after the deletion crane would sit at index 0.
            fileIO.edit(1, "soar", "30", "7", 0);
            fileIO.del(0);
            Console.WriteLine("ninmus.xml after editing crane and deleting tiger:");
            Console.WriteLine(File.ReadAllText("ninmus.xml"));

            FileIO.outLog("example ran at " + DateTime.Now);
            Console.WriteLine("log.txt: " + File.ReadAllText("log.txt").TrimEnd());
        }
    }
}
