// Stand-in for the company library G_CommonDll, which is not available here: only the member that
// ParaHelper calls, LanguagesHelper.Localize.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Xml.Linq;

namespace G_CommonDll
{
    public static class LanguagesHelper
    {
        private static Dictionary<string, string> _texts;

        /// <summary>
        /// Returns the text for key from the language file that LanguagesXmlFilePathName in
        /// G_CommonDll.dll.config names, in the application folder; the key itself when the file
        /// lacks it.
        /// </summary>
        public static string Localize(string key)
        {
            if (_texts == null)
            {
                var config = ConfigurationManager.OpenExeConfiguration(typeof(LanguagesHelper).Assembly.Location);
                string fileName = config.AppSettings.Settings["LanguagesXmlFilePathName"].Value;
                var texts = new Dictionary<string, string>();
                foreach (var text in XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName)).Root.Elements("text"))
                {
                    texts[(string)text.Attribute("key")] = text.Value;
                }
                _texts = texts;
            }
            string value;
            return _texts.TryGetValue(key, out value) ? value : key;
        }
    }
}
