/*
 * Stores settings in an INI file named config.ini inside a directory the caller gives, using the
 * Win32 private profile calls. It also keeps a list of records in ninmus.xml under an allNinus
 * root. Each record is a ninmus element whose seven children add appends in a fixed order: name,
 * hy, yd, date, succ, times, which. edit and del find records by position, and edit finds fields
 * by child index, so both depend on that order. Every XML method loads the whole file, changes it
 * and saves it back, with paths relative to the current directory.
 */
using System;
using System.Text;
using System.Xml;
using System.Runtime.InteropServices;

namespace sh
{
    public class FileIO
    {
        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        public static void outLog(string content)
        {
            // log.txt lies in the current directory, beside ninmus.xml.
            System.IO.File.AppendAllText("log.txt", content + Environment.NewLine);
        }

        public void Writue(string path, string section, string key, string value)
        {
            // Writes value under section and key in path\config.ini; the Win32 call creates the
            // file or section when it is absent.
            WritePrivateProfileString(section, key, value, path + "\\config.ini");
        }

        public string ReadValue(string path, string section, string key)
        {
            StringBuilder retVal = new StringBuilder(255);
            // A missing key yields the empty default, and values longer than 254 characters come
            // back cut to fit the 255-character buffer.
            GetPrivateProfileString(section, key, "", retVal, 255, path + "\\config.ini");
            return retVal.ToString();
        }

        public bool add(string name, string hy, string yd, string count, byte kind)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, external references in the file are not fetched while loading.
            doc.XmlResolver = null;
            doc.Load("ninmus.xml");

            XmlNode root;
            root = doc.SelectSingleNode("allNinus");

            XmlNodeList nodes = doc.SelectSingleNode("allNinus").ChildNodes;
            foreach (XmlNode node in nodes)
            {
                // The first child holds the name, so an existing record with the same name makes
                // add return false without saving anything.
                if (node.ChildNodes[0].InnerText == name)
                {
                    return false;
                }
            }

            XmlElement item;
            item = doc.CreateElement("ninmus");

            XmlElement cn;
            cn = doc.CreateElement("name");
            cn.InnerText = name;

            XmlElement gj;
            gj = doc.CreateElement("hy");
            // Full-width spaces (U+3000) become ordinary spaces; edit applies the same change.
            gj.InnerText = hy.Replace("　", " ");

            XmlElement zy;
            zy = doc.CreateElement("yd");
            zy.InnerText = yd;

            XmlElement date;
            date = doc.CreateElement("date");
            date.InnerText = DateTime.Now.Date.ToShortDateString();

            XmlElement isSucc;
            isSucc = doc.CreateElement("succ");
            isSucc.InnerText = "0";

            XmlElement times;
            times = doc.CreateElement("times");
            times.InnerText = count;

            XmlElement which;
            which = doc.CreateElement("which");
            // kind 0 stores lx; any other byte value stores xg.
            if (kind == 0)
            {
                which.InnerText = "lx";
            }
            else
            {
                which.InnerText = "xg";
            }

            // This append order fixes the child indexes edit writes to: 1 hy, 2 yd, 3 date, 5
            // times, 6 which.
            item.AppendChild(cn);
            item.AppendChild(gj);
            item.AppendChild(zy);
            item.AppendChild(date);
            item.AppendChild(isSucc);
            item.AppendChild(times);
            item.AppendChild(which);

            root.AppendChild(item);

            doc.Save("ninmus.xml");

            return true;
        }

        public void edit(int rowNum, string hy, string yd, string count, byte kind)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load("ninmus.xml");

            XmlNodeList nodes = doc.SelectSingleNode("allNinus").ChildNodes;

            // rowNum counts from zero among the allNinus children; an index past the end gives a
            // null node and throws. name and succ are left unchanged.
            nodes[rowNum].ChildNodes[1].InnerText = hy.Replace("　", " ");
            nodes[rowNum].ChildNodes[2].InnerText = yd;
            nodes[rowNum].ChildNodes[3].InnerText = System.DateTime.Now.Date.ToShortDateString();
            nodes[rowNum].ChildNodes[5].InnerText = count;
            if (kind == 0)
            {
                nodes[rowNum].ChildNodes[6].InnerText = "lx";
            }
            else
            {
                nodes[rowNum].ChildNodes[6].InnerText = "xg";
            }

            doc.Save("ninmus.xml");

        }

        public void del(int index)
        {
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.XmlResolver = null;
            xmldoc.Load("ninmus.xml");
            XmlNodeList xmlnodelist = xmldoc.SelectSingleNode("allNinus").ChildNodes;

            for (int i = 0; i < xmlnodelist.Count; i++)
            {
                if (i == index)
                {
                    // An index outside 0 to Count - 1 never matches, so nothing is removed and the
                    // file is not saved.
                    xmldoc.DocumentElement.RemoveChild(xmlnodelist[i]);
                    xmldoc.Save("ninmus.xml");
                    break;
                }
            }
        }
    }
}
