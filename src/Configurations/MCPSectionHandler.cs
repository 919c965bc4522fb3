using System;
using System.Collections.Generic;
using System.Configuration;
using System.Xml;

namespace MIDENO.Business.Configurations
{
    /// <summary>
    /// Reads the MCPAPIConfig section: one &lt;api category="1" url="..."/&gt; element for each
    /// short code category.
    /// </summary>
    public class MCPSectionHandler : IConfigurationSectionHandler
    {
        private Dictionary<byte, string> urls = new Dictionary<byte, string>();

        public object Create(object parent, object configContext, XmlNode section)
        {
            MCPSectionHandler handler = new MCPSectionHandler();
            foreach (XmlNode node in section.SelectNodes("api"))
            {
                handler.urls[Convert.ToByte(node.Attributes["category"].Value)] = node.Attributes["url"].Value;
            }
            return handler;
        }

        /// <summary>
        /// The URL of the category, or null when the section names none.
        /// </summary>
        public string GetAPIURL(byte category)
        {
            string url;
            urls.TryGetValue(category, out url);
            return url;
        }
    }
}
