/*
 * Holds XML attributes as name and content pairs, and the XML declaration with its version,
 * encoding and standalone flag. SimpleXMLDeclare turns itself into a SimpleXMLNode named "xml"
 * whose three attributes come in a fixed order, and reads those settings back from a parsed node.
 * It writes the "<?xml ...?>" line by reading that node's attributes by position.
 */
using System.Text;

namespace JALTANIA.Doc
{
    public class SimpleXMLAttribute 
    {
        /// <summary>
        /// Internal so the parser in the same assembly can set name and content directly; both
        /// start null.
        /// </summary>
        internal string m_name = null;
        internal string m_content = null;
        public SimpleXMLAttribute() { }
        public SimpleXMLAttribute(string name,string content)
        {
            m_name = name;
            m_content = content;
        }
        public string name {
            get {
                return m_name;
            }
            set {
                m_name = value;
            }
        }
        public string content
        {
            get
            {
                return m_content;
            }
            set
            {
                m_content = value;
            }
        }
        /// <summary>
        /// A new attribute with the same two strings, so renaming or editing the clone leaves this
        /// one unchanged.
        /// </summary>
        public SimpleXMLAttribute Clone() {
            return new SimpleXMLAttribute() { m_name = m_name, m_content = m_content };
        }
        public override string ToString()
        {
            return string.Format("[SimpleXMLAttribute: name={0}, content={1}]", name, content);
        }
 
        public string ToXmlFormat()
        {
            // Gives name="content" with the content as stored; a null name or content formats as
            // an empty string.
            return string.Format("{0}=\""+"{1}"+"\"",name,content);
        }
    }

    public class SimpleXMLDeclare {
        public string version = "1.0";
        /// <summary>
        /// ToXMLNode writes HeaderName upper-cased, so this default UTF8Encoding is written as
        /// "UTF-8".
        /// </summary>
        public Encoding encoding = new UTF8Encoding();
        public bool standalone = true;
        public SimpleXMLNode ToXMLNode()
        {
            return new SimpleXMLNode()
            {
                name = "xml",
                attributes ={
                    new SimpleXMLAttribute(nameof(version),version),
                    new SimpleXMLAttribute("encoding",encoding.HeaderName.ToUpper()),
                    new SimpleXMLAttribute("standalone",standalone?"yes":"no")
                }
            };
        }
        /// <summary>
        /// 会自动检测
        /// </summary>
        public void FromXMLNode(SimpleXMLNode node)
        {
            // Each setting changes only when its attribute is present; a missing one keeps its
            // current value.
            var temp = node.FindAttribute(nameof(version));
            if (temp != null)
                version = temp.content;

            // The attribute text is taken as an encoding name, so a written "UTF-8" reads back;
            // Encoding.GetEncoding throws on a name it does not know.
            temp = node.FindAttribute(nameof(encoding));
            if (temp != null)
                encoding = Encoding.GetEncoding(temp.content);
            
            temp = node.FindAttribute(nameof(standalone));
            // Only "yes" or "true", in any letter case, give true; any other value present sets
            // false.
            if (temp != null)
                standalone = temp.content.ToLower()=="yes"|| temp.content.ToLower() == "true";
        }
        public string ToXmlFormat()
        {
            SimpleXMLNode simpleXMLNode = this.ToXMLNode();
            // Indexes 0, 1 and 2 follow the order in which ToXMLNode adds version, encoding and
            // standalone; reordering that list would swap the written values.
            return $"<?xml version=\"{simpleXMLNode.attributes[0].content}\" encoding=\"{simpleXMLNode.attributes[1].content}\" standalone=\"{simpleXMLNode.attributes[2].content}\"?>";
        }

        public override string ToString()
        {
            return string.Format("[XMLDeclare: version={0}, encoding={1}, standalone={2}]", version, encoding.HeaderName, standalone);
        }

    }
}
