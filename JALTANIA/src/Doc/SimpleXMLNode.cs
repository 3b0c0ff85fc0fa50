/*
 * Holds one XML element: its name, its attributes, its children, and its content, where each
 * child's position is marked by a "¶" placeholder. Serialization first renders the element with
 * those placeholders. It then replaces them one at a time, depth first, with the rendered
 * children, so the placeholders must appear in the same order as the child list. content hides the
 * placeholders, while markedContent keeps them.
 */
using System.Collections.Generic;
using System.Text;

namespace JALTANIA.Doc
{
	public class SimpleXMLNode
	{
		public SimpleXMLNode() : base() {}
		//  ==

		public SimpleXMLNode(string name, string content) : this()
		{
			this.name = name;
			this.content = content;
		}

		public bool isOneLine
		{
			get { return this.m_isOneLine; }
			set { this.m_isOneLine = value; }
		}

		public string name
		{
			get { return this.m_name; }
			set { this.m_name = value; }
		}

		public string content
		{
			// Any "¶" is removed here, including one that came from the source text. Setting a
			// value with no "¶" leaves the children out of ToXmlFormat's output.
			get { return this.m_content.Replace("¶", ""); }
			set { this.m_content = value; }
		}

		public string markedContent
		{
			get { return this.m_content; }
		}
		//  ==

		// Public Fields
		public string combinedContent
		{
			get
			{
				// Inserts each child's expanded marked content at the child's idInParent + 1
				// offset, recursively, and strips placeholders only at the end.
				string res 					= this.markedContent;
				List<SimpleXMLNode> child 	= this.m_childs;
				res 						= getAllContent(res, child);
				return res.Replace("¶", "");
			}
		}
		//  ==

		public int depth
		{
			get { return this.m_depth; }
			set { this.m_depth = value; }
		}

		public int idInParent
		{
			get { return this.m_idInParent; }
			set { this.m_idInParent = value; }
		}
		//  ==

		public List<SimpleXMLNode> childs
		{
			get { return this.m_childs; }
		}

		public List<SimpleXMLAttribute> attributes
		{
			get { return this.m_attributes; }
		}
		//  ==

		//  Public indexer
		public SimpleXMLNode this[string childsName]
		{
			get
			{
				// Searches all descendants, not only direct children, and throws ArgumentException
				// when none has that name.
				SimpleXMLNode xn = FindChild(childsName);
				if(xn == null)
				{
					throw new System.ArgumentException("Cannot Find Specific Child name (" + childsName + ")");
				}
				return xn;
			}
		}

		public SimpleXMLNode this[int childsID]
		{
			get { return this.childs[childsID]; }
			set { this.childs[childsID] = value; }
		}
		//  ==

		//  Public functions
		public SimpleXMLNode FindChild(string name)
		{
			return FindChild(name, -1);
		}

		public SimpleXMLNode FindChild(string name, int depth)
		{
			return SimpleXMLDoc.findNode(this.m_childs, name, depth);
		}

		public SimpleXMLNode[] FindChilds(string name)
		{
			return FindChilds(name, -1);
		}

		public SimpleXMLNode[] FindChilds(string name, int depth)
		{
			List<SimpleXMLNode> xns = new List<SimpleXMLNode>();
			SimpleXMLDoc.findNode(this.m_childs, xns, name, depth);
			return xns.ToArray();
		}

		public SimpleXMLAttribute FindAttribute(string name)
		{
			// Returns the first attribute with that name, or null when there is none.
			foreach(SimpleXMLAttribute xa in m_attributes)
			{
				if(xa.name == name)
				{
					return xa;
				}
			}
			return null;
		}

		public SimpleXMLNode Clone()
		{
			// Copies name, content and parent, and makes new lists that hold the same child and
			// attribute objects, so editing a child through the clone also changes the original's
			// child. depth, idInParent and isOneLine keep their default values.
			return new SimpleXMLNode()
			{
				m_name 		= this.m_name,
				m_content 	= this.m_content,
				m_parent 	= this.m_parent,
				m_childs 	= new List<SimpleXMLNode>(this.m_childs),
				m_attributes = new List<SimpleXMLAttribute>(this.m_attributes)
			};
		}

		public override string ToString()
		{
			return string.Format("[SimpleXMLNode: name={0}, content={1}, depth={2}, idInParent={3}]",
				this.name, this.content, this.depth, this.idInParent);
		}
		//  ==

