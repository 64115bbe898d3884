using System.Xml.Serialization;
using System.Xml.Schema;

using P31RestKit;

using SimpleJSON;
public class FriendPicUrl{
	public string siteUserId;
	public string picUrl;
}
