/*
 * Loads the mail list from an XML resource into a static dictionary keyed by mail id and looks
 * records up from it. Init reads the resource only on its first call, and Get returns entries from
 * the shared mMails table. Read loads the text asset and finds the "mails" element under the root,
 * and ReadMails turns each "mail" child into a MailInfo. Because mMails is static and Add keeps
 * the first entry for an id, reading a second file adds to the earlier records and never replaces
 * them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;
public class MailInfo
{
	public int mailId = 0;
	public string sender;
	public string photopath;
	public string item;
	public int amount = 0;
	/// <summary>
	/// Time left until the "due" attribute, measured from the moment the record was read; it does
	/// not count down afterwards.
	/// </summary>
	public TimeSpan duedate;
}

public class Mail
{
	public static bool bInit = false;
	public static Dictionary<int, MailInfo> mMails= new Dictionary<int, MailInfo>();	

	public static void Init()
	{
		// Later calls return early once bInit is set, whatever Read returned.
		if (bInit)
			return;

		string file_name = string.Format("xml/mail_list");		
		Read(file_name);
		bInit = true;
	}

	public static MailInfo Get(int id)
	{
		// Unknown ids give null rather than throwing, so callers must check the result.
		if (!mMails.ContainsKey(id)) {
			return null;
		}
		
		return mMails[id];
	}

	#region 메일 리스트 데이터 리딩
	/*-------------------------------------------------
	 * 메일 리스트 데이터 리딩
	 *-------------------------------------------------*/
	public static bool Read(string fileName)
	{
		TextAsset textAsset = (TextAsset)Resources.Load(fileName);
		if (textAsset == null)
			return false;

		// XML 문서 생성.
		XmlDocument doc = new XmlDocument();
		// With no resolver, LoadXml does not fetch external DTDs or entities the text refers to.
		doc.XmlResolver = null;
		doc.LoadXml(textAsset.text);

		// XML 파일의 루트 선택 
		XmlElement root = doc.DocumentElement;
		if (root == null)
			return false;

		// root["mails"] is the first child element named "mails"; if there is none, ReadMails
		// returns true and nothing is loaded.
		if (!ReadMails(root["mails"]))
			return false;

		return true;
	}

	static bool ReadMails(XmlElement elem)
	{
		if (elem == null)
			return true;

		foreach (XmlNode node in elem.ChildNodes)
		{
			XmlElement child = node as XmlElement;
			if (child == null || child.LocalName != "mail")
				continue;

			// Elements without an id are skipped, but a missing or non-numeric "amount" makes
			// int.Parse throw and stops the whole read.
			if (!child.HasAttribute("id")) 
				continue;

			MailInfo record = new MailInfo();
			record.mailId = int.Parse(child.GetAttribute("id"));
			record.sender = child.GetAttribute("name");
			record.photopath = child.GetAttribute("photospr");
			record.item = child.GetAttribute("item");
			record.amount = int.Parse(child.GetAttribute("amount"));
			// Convert.ToDateTime parses with the current culture; for example, a due time one day
			// after UtcNow gives a TimeSpan of about one day, and a past date gives a negative
			// one.
			record.duedate = (Convert.ToDateTime(child.GetAttribute("due")) - DateTime.UtcNow);

			try
			{
				// Dictionary.Add throws on a repeated id; the catch keeps the first record read
				// for that id.
				mMails.Add(record.mailId, record);
			}
			catch (ArgumentException)
			{
				// 중복 id는 무시
			}
		}

		return true;
	}
	#endregion
}
