/*
 * Holds a win flag plus score, gamemoney and royalseal integers, all starting false or zero.
 */
using System.Xml.Serialization;
using System.Xml.Schema;

using SimpleJSON;
public class LastPlayResult
{
	public bool win = false;
	public int score = 0;
	public int gamemoney = 0;
	public int royalseal = 0;

	public LastPlayResult(){}
}
