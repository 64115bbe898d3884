/*
 * Pairs a site user id with a picture URL string.
 */
using System.Xml.Serialization;
using System.Xml.Schema;


using SimpleJSON;
public class FriendPicUrl{
	public string siteUserId;
	public string picUrl;
}
