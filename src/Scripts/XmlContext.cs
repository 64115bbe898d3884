/*
 * Base for named contexts loaded from XML. Read stores the path that GetFullPath returns, Regist
 * and Get share one static name table across all subclasses, and QueryValue reads a number from a
 * named child's "value" attribute.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

//-------------------------------------------------------------------
// XmlContext
//-------------------------------------------------------------------
public class XmlContext
{
	// Struct
	string		m_strFullPath;
	
	// Function
	public virtual bool Read(string fileName)
	{		
		m_strFullPath = fileName;
		return true;
	}
	
	protected static void Regist(string strName, XmlContext xmlContext)
	{
		// Dictionary.Add throws on a duplicate name, so each name can be registered only once.
		m_XmlContexts.Add(strName, xmlContext);
	}
		
	protected static XmlContext Get(string strName)
	{
		// Returns null for unknown names instead of throwing.
		if (m_XmlContexts.ContainsKey(strName))			return m_XmlContexts[strName];
		
		return null;
	}
	
	protected bool QueryValue(XmlElement elem, string str, out int nValue)
	{
		nValue = 0;

        if (elem == null || elem[str] == null)
			return false;
		// Returns false when the child or its attribute is missing, but non-numeric text makes
		// int.Parse throw.
		if (elem[str].HasAttribute("value"))	nValue = int.Parse(elem[str].GetAttribute("value"));
		else									return false;
			
		return true;
	}
    
	protected bool QueryValue(XmlElement elem, string str, out float fValue)
	{
		fValue = 0;
		
        if (elem == null || elem[str] == null)
			return false;
        // float.Parse uses the current culture's decimal separator.
        if (elem[str].HasAttribute("value")) fValue = float.Parse(elem[str].GetAttribute("value"));
		else									return false;
			
		return true;
	}

	static Dictionary<string, XmlContext>		m_XmlContexts = new Dictionary<string, XmlContext>();

	public string GetFullPath() { return m_strFullPath; }	
}
