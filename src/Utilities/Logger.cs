/*
 * Appends timestamped lines to a per-day text file in a Log folder under the current directory,
 * and does nothing when it was constructed disabled. Each call reopens the file in append mode and
 * then closes it, so no file stays open between calls.
 */
using System;
using System.IO;

namespace ParaHelper.Utilities
{
    public class Logger
    {
        private readonly bool _enabled;

        public Logger(bool enabled)
        {
            _enabled = enabled;
        }

        public void Log(string msg)
        {
            if(!_enabled)
            {
                return;
            }

            string fileName = String.Format(@".\Log\Log_{0}.txt", DateTime.Now.ToString("yyMMdd"));
            string path = Path.GetDirectoryName(fileName);
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            using (StreamWriter sw = new StreamWriter(fileName, true))
            {
                string content = String.Format("{0} {1}", DateTime.Now.ToString("HH:mm:ss"), msg);
                sw.WriteLine(content);
            }
        }
    }
}
