// Stand-in for the TranslationByMarkupExtension library, which no package registry serves.
// It holds only the members PelvaTra-TEXT calls: TranslationManager with its provider, and
// XmlTranslationProvider, which reads the translations from an XML string of the form
// <Translations><Translation Key="General.AppName">PelvaTra-TEXT</Translation>...</Translations>.
using System.Collections.Generic;
using System.Xml;

namespace TranslationByMarkupExtension
{
    public interface ITranslationProvider
    {
        string Translate(string key);
    }

    public class TranslationManager
    {
        private static readonly TranslationManager m_instance = new TranslationManager();

        public static TranslationManager Instance
        {
            get { return m_instance; }
        }

        public ITranslationProvider TranslationProvider { get; set; }

        /// <summary>
        /// Translates the key through the current provider; a key it does not know comes back as it is.
        /// </summary>
        public static string Translate(string key)
        {
            return Instance.TranslationProvider == null ? key : Instance.TranslationProvider.Translate(key);
        }
    }

    public class XmlTranslationProvider : ITranslationProvider
    {
        private readonly Dictionary<string, string> m_translations = new Dictionary<string, string>();

        public XmlTranslationProvider(string xml)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(xml);
            foreach (XmlElement element in xmlDoc.DocumentElement.GetElementsByTagName("Translation"))
            {
                m_translations[element.GetAttribute("Key")] = element.InnerText;
            }
        }

        public string Translate(string key)
        {
            string text;
            return m_translations.TryGetValue(key, out text) ? text : key;
        }
    }
}
