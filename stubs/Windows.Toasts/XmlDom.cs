// Stand-in for Windows.Data.Xml.Dom: the few DOM calls WelraVik makes on a toast template, over
// System.Xml.
using System.Collections;
using System.Collections.Generic;

namespace Windows.Data.Xml.Dom
{
    public interface IXmlNode
    {
        /// <summary>Null for a node that has no attributes (a text node).</summary>
        XmlNamedNodeMap Attributes { get; }

        object NodeValue { get; set; }

        IXmlNode AppendChild(IXmlNode newChild);
    }

    public class XmlDocument
    {
        internal XmlDocument(string xml)
        {
            Document.LoadXml(xml);
        }

        internal System.Xml.XmlDocument Document { get; } = new System.Xml.XmlDocument();

        public XmlNodeList GetElementsByTagName(string tagName)
        {
            var nodes = new List<IXmlNode>();
            foreach (System.Xml.XmlNode node in Document.GetElementsByTagName(tagName))
            {
                nodes.Add(XmlNode.Wrap(node));
            }

            return new XmlNodeList(nodes);
        }

        public XmlText CreateTextNode(string data)
        {
            return new XmlText(Document.CreateTextNode(data));
        }
    }

    public class XmlNodeList : IReadOnlyList<IXmlNode>
    {
        private readonly List<IXmlNode> _mNodes;

        internal XmlNodeList(List<IXmlNode> nodes)
        {
            _mNodes = nodes;
        }

        public IXmlNode this[int index] => _mNodes[index];

        public int Count => _mNodes.Count;

        public IEnumerator<IXmlNode> GetEnumerator() => _mNodes.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class XmlNamedNodeMap
    {
        private readonly System.Xml.XmlAttributeCollection _mAttributes;

        internal XmlNamedNodeMap(System.Xml.XmlAttributeCollection attributes)
        {
            _mAttributes = attributes;
        }

        /// <summary>Null when there is no attribute of that name.</summary>
        public IXmlNode GetNamedItem(string name)
        {
            System.Xml.XmlAttribute attribute = _mAttributes[name];
            return attribute == null ? null : XmlNode.Wrap(attribute);
        }
    }

    /// <summary>An element or attribute of the document.</summary>
    public class XmlNode : IXmlNode
    {
        internal XmlNode(System.Xml.XmlNode node)
        {
            Node = node;
        }

        internal System.Xml.XmlNode Node { get; }

        public XmlNamedNodeMap Attributes => Node.Attributes == null ? null : new XmlNamedNodeMap(Node.Attributes);

        public object NodeValue
        {
            get => Node.Value;
            set => Node.Value = value?.ToString();
        }

        public IXmlNode AppendChild(IXmlNode newChild)
        {
            Node.AppendChild(((XmlNode) newChild).Node);
            return newChild;
        }

        internal static IXmlNode Wrap(System.Xml.XmlNode node)
        {
            return node is System.Xml.XmlText text ? new XmlText(text) : new XmlNode(node);
        }
    }

    public class XmlText : XmlNode
    {
        internal XmlText(System.Xml.XmlText text) : base(text)
        {
        }
    }
}
