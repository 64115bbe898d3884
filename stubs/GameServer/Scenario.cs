// Stand-in servers' scenario: the file format that Program.cs describes, read into blocks of packets named by the game's protocol enums.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

public class Scenario
{
	public class Send
	{
		public Scenario Owner;
		public string Name;
		public ushort Id;
		public List<string[]> Values = new List<string[]>();
		public string Text;
		public bool Close;

		public NxPacket Build()
		{
			NxPacket packet = new NxPacket(Id);
			foreach (string[] value in Values)
				Owner.Write(packet, value[0], value[1]);
			return packet;
		}
	}

	static readonly Type[] ProtocolEnums = { typeof(GCProtocol), typeof(ACProtocol), typeof(GAProtocol), typeof(MAPS), typeof(Protocols), typeof(enPROTOCOL) };
	static readonly Assembly Game = typeof(NxPacket).Assembly;

	public Dictionary<string, ushort> Ports = new Dictionary<string, ushort>();
	Dictionary<string, List<Send>> mOnConnect = new Dictionary<string, List<Send>>();
	Dictionary<ushort, List<List<Send>>> mOnPacket = new Dictionary<ushort, List<List<Send>>>();
	Dictionary<ushort, string> mOnNames = new Dictionary<ushort, string>();
	Dictionary<ushort, int> mTurns = new Dictionary<ushort, int>();
	object mLock = new object();

	public static Scenario Load(string path, Dictionary<string, ushort> ports)
	{
		Scenario scenario = new Scenario();
		scenario.Read(path);

		foreach (KeyValuePair<string, ushort> port in ports)
			scenario.Ports[port.Key] = port.Value;

		// Every packet is built once here, so that a wrong value shows before a client connects
		foreach (List<Send> sends in scenario.mOnConnect.Values)
			foreach (Send send in sends)
				send.Build();
		foreach (List<List<Send>> blocks in scenario.mOnPacket.Values)
			foreach (List<Send> sends in blocks)
				foreach (Send send in sends)
					send.Build();
		return scenario;
	}

	void Read(string path)
	{
		List<Send> block = null;
		int lineNo = 0;
		foreach (string line in File.ReadAllLines(path))
		{
			lineNo++;
			List<string> words = Split(line);
			if (words.Count == 0)
				continue;
			try
			{
				switch (words[0])
				{
					case "include":
						Read(Path.Combine(Path.GetDirectoryName(path), words[1]));
						break;
					case "connect":
						block = new List<Send>();
						mOnConnect[words[1]] = block;
						break;
					case "on":
						ushort id = OnId(words[1]);
						block = new List<Send>();
						if (!mOnPacket.ContainsKey(id))
							mOnPacket[id] = new List<List<Send>>();
						mOnPacket[id].Add(block);
						mOnNames[id] = words[1];
						break;
					case "close":
						block.Add(new Send { Owner = this, Name = "close", Close = true, Text = "" });
						break;
					case "send":
						Send send = new Send();
						send.Owner = this;
						send.Name = words[1];
						send.Id = EnumId(words[1]);
						for (int i = 2; i < words.Count; i++)
						{
							int colon = words[i].IndexOf(':');
							send.Values.Add(new string[] { words[i].Substring(0, colon), words[i].Substring(colon + 1) });
						}
						send.Text = string.Join(" ", words.GetRange(2, words.Count - 2));
						block.Add(send);
						break;
					default:
						throw new FormatException("unknown statement '" + words[0] + "'");
				}
			}
			catch (Exception e)
			{
				throw new FormatException(string.Format("{0}:{1}: {2}", path, lineNo, e.Message), e);
			}
		}
	}

	// Words split on blanks; double quotes keep blanks inside a word and are dropped; '#' outside quotes ends the line
	static List<string> Split(string line)
	{
		List<string> words = new List<string>();
		StringBuilder word = null;
		bool quoted = false;
		foreach (char c in line)
		{
			if (c == '"')
			{
				quoted = !quoted;
				if (word == null)
					word = new StringBuilder();
			}
			else if (!quoted && c == '#')
				break;
			else if (!quoted && char.IsWhiteSpace(c))
			{
				if (word != null)
					words.Add(word.ToString());
				word = null;
			}
			else
			{
				if (word == null)
					word = new StringBuilder();
				word.Append(c);
			}
		}
		if (word != null)
			words.Add(word.ToString());
		return words;
	}

