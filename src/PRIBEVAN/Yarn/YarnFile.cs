using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace PRIBEVAN.Yarn
{
    /// <summary>
    /// Reads a dialogue file: a JSON array of nodes, each with a title, tags and a body.
    /// </summary>
    public static class YarnFile
    {
        /// <summary>
        /// The nodes by title, ignoring case.
        /// </summary>
        public static Dictionary<string, Node> ReadNodes(string json)
        {
            var nodes = new Dictionary<string, Node>(StringComparer.OrdinalIgnoreCase);
            foreach (var item in JArray.Parse(json))
            {
                var node = new Node
                {
                    title = (string)item["title"],
                    tag = (string)item["tags"] ?? string.Empty,
                    text = ((string)item["body"] ?? string.Empty).Replace("\r", string.Empty)
                };
                nodes[node.title] = node;
            }
            return nodes;
        }
    }
}
