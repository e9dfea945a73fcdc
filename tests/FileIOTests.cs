/*
 * Checks FileIO and Functions inside a fresh temporary folder for each test. The constructor
 * copies ninmus.xml from the build output into that folder and makes it the current directory, so
 * ninmus.xml and log.txt, which the tests read by relative name, resolve there. Dispose restores
 * the previous directory and deletes the folder. Row reads the saved XML back, so the assertions
 * check what reached the disk and not only return values.
 */
using System;
using System.IO;
using System.Xml;
using sh;
using Xunit;

namespace tests
{
    public class FileIOTests : IDisposable
    {
        private string before = Directory.GetCurrentDirectory();
        /// <summary>
        /// xUnit creates a new instance for every test, so every test gets its own folder. Field
        /// initializers run before the constructor body copies into it.
        /// </summary>
        private string folder = Directory.CreateTempSubdirectory().FullName;

        public FileIOTests()
        {
            // The test project must place ninmus.xml in its output folder. Without it, File.Copy
            // throws and every test fails during setup.
            File.Copy(Path.Combine(AppContext.BaseDirectory, "ninmus.xml"), Path.Combine(folder, "ninmus.xml"));
            Directory.SetCurrentDirectory(folder);
        }

        public void Dispose()
        {
            // SetCurrentDirectory is process-wide, which is why the assembly turns off parallel
            // tests. The folder is left before deletion because Windows will not delete a
            // process's current directory.
            Directory.SetCurrentDirectory(before);
            Directory.Delete(folder, true);
        }

        // The fields of one record, each followed by '|'.
        private string Row(int index)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load("ninmus.xml");
            string row = "";
            // Joins each child's text in document order. The first record in
            // AddRefusesATakenNameAndEditRewritesOneRow gives tiger|run fast|10|<today>|0|3|lx|.
            // An index past the last record makes ChildNodes[index] null, and the call throws.
            foreach (XmlNode field in doc.DocumentElement.ChildNodes[index].ChildNodes)
            {
                row += field.InnerText + "|";
            }
            return row;
        }

        [Fact]
        public void SettingsAreWrittenToConfigIniAndReadBack()
        {
            FileIO fileIO = new FileIO();
            fileIO.Writue(folder, "window", "width", "800");
            fileIO.Writue(folder, "user", "name", "Li Lei");
            fileIO.Writue(folder, "window", "width", "1024");
            Assert.Equal("1024", fileIO.ReadValue(folder, "window", "width"));
            Assert.Equal("Li Lei", fileIO.ReadValue(folder, "user", "name"));
            // The user section exists but has no width key, and an empty string is still expected.
            Assert.Equal("", fileIO.ReadValue(folder, "user", "width"));
            // The second width write is expected to replace the value in place, so the file keeps
            // its first-write order without a duplicate key.
            Assert.Equal("[window]\nwidth=1024\n[user]\nname=Li Lei\n", File.ReadAllText(Path.Combine(folder, "config.ini")));
        }

        [Fact]
        public void AddRefusesATakenNameAndEditRewritesOneRow()
        {
            FileIO fileIO = new FileIO();
            string today = DateTime.Now.Date.ToShortDateString();
            Assert.True(fileIO.add("tiger", "run　fast", "10", "3", 0));
            Assert.True(fileIO.add("crane", "fly", "20", "5", 1));
            // The snapshot lets the refused add be checked as a file that is left byte for byte
            // identical.
            string saved = File.ReadAllText("ninmus.xml");
            Assert.False(fileIO.add("crane", "swim", "1", "1", 0));
            Assert.Equal(saved, File.ReadAllText("ninmus.xml"));
            Assert.Equal("tiger|run fast|10|" + today + "|0|3|lx|", Row(0));

            // Swapping today's date for "old" shows that edit restamps only the row it targets.
            File.WriteAllText("ninmus.xml", saved.Replace(today, "old"));
            fileIO.edit(1, "soar", "30", "7", 0);
            Assert.Equal("tiger|run fast|10|old|0|3|lx|", Row(0));
            // The last argument is expected in the fifth field, so crane's 1 from add becomes 0
            // here. Every row also carries lx without it being passed.
            Assert.Equal("crane|soar|30|" + today + "|0|7|lx|", Row(1));
        }

        [Fact]
        public void DelRemovesTheIndexedRecordAndNothingOutOfRange()
        {
            FileIO fileIO = new FileIO();
            fileIO.add("a", "", "", "", 0);
            fileIO.add("b", "", "", "", 0);
            fileIO.add("c", "", "", "", 0);
            fileIO.del(1);
            string saved = File.ReadAllText("ninmus.xml");
            // After one of three records is deleted, only indices 0 and 1 remain, so 2 and -1 are
            // both out of range.
            fileIO.del(2);
            fileIO.del(-1);
            Assert.Equal(saved, File.ReadAllText("ninmus.xml"));
            Assert.StartsWith("a|", Row(0));
            Assert.StartsWith("c|", Row(1));
        }

        [Fact]
        public void OutLogAppendsEachLine()
        {
            FileIO.outLog("one");
            FileIO.outLog("two");
            // The folder is new, so log.txt starts absent and exactly these two lines are
            // expected.
            Assert.Equal(new[] { "one", "two" }, File.ReadAllLines("log.txt"));
        }

        [Fact]
        public void GetARndReachesMaxMinusOne()
        {
            bool[] seen = new bool[2];
            // seen has two slots, so a draw outside 0 and 1 throws IndexOutOfRangeException and
            // fails the test. 200 draws make it very unlikely that a fair source misses either
            // value.
            for (int i = 0; i < 200; i++)
            {
                seen[Functions.getARnd(2)] = true;
            }
            Assert.True(seen[0] && seen[1]);
        }
    }
}
