// Stand-in for the outside SKCLNET licensing library, which no package registry serves. It holds
// only the members that LicenseManager.Licensing calls. A license file is plain text, one
// Name=Value a line, and is written back at once by every setter. It unlocks nothing: TCode,
// CPCheck and NDecrypt always answer 0, so the licence check stays in force.
using System;
using System.Collections.Generic;
using System.IO;

namespace SKCLNET
{
	public enum SKGETVARDATE
	{
		SKVARDT_TODAY
	}

	public class LFile
	{
		public delegate void __Delegate_Error();
		public delegate void __Delegate_StatusChanged(bool startup);
		public delegate void __Delegate_Trigger(int event_num, int event_data);

		public event __Delegate_Error Error;
		public event __Delegate_StatusChanged StatusChanged;
#pragma warning disable 67 // the stand-in raises no trigger events
		public event __Delegate_Trigger Trigger;
#pragma warning restore 67

		private readonly Dictionary<string, string> values = new Dictionary<string, string>();
		private string lfName;

		public int CPAlgorithm { get; set; }
		public string CPAlgorithmDrive { get; set; }
		public bool EZTrial { get; set; }
		public bool UseEZTrigger { get; set; }
		public short TCSeed { get; set; }
		public short TCRegKey2Seed { get; set; }
		/// <summary>Kept only; the stand-in's files are not encrypted.</summary>
		public string LFPassword { get; set; }
		public int LFOpenFlags { get; set; }

		/// <summary>
		/// Opens and reads the license file. A file that can't be read, or has a non-blank line
		/// without '=', raises Error and throws.
		/// </summary>
		public string LFName
		{
			get { return lfName; }
			set
			{
				lfName = value;
				values.Clear();
				try
				{
					foreach (string line in File.ReadAllLines(value))
					{
						if (line.Trim().Length == 0)
							continue;
						int eq = line.IndexOf('=');
						if (eq < 0)
							throw new InvalidDataException("Not a Name=Value line: " + line);
						values[line.Substring(0, eq).Trim()] = line.Substring(eq + 1);
					}
				}
				catch (Exception)
				{
					if (Error != null) Error();
					throw;
				}
				if (StatusChanged != null) StatusChanged(true);
			}
		}

		public string RegUser { get { return Get("RegUser"); } set { Set("RegUser", value); } }
		public string RegCompany { get { return Get("RegCompany"); } set { Set("RegCompany", value); } }
		public string RegPhone1 { get { return Get("RegPhone1"); } set { Set("RegPhone1", value); } }
		public string RegAddress1 { get { return Get("RegAddress1"); } set { Set("RegAddress1", value); } }
		public string ExpireMode { get { return Get("ExpireMode"); } set { Set("ExpireMode", value); } }

		/// <summary>
		/// A positive number computed from this machine's name and CPAlgorithmDrive.
		/// </summary>
		public int CPCompNo
		{
			get
			{
				int hash = 17;
				foreach (char c in Environment.MachineName + CPAlgorithmDrive)
					hash = unchecked(hash * 31 + c);
				hash &= int.MaxValue;
				return hash == 0 ? 1 : hash;
			}
		}

		public string GetUserString(int index) { return Get("UserString" + index); }
		public void SetUserString(int index, string value) { Set("UserString" + index, value); }

		public int GetUserNumber(int index)
		{
			string s = Get("UserNumber" + index);
			return s == null ? 0 : Convert.ToInt32(s);
		}

		public void SetUserNumber(int index, int value) { Set("UserNumber" + index, value.ToString()); }
		public void SetUserDate(int index, string date) { Set("UserDate" + index, date); }

		public void SetVarDate(SKGETVARDATE variable, int month, int day, int year)
		{
			Set(variable.ToString(), new DateTime(year, month, day).ToString("yyyy-MM-dd"));
		}

		/// <summary>The stand-in accepts no code: 0 for every input.</summary>
		public int TCode(int code, int flags, int serial, int computerNumber, ref int varBits)
		{
			return 0;
		}

		/// <summary>Decodes nothing: 0 for every input.</summary>
		public int NDecrypt(int code, int key)
		{
			return 0;
		}

		/// <summary>Adds no authorization.</summary>
		public void CPAdd(int count, int flags)
		{
		}

		/// <summary>Not licensed: 0.</summary>
		public int CPCheck(int flags)
		{
			return 0;
		}

		private string Get(string name)
		{
			string value;
			return values.TryGetValue(name, out value) ? value : null;
		}

		private void Set(string name, string value)
		{
			values[name] = value;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in values)
				lines.Add(pair.Key + "=" + pair.Value);
			File.WriteAllLines(lfName, lines);
		}
	}
}