		public string ToXmlFormat(bool includeChild, bool splitNode)
		{
			if(includeChild)
			{
				// Renders this element with its placeholders still in place, then buildXmlChild
				// fills them in.
				string curr = createXmlFormat(splitNode, null);

				// Build from child
				return buildXmlChild(curr, this.m_childs, splitNode);
			}
			else
			{
				// Without children the placeholders are deleted, so only this element's own text
				// appears.
				return createXmlFormat(splitNode, null).Replace("¶", "");
			}
		}

		public string ToXmlFormat()
		{
			return ToXmlFormat(false, false);
		}

		public string ToXmlFormat(bool includeChild)
		{
			return ToXmlFormat(includeChild, false);
		}
		//  ==

		public SimpleXMLNode[] GetAllChild()
		{
			List<SimpleXMLNode> res = new List<SimpleXMLNode>();
			getAllChild(res, this.m_childs);
			return res.ToArray();
		}
		//  ==

		private string getAllContent(string res, List<SimpleXMLNode> node)
		{
			foreach(SimpleXMLNode child in node)
			{
				res = res.Insert(child.idInParent+1, getAllContent(child.markedContent, child.childs));
			}
			return res;
		}

		private void getAllChild(List<SimpleXMLNode> res, List<SimpleXMLNode> child)
		{
			foreach(SimpleXMLNode c in child)
			{
				res.Add(c);
				getAllChild(res, c.childs);
			}
		}
		//  ==

		private string buildXmlChild(string result, List<SimpleXMLNode> node, bool splitStyle)
		{
			// Find place holder and replace with child content
			foreach(SimpleXMLNode m in node)
			{
				// Each child takes the first placeholder still left, and its own children are
				// rendered before the next sibling. Because the child's markup is inserted where
				// that placeholder was, the child's placeholders come first. Example: for
				// "<p>x¶y¶</p>", c's slot is filled, then c's descendants, then d's slot.
				int contentIndex = result.IndexOf("¶");
				if(contentIndex >= 0)
				{
					result = result.Remove(contentIndex, 1);
					result = result.Insert(contentIndex, m.createXmlFormat(splitStyle, m.markedContent));
				}

				// Run recursive
				result = buildXmlChild(result, m.childs, splitStyle);
			}
			return result;
		}

		private string createXmlFormat(bool splitStyle, string customContent)
		{
			// With splitStyle, the element gets one tab per depth level and, below the root level,
			// a leading newline.
			string split = "";
			if(splitStyle)
			{
				for(int i = 0; i < this.m_depth; i++)
				{
					split += "\t";
				}
			}

			StringBuilder sb = new StringBuilder();
			if(this.m_depth > 0 & splitStyle)
			{
				sb.AppendLine();
			}
			sb.Append(split);
			// One-line nodes render as self-closing tags with their attributes and no content.
			if(this.m_isOneLine == true)
			{
				sb.AppendFormat("<{0}", name);
				foreach(SimpleXMLAttribute xa in this.m_attributes)
				{
					sb.Append(" " + xa.ToXmlFormat());
				}
				sb.Append("/>");
			}
			else
			{
				sb.AppendFormat("<{0}", name);
				foreach(SimpleXMLAttribute xa in this.m_attributes)
				{
					sb.Append(" " + xa.ToXmlFormat());
				}
				sb.Append(">");
				if(string.IsNullOrEmpty(customContent))
				{sb.Append(this.markedContent);}
				else
				{sb.Append(customContent);}
				// The closing tag goes on its own indented line only when the element has both
				// text and children.
				if((!string.IsNullOrEmpty(this.markedContent) && this.m_childs.Count > 0) & splitStyle)
				{
					sb.AppendLine();
					sb.Append(split);
				}
				sb.AppendFormat("</{0}>", name);
			}
			return sb.ToString();
		}
		//  ==

		// We must using internal for variable if user wants to change the sub
		// Change to different class object
		internal string m_name 		= "";
		/// <summary>
		/// Raw content in which "¶" placeholders mark where the children go.
		/// </summary>
		internal string m_content 	= "";
		internal bool m_isOneLine;
		internal int m_depth;

		internal int m_idInParent;
		internal SimpleXMLNode m_parent;

		internal List<SimpleXMLNode> m_childs = new List<SimpleXMLNode>();
		internal List<SimpleXMLAttribute> m_attributes = new List<SimpleXMLAttribute>();
		//  ==
	}
}
