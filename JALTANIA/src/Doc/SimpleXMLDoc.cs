/*
 * Parses XML text in a single character scan into a tree of SimpleXMLNode roots plus one
 * declaration, then searches and writes that tree. Read tracks whether the scan is inside a tag or
 * a comment, and appends the text between tags to the content of the node that is open. It marks
 * each child's position in that content with a "¶" placeholder. When writing, SimpleXMLNode swaps
 * those placeholders for the rendered children, so their count and order must match the child
 * list. The static findNode overloads hold the depth-first search that both this class and
 * SimpleXMLNode use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace JALTANIA.Doc
{
	public class SimpleXMLDoc
	{
		public SimpleXMLDoc()
		{
		}

		/// <summary>
		/// Loads the whole file and parses it with trimContent false.
		/// </summary>
		public SimpleXMLDoc(string xmlFile)
		{
			// Read xml contents from xml file
			Read(File.ReadAllText(xmlFile));
		}
		//  ==

		// Public Fields
		public bool autoTrim
		{
			// When true, this takes precedence over the trimContent argument of Read. A text run
			// made only of whitespace is trimmed to nothing, and a run holding any other character
			// is kept exactly as it is.
			get { return this.m_autoTrim; }
			set { this.m_autoTrim = value; }
		}

		public SimpleXMLDeclare xmlDeclare
		{
			get { return this.m_declare; }
			set { this.m_declare = value; }
		}

		public List<SimpleXMLNode> nodes
		{
			get { return this.m_node; }
		}
		//  ==

		// Public Indexer
		public SimpleXMLNode this[string childsName]
		{
			// Searches at any depth and throws ArgumentException instead of returning null when no
			// node has that name.
			get
			{
				SimpleXMLNode xn = FindNode(childsName);
				if(xn == null)
				{
					throw new ArgumentException("Cannot Find Specific Child name (" + childsName + ")");
				}
				return xn;
			}
		}

		public SimpleXMLNode this[int childsID]
		{
			// Reads or replaces a root node by its position; the list's own range checks apply.
			get { return this.m_node[childsID]; }
			set { this.m_node[childsID] = value; }
		}
		//  ==

		// Public Functions
		public SimpleXMLNode FindNode(string name)
		{
			return FindNode(name, -1);
		}

		public SimpleXMLNode FindNode(string name, int depth)
		{
			// A depth of -1 matches any depth; any other value matches only nodes whose stored
			// depth equals it, where roots are 0.
			return SimpleXMLDoc.findNode(this.m_node, name, depth);
		}

		public SimpleXMLNode[] FindNodes(string name)
		{
			return FindNodes(name, -1);
		}

		public SimpleXMLNode[] FindNodes(string name, int depth)
		{
			List<SimpleXMLNode> xns = new List<SimpleXMLNode>();
			// Collects every match in depth-first order, visiting each node before its
			// descendants.
			SimpleXMLDoc.findNode(this.m_node, xns, name, depth);
			return xns.ToArray();
		}

		public SimpleXMLNode[] GetAllNodes()
		{
			List<SimpleXMLNode> xns = new List<SimpleXMLNode>();
			// Each root is followed by all of its descendants, so the array is in document order.
			foreach(SimpleXMLNode n in this.m_node)
			{
				xns.Add(n);
				xns.AddRange(n.GetAllChild());
			}
			return xns.ToArray();
		}

		public void ReadFile(string xmlFile)
		{
			ReadFile(xmlFile, false);
		}

		public void ReadFile(string xmlFile, bool trimContent)
		{
			// Read xml contents from xml file
			Read(File.ReadAllText(xmlFile), trimContent);
		}

		public void Read(string xmlText)
		{
			Read(xmlText, false);
		}

		public void Read(string xmlText, bool trimContent)
		{
			// Each call starts from a fresh declaration and root list, so earlier parse results
			// are discarded.
			m_declare = new SimpleXMLDeclare();
			m_node = new List<SimpleXMLNode>();

			// Index of node
			char c;
			bool insideNode = false;
			bool insideComment = false;
			int count = xmlText.Length;
			// currentIndex holds the position of the latest '<' and lastNodeEndIndex the latest
			// '>', so the text between them is content of the open node. deepIndex counts nesting,
			// with roots at 0.
			int currentIndex = -1;
			int lastNodeEndIndex = -1;
			int deepIndex = 0;
			SimpleXMLNode currentNode = null;

		  for(int i = 0; i < count; i++)
		  {
				c = xmlText[i];

				if(c == '<' && !insideNode)
				{
					currentIndex = i;

					// Catch it
					if(currentIndex >= lastNodeEndIndex && currentNode != null)
					{
						// Text before the first root is dropped because currentNode is still null.
						// After that, each run between '>' and '<' is appended to the open node.
						// Example: in "<a>hi<b/>" with lastNodeEndIndex 2 and '<' at 5,
						// Substring(3, 2) gives "hi".
						StringBuilder ctn 	= new StringBuilder(currentNode.m_content);
						string cachedText 	= xmlText.Substring(lastNodeEndIndex + 1, currentIndex - lastNodeEndIndex - 1);

						if(autoTrim)
						{
							// With autoTrim, only whitespace-only runs are trimmed, such as the
							// newline and indent between tags, and mixed text is left untouched.
							// Without autoTrim, trimContent trims every run.
							bool hasNonBlankSpaceChar = false;
							foreach(char cl in cachedText)
							{
								if(!char.IsWhiteSpace(cl))
								{
									hasNonBlankSpaceChar = true;
									break;
								}
							}

							if(hasNonBlankSpaceChar)
							{
								ctn.Append(cachedText);
							}
							else
							{
								ctn.Append(cachedText.Trim());
							}
						}
						else if(trimContent == true)
						{
							ctn.Append(cachedText.Trim());
						}
						else
						{
							ctn.Append(cachedText);
						}

						// Save content
						currentNode.m_content = ctn.ToString();
					}

					insideNode = true;
				}
				else if(insideNode)
				{
					// Check for comment
					if(c == '!' && i == currentIndex + 1 && !insideComment)
					{
						// A '!' right after '<' sets comment mode, so the '>' that closes a comment is not taken
						// as an opening, closing or self-closing tag.
						insideComment = true;
					}

					if(c == '>')
					{
						// A '>' right after '?' closes the declaration. Its attributes are parsed
						// with '?' ignored and then copied into m_declare.
						if(xmlText[i - 1] == '?' && !insideComment)
						{
							// this is declare tag
							SimpleXMLNode xn_declare = new SimpleXMLNode();
							readHeaderAndAttrib(currentIndex + 1, i - currentIndex - 1, ref xmlText, xn_declare, "?");

							// Future for read header
							m_declare.FromXMLNode(xn_declare);
						}
						else
						{
							// A '/' right before '>' marks a self-closing tag. The span passed on
							// excludes '<' and the trailing "/>", and the node sits one level
							// below the open node. Like any other child, it gets a placeholder in
							// the parent's content; with no open node it is a root of its own.
							if(xmlText[i - 1] == '/' && !insideComment)
							{
								// Self closing single node one line
								SimpleXMLNode xn = new SimpleXMLNode();
								readHeaderAndAttrib(currentIndex + 1, i - currentIndex - 2, ref xmlText, xn, "\n");
								xn.m_isOneLine = true;
								if(currentNode == null)
								{
									m_node.Add(xn);
								}
								else
								{
									xn.m_depth = deepIndex + 1;

									// Add placeholder on parent for convert xml text to string using ToXmlFormat
									currentNode.m_content += "¶";

									// Add to parent
									currentNode.m_childs.Add(xn);
								}
							}
							else if(xmlText[currentIndex + 1] == '/' && !insideComment)
							{
								// Close parent node
								for(int d = i - 1; d >= 0; d--)
								{
									// A closing tag such as "</b>" moves back to the parent and
									// one level up. The backward search stops at the nearest '/',
									// which here is the one after '<', so each closing tag pops
									// exactly once.
									if(xmlText[d] == '/')
									{
										currentNode = currentNode.m_parent;
										deepIndex--;
										break;
									}
								}
							}
							else if(xmlText[i - 1] == '-' || (insideComment && xmlText[currentIndex + 2] != '-'))
							{
								// end comment; a "<!" that opens no comment, such as a doctype, ends at its first '>'
								insideComment = false;
							}
							else if(!insideComment)
							{
								// An opening tag with no open node starts a new root at depth 0.
								// Otherwise it becomes a child one level deeper and then the open
								// node, so its content and children collect there until its
								// closing tag.
								if(currentNode == null)
								{
									// Give new deep value
									deepIndex = 0;

									// Give parent node
									currentNode = new SimpleXMLNode();
									readHeaderAndAttrib(currentIndex + 1, i - currentIndex - 1, ref xmlText, currentNode, "\n");
										currentNode.m_depth = deepIndex;

										// Add to main
										m_node.Add(currentNode);
								}
								else
								{
									// Give new deep value
									deepIndex++;

									// Give child node
									int contentCount = countAllCharContent(currentNode.m_childs, 0);

									SimpleXMLNode child = new SimpleXMLNode();
									readHeaderAndAttrib(currentIndex + 1, i - currentIndex - 1, ref xmlText, child, "\n");
										child.m_parent = currentNode;
										// idInParent is the parent's marked content length so far
										// (placeholders included) plus the content lengths of all its existing
										// descendants; combinedContent uses this position to
										// splice in the child's text. Example: a parent with
										// content "ab" and no earlier children gives 2.
										child.m_idInParent = currentNode.markedContent.Length + contentCount;

										// Add placeholder on parent for convert xml text to string using ToXmlFormat
										currentNode.m_content += "¶";

										// Add to parent
										currentNode.m_childs.Add(child);

										// Select child node
										currentNode = child;
										currentNode.m_depth = deepIndex;
								}
							}
						}
						// Every '>' leaves tag mode, including one inside a comment, and marks
						// where the next content run starts.
						lastNodeEndIndex = i;
						insideNode = false;
					}
				}
		  }
		}

		public string WriteToText(bool splitNode = false)
		{
			StringBuilder sb = new StringBuilder();

			// A document never read writes the default declaration. The final Trim drops the
			// trailing newline.
			sb.Append(m_declare.ToXmlFormat());
			sb.AppendLine();

			foreach(SimpleXMLNode node in this.m_node)
			{
				// With splitNode, each node goes on its own line, indented with tabs by depth.
				sb.Append(node.ToXmlFormat(true, splitNode));
				sb.AppendLine();
			}
			return sb.ToString().Trim();
		}

		public void WriteToFile(string xmlFile)
		{
			WriteToFile(xmlFile, false);
		}

		public void WriteToFile(string xmlFile, bool splitNode)
		{
			File.WriteAllText(xmlFile, WriteToText(splitNode));
		}
		//  ==

		private int countAllCharContent(List<SimpleXMLNode> node, int start)
		{
			// Adds each descendant's raw content length, placeholders included, to the running
			// total start and returns it. Example: children with contents "x¶" and "yz" and no
			// grandchildren turn a start of 0 into 4.
			foreach(SimpleXMLNode n in node)
			{
				if(!string.IsNullOrEmpty(n.m_content))
				{start += n.m_content.Length;}
				start = countAllCharContent(n.childs, start);
			}
			return start;
		}

		// Private functions
		private void readHeaderAndAttrib(int startID, int count, ref string txt, SimpleXMLNode node, string ignoreChar)
		{
			// Splits a tag span into a name and quoted attributes, skipping a leading character
			// listed in ignoreChar by advancing lastID. The first whitespace (space or line break)
			// ends the name. After that, '=' outside quotes closes an attribute name, trimmed, and
			// a pair of double quotes bounds its value; the attribute is added when the closing
			// quote is seen. With no whitespace, the whole span becomes the name.
			int lastID 					= startID;
			bool insideQuote 		= false;
			SimpleXMLAttribute xa = null;

			for(int i = startID; i < (count + startID); i++)
			{
				if(i == lastID && (string.IsNullOrEmpty(ignoreChar)
				|| isContainChar(ignoreChar, txt[i])))
				{
					lastID++;
				}
				else if(char.IsWhiteSpace(txt[i]) && xa == null)
				{
					// no tag name, provide assign the name
					if(string.IsNullOrEmpty(node.m_name))
					{
						node.m_name = txt.Substring(lastID, i - lastID);
					}
					lastID = i;
					xa = new SimpleXMLAttribute();
				}
				else if(xa != null)
				{
					if(txt[i] == '=' && !insideQuote)
					{
						xa.m_name = txt.Substring(lastID + 1, i - lastID - 1).Trim();
					}
					else if(txt[i] == '"')
					{
						if(insideQuote == false)
						{
							insideQuote = true;
							lastID = i;// Start point of value
						}
						else if(insideQuote == true)
						{
							xa.m_content = txt.Substring(lastID + 1, i - lastID - 1);
							node.m_attributes.Add(xa);
							insideQuote = false;
							xa = null;
						}
					}
				}
			}

			// no tag name, provide assign the name
			if(string.IsNullOrEmpty(node.m_name))
			{node.m_name = txt.Substring(startID, count);}
		}

		/// <summary>
		/// Returns true when any character of check occurs in text; the tag parser passes
		/// ignoreChar as text and the current character as check.
		/// </summary>
		private bool isContainChar(string text, params char[] check)
		{
			foreach(char c in text)
			{
				foreach(char f in check)
				{
					if(c == f)
					{
						return true;
					}
				}
			}
			return false;
		}

		// Static functions
		internal static SimpleXMLNode findNode(List<SimpleXMLNode> startNodes, string name, int depth)
		{
			// Each node at this level is tested before any descent, and only the first non-null
			// result from below is kept. A later sibling that matches still wins over that kept
			// result.
			SimpleXMLNode hasNode = null;
			foreach(SimpleXMLNode node in startNodes)
			{
				if(depth >= 0)
				{
					if(node.m_depth == depth && node.m_name == name)
					{
						return node;
					}
				}
				else
				{
					// By name and depth auto
					if(node.m_name == name)
					{
						return node;
					}
				}
				if(hasNode == null)//find only first
				{
					hasNode = SimpleXMLDoc.findNode(node.m_childs, name, depth);
				}
			}
			return hasNode;
		}

		internal static void findNode(List<SimpleXMLNode> startNodes, List<SimpleXMLNode> addedNodes, string name, int depth)
		{
			// Uses the same test as the single-result search but keeps every match, visiting each
			// node before its children.
			foreach(SimpleXMLNode node in startNodes)
			{
				if(depth >= 0)
				{
					if(node.m_depth == depth && node.m_name == name)
					{
						addedNodes.Add(node);
					}
				}
				else
				{
					// By name and depth auto
					if(node.m_name == name)
					{
						addedNodes.Add(node);
					}
				}
				SimpleXMLDoc.findNode(node.m_childs, addedNodes, name, depth);
			}
		}

		// Private variables
		private SimpleXMLDeclare m_declare = new SimpleXMLDeclare();
		private bool m_autoTrim;
		/// <summary>
		/// Root nodes of the document; Read replaces this list.
		/// </summary>
		private List<SimpleXMLNode> m_node = new List<SimpleXMLNode>();
	}
}
