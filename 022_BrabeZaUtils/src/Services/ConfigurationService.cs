/*
 * Sets one attribute on every XML element matched by an XPath expression in a configuration file,
 * then saves the file in place. UpdateConfiguration loads the whole document, selects the matching
 * nodes and hands a clone of each to SetAttribute. SetAttribute either overwrites an existing
 * attribute or adds a new one. When the expression matches nothing, the file is still rewritten
 * unchanged.
 */
using System.Xml;
using System.Xml.XPath;
using BrabeZa.Common.Shared.IO;

namespace BrabeZa.Utils.Services
{
    public class ConfigurationService : IConfigurationService
    {
        public void UpdateConfiguration(DiskLocation configFile, string node, string valueAttributeName, object value)
        {
            var doc = new XmlDocument();
            doc.Load(configFile.ToString());

            XPathNavigator navigator = doc.CreateNavigator();
            XPathExpression expression = navigator.Compile(node);
            XPathNodeIterator iterator = navigator.Select(expression);

            while (iterator.MoveNext())
            {
                // The clone is moved onto attributes by SetAttribute, which leaves the iterator's
                // own position alone.
                XPathNavigator nav2 = iterator.Current.Clone();
                SetAttribute(nav2, string.Empty, valueAttributeName, navigator.NamespaceURI, value.ToString());
            }

            doc.Save(configFile.ToString());
        }

        private void SetAttribute(XPathNavigator navigator, string prefix, string localName, string namespaceURI, string value)
        {
            // Navigators over read-only data cannot edit, so such nodes are skipped without error.
            if (!navigator.CanEdit)
            {
                return;
            }

            if (navigator.MoveToAttribute(localName, namespaceURI))
            {
                navigator.SetValue(value);
                navigator.MoveToParent();
            }
            else
            {
                navigator.CreateAttribute(prefix, localName, namespaceURI, value);
            }
        }
    }
}
