/*
 * Appends a timestamped line and a dashed separator to the file named by Global.logName, creating
 * the file first if it does not exist.
 */
using System;

namespace EcommerceTray
{
    public class Log
    {
        public static void AddLog(string text)
        {
            string path = Global.logName;

            if (!System.IO.File.Exists(path))
            {
                System.IO.File.Create(path).Close();
            }

            using (System.IO.StreamWriter w = System.IO.File.AppendText(path))
            {
                w.WriteLine($"{DateTime.Now} - {text}");
                w.WriteLine("-----------------------------------------");
            }
        }
    }
}
