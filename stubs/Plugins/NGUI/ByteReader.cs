// Stand-in for NGUI's ByteReader (Tasharen NGUI 3.x): reads UTF-8 text line by line and as CSV rows (quoted fields, "" escapes, literal \n).
using System.Text;
using UnityEngine;

public class ByteReader
{
	byte[] mBuffer;
	int mOffset = 0;

	public ByteReader(byte[] bytes) { mBuffer = bytes; }
	public ByteReader(TextAsset asset) { mBuffer = asset.bytes; }

	public bool canRead { get { return mBuffer != null && mOffset < mBuffer.Length; } }

	// One raw line without its line break; null at the end.
	string ReadRawLine()
	{
		if (!canRead) return null;
		int start = mOffset;
		while (mOffset < mBuffer.Length && mBuffer[mOffset] != '\n' && mBuffer[mOffset] != '\r') ++mOffset;
		int end = mOffset;
		if (mOffset < mBuffer.Length && mBuffer[mOffset] == '\r') ++mOffset;
		if (mOffset < mBuffer.Length && mBuffer[mOffset] == '\n') ++mOffset;
		if (start == 0 && end >= 3 && mBuffer[0] == 0xEF && mBuffer[1] == 0xBB && mBuffer[2] == 0xBF) start = 3;
		return Encoding.UTF8.GetString(mBuffer, start, end - start);
	}

	// The next line that holds more than blanks and control characters; null at the end.
	public string ReadLine()
	{
		while (canRead)
		{
			string line = ReadRawLine();
			if (line.Trim().Length > 0) return line;
		}
		return null;
	}

	// The fields of the next CSV row (a quoted field may run over line breaks); null at the end.
	public BetterList<string> ReadCSV()
	{
		string line = ReadLine();
		if (line == null) return null;

		BetterList<string> fields = new BetterList<string>();
		StringBuilder field = new StringBuilder();
		bool quoted = false;
		int i = 0;

		while (true)
		{
			if (i >= line.Length)
			{
				if (!quoted) break;
				string next = ReadRawLine();
				if (next == null) break;
				field.Append('\n');
				line = next;
				i = 0;
				continue;
			}

			char ch = line[i++];

			if (quoted)
			{
				if (ch == '"')
				{
					if (i < line.Length && line[i] == '"') { field.Append('"'); ++i; }
					else quoted = false;
				}
				else field.Append(ch);
			}
			else if (ch == '"' && field.Length == 0) quoted = true;
			else if (ch == ',')
			{
				fields.Add(field.ToString().Replace("\\n", "\n"));
				field.Length = 0;
			}
			else field.Append(ch);
		}

		if (field.Length > 0) fields.Add(field.ToString().Replace("\\n", "\n"));
		return fields;
	}
}
