/*
 * Reads, sets and deletes element values in an XML settings file. Elements are addressed by a
 * slash-separated path relative to the document element. SetNodeValue creates the file with a
 * "root" element when missing, builds any missing path elements, and saves indented UTF-8.
 * GetNodeValue returns null when the file, element or parse is unavailable. Open and parse errors
 * in these two are swallowed, but RemoveNode lets load errors propagate.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using System.IO;
using Selvoza.Lib;

namespace Selvoza.Data.Options
{
	/// <summary>
	/// 操作配置文件帮助类
	/// </summary>
	public class OptionXmlUtil
	{
		private OptionXmlUtil() {}		

		/// <summary>
		/// 设置节点值
		/// </summary>
		/// <param name="filePath"></param>
		/// <param name="nodeName"></param>
		/// <param name="nodeValue"></param>
		public static void SetNodeValue(string filePath,string nodeName,string nodeValue)
		{
			// A null or empty value returns early, so this method cannot clear a setting to empty.
			if (nodeValue== null || nodeValue.Length==0)			
			{
				return;
			}
			XmlDocument xdoc = new XmlDocument();
			bool bModified = true;
			if (!File.Exists(filePath))
			{
				///如果文件不存在
				XmlElement xroot = xdoc.CreateElement("root");
				xdoc.AppendChild(xroot);
				string[] childNodes = null;
				// "a/b" splits into ["a","b"], while a path starting with "/" (index 0) is kept
				// whole.
				if (nodeName.IndexOf("/") > 0)
				{
					childNodes = nodeName.Split('/');
				}
				else
				{
					childNodes = new string[]{nodeName};
				}
				XmlElement xCurNode = xroot;
				for (int i = 0; i < childNodes.Length;i++)
				{				
					string xnn = childNodes[i];
					XmlElement xchild = xdoc.CreateElement(xnn);
					if (i == childNodes.Length-1)
					{
						xchild.InnerText = nodeValue;
					}
					xCurNode.AppendChild(xchild);
					xCurNode = xchild;	
				}	

			}
			else
			{
				StreamReader xreader = null;
				try
				{
					xreader = new StreamReader(filePath);
				}
				catch{}
				// If the file cannot be opened, nothing is changed or written.
				if (xreader == null)
				{
					return;
				}					
				try
				{
					XmlTextReader xtr = new XmlTextReader(xreader);
					// With no resolver, external DTDs and entities are not fetched while loading.
					xtr.XmlResolver = null;
					xdoc.Load(xtr);
					XmlElement xmlRoot = xdoc.DocumentElement;
					//判断是否存在对应的节点
					XmlNode xNode = xmlRoot.SelectSingleNode(nodeName);
					if (xNode != null)
					{
						XmlElement xe =(XmlElement)xNode;
						xe.InnerText = nodeValue;
					}
					else
					{
						//如果节点不存在
						string[] childNodes = null;
						if (nodeName.IndexOf("/") > 0)
						{
							childNodes = nodeName.Split('/');
						}
						else
						{
							childNodes = new string[]{nodeName};
						}
						//判断节点是否已经存在
						bool isNodeExists = true;
						string xnode = string.Empty;
						XmlElement xEle = xmlRoot;
						for (int i=0;i < childNodes.Length;i++)
						{
							string cNode = childNodes[i];
							// The path is built up step by step: for "a/b/c" it checks "a", then
							// "a/b", then "a/b/c". Once one step is missing, isNodeExists stays
							// false. For example, if "a" exists but "a/b" does not, both b and c
							// are created under a, and c gets the value.
							xnode = (xnode == string.Empty ? childNodes[i] : xnode + "/" + childNodes[i]);
							if (xmlRoot.SelectSingleNode(xnode) == null)
							{
								isNodeExists = false;
							}
							if (!isNodeExists)
							{
								XmlElement xchild = xdoc.CreateElement(cNode);
								if (i == childNodes.Length-1)
								{
									xchild.InnerText = nodeValue;
								}
								xEle.AppendChild(xchild);
								xEle = xchild;								
							}
							else
							{
								xEle = (XmlElement)xmlRoot.SelectSingleNode(xnode);
							}
						}
					}
				}
				catch(Exception ex)
				{
					string err = ex.Message;
					// A failed load or edit leaves bModified false, so the early return below
					// skips the save and the file is not overwritten.
					bModified = false;
				}
				finally
				{
					xreader.Close();
				}
			}
			///仅在修改配置成功时保存文件
			if (!bModified)
			{
				return;
			}
			XmlTextWriter xWriter = null;
			try
			{
				// The whole file is rewritten. A failed save is swallowed and leaves no signal to
				// the caller.
				xWriter = new XmlTextWriter(filePath, System.Text.Encoding.UTF8);
				xWriter.Formatting = Formatting.Indented;
				xdoc.Save(xWriter);
			}
			catch{}
			finally
			{
				if (xWriter != null)
				{
					xWriter.Close();
				}
			}
		}


		/// <summary>
		/// 删除节点（连同其子节点）
		/// </summary>
		public static void RemoveNode(string filePath,string nodeName)
		{
			if (!File.Exists(filePath))
			{
				return;
			}
			XmlDocument xdoc = new XmlDocument();
			xdoc.XmlResolver = null;
			xdoc.Load(filePath);
			// Only the first element matching the path is removed.
			XmlNode xNode = xdoc.DocumentElement.SelectSingleNode(nodeName);
			if (xNode != null)
			{
				xNode.ParentNode.RemoveChild(xNode);
				xdoc.Save(filePath);
			}
		}

		/// <summary>
		/// 取节点值
		/// </summary>
		/// <param name="filePath"></param>
		/// <param name="nodeName"></param>
		/// <returns></returns>
		public static string GetNodeValue(string filePath,string nodeName)
		{			
			string ret = null;
			if (!File.Exists(filePath))
			{
				return null;
			}
			StreamReader xreader = null;
			try
			{
				xreader = new StreamReader(filePath);
			}
			catch{}
			if (xreader == null)
			{
				return ret;
			}					
			try
			{
				XmlDocument xdoc = new XmlDocument();
				XmlTextReader xtr = new XmlTextReader(xreader);
				xtr.XmlResolver = null;
				xdoc.Load(xtr);
				XmlElement xmlRoot = xdoc.DocumentElement;
				//判断是否存在对应的节点
				XmlNode xNode = xmlRoot.SelectSingleNode(nodeName);
				if (xNode != null)
				{
					XmlElement xe =(XmlElement)xNode;
					// InnerText joins the text of all descendants, so a path to a parent element
					// returns its children's text run together.
					ret = xNode.InnerText;
				}	
				xtr.Close();
			}
			catch{}
			finally
			{
				xreader.Close();
			}

			return ret;
		}
	}
}