	static ushort EnumId(string name)
	{
		int dot = name.IndexOf('.');
		foreach (Type type in ProtocolEnums)
		{
			string member = name;
			if (dot >= 0)
			{
				if (name.Substring(0, dot) != type.Name)
					continue;
				member = name.Substring(dot + 1);
			}
			if (Enum.IsDefined(type, member))
				return (ushort)Convert.ToInt32(Enum.Parse(type, member));
		}
		throw new FormatException("no protocol enum member '" + name + "'");
	}

	static ushort OnId(string name)
	{
		ushort number;
		if (ushort.TryParse(name, out number))
			return number;

		Type type = Game.GetType(name);
		if (type != null && typeof(CSPacket).IsAssignableFrom(type))
			return ((CSPacket)Activator.CreateInstance(type)).proto;

		return EnumId(name);
	}

	public List<Send> OnConnect(string server)
	{
		List<Send> block;
		mOnConnect.TryGetValue(server, out block);
		return block;
	}

	public List<Send> OnPacket(ushort id)
	{
		lock (mLock)
		{
			List<List<Send>> blocks;
			if (!mOnPacket.TryGetValue(id, out blocks))
				return null;
			int turn;
			mTurns.TryGetValue(id, out turn);
			mTurns[id] = turn + 1;
			return blocks[Math.Min(turn, blocks.Count - 1)];
		}
	}

	public string NameOf(string server, ushort id)
	{
		Type type = server == "auth" ? typeof(ACProtocol) : typeof(GAProtocol);
		if (Enum.IsDefined(type, (int)id))
			return Enum.GetName(type, (int)id);
		string name;
		if (mOnNames.TryGetValue(id, out name))
			return name;
		return "unnamed";
	}

	void Write(NxPacket packet, string type, string text)
	{
		switch (type)
		{
			case "int": packet.Write((int)Number(text, typeof(int))); break;
			case "uint": packet.Write((uint)Number(text, typeof(uint))); break;
			case "short": packet.Write((short)Number(text, typeof(short))); break;
			case "ushort": packet.Write((ushort)Number(text, typeof(ushort))); break;
			case "long": packet.Write((long)Number(text, typeof(long))); break;
			case "byte": packet.Write((byte)Number(text, typeof(byte))); break;
			case "float": packet.Write((float)Number(text, typeof(float))); break;
			case "double": packet.Write((double)Number(text, typeof(double))); break;
			case "bool": packet.Write(bool.Parse(text)); break;
			case "string": packet.Write(text); break;
			case "date": packet.Write((text.StartsWith("now") ? DateTime.UtcNow.AddSeconds(text.Length > 3 ? double.Parse(text.Substring(3), CultureInfo.InvariantCulture) : 0) : DateTime.Parse(text, CultureInfo.InvariantCulture)).ToOADate()); break;
			default: throw new FormatException("unknown value type '" + type + "'");
		}
	}

	object Number(string text, Type type)
	{
		if (text.StartsWith("$"))
			return Convert.ChangeType(Ports[text.Substring(1)], type);
		if (text.Length > 0 && (char.IsDigit(text[0]) || text[0] == '-' || text[0] == '.'))
			return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		return Convert.ChangeType(Constant(text), type);
	}

	// TYPE.MEMBER of the game: an enum member or a constant field; a nested type is written with dots (EN.GErrorCode)
	static object Constant(string text)
	{
		int dot = text.LastIndexOf('.');
		if (dot > 0)
		{
			string typeName = text.Substring(0, dot);
			string member = text.Substring(dot + 1);
			while (true)
			{
				Type type = Game.GetType(typeName);
				if (type != null && type.IsEnum && Enum.IsDefined(type, member))
					return Convert.ToInt64(Enum.Parse(type, member));
				FieldInfo field = type == null ? null : type.GetField(member, BindingFlags.Public | BindingFlags.Static);
				if (field != null)
					return field.GetValue(null);

				int inner = typeName.LastIndexOf('.');
				if (inner < 0)
					break;
				typeName = typeName.Substring(0, inner) + "+" + typeName.Substring(inner + 1);
			}
		}
		throw new FormatException("no constant '" + text + "' in the game");
	}
}
