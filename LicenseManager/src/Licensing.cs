/*
 * Wraps an SKCLNET LFile license file. The constructor configures the file's algorithm, seeds,
 * password and name. The read-only properties read registration fields and numbered user slots
 * back out of the file, and License validates a serial and unlock code and writes its results into
 * those same slots. The licensed flag is shared state: License, the public setter and the LFile
 * event handlers wired in the constructor all write it, so its value can change at any time after
 * construction. User number 1, read through UseReg2, decides which unlock-code format License
 * accepts.
 */
using System;

using System.Web;
using System.Web.Services;
using SKCLNET;

using System.Collections;


namespace LicenseManager
{
	internal class Licensing
	{
		private const int	CONST_HARDDRIVE=2;
		private const int	CONST_WINID=128;
		private const int	CONST_AUTOCREATEFILE=8;
		/// <summary>
		/// Index 1 serves both as the user-string slot read by ProductName and as the user-number
		/// slot read by Visible and UseReg2.
		/// </summary>
		private const int	CONST_PRODUCTNAME=1;

		private string filename;
		private LFile security;
		/// <summary>
		/// The last writer wins here, whether that is License, the Licensed setter, security_Error
		/// or security_StatusChanged.
		/// </summary>
		private bool _licensed;
		/// <summary>
		/// Only License sets this, and only to true, when a 30 or 60 day evaluation code is
		/// accepted; nothing in this class clears it.
		/// </summary>
		private bool _demoUnlocked;

		/// <summary>
		/// Both seeds go through Convert.ToInt16 in the constructor, so they must stay numeric and
		/// within Int16 range.
		/// </summary>
		private string CONST_TCSEED = "704";
		private string CONST_K2SEED = "148";
		private string CONST_PASSWD = "<LICENSE_FILE_PASSWORD>";

		#region Properties
		public bool Licensed
		{
			get { return _licensed; }
			set { _licensed = value; }

		}
		
		public bool DemoUnlocked
		{
			get { return _demoUnlocked; }
		}

		public string ProductName
		{
			get
			{
				// Returns an empty string rather than null, both before the file exists and when
				// the slot is unset.
				if (security != null)
				{
					string s = security.GetUserString(CONST_PRODUCTNAME);
					if (s == null)
						s = string.Empty;

					return s;
				}

				return string.Empty;
			}
		}

		public string UserName
		{
			get
			{
				// A null field is replaced with an empty string inside the license file before
				// returning. Reading this property therefore has a side effect, and Company, Tel,
				// Email and PartNumber follow the same pattern.
				if (security.RegUser == null) security.RegUser = string.Empty;
				return security.RegUser;
			}
		}

		public string Company
		{
			get
			{
				if (security.RegCompany == null) security.RegCompany = string.Empty;
				return security.RegCompany;
			}
		}

		public string Tel
		{
			get
			{
				if (security.RegPhone1 == null) security.RegPhone1 = string.Empty;
				return security.RegPhone1;
			}
		}

		public string Email
		{
			get
			{
				// License stores the email address in RegAddress1, so this getter reads it back
				// from there.
				if (security.RegAddress1 == null) security.RegAddress1 = string.Empty;
				return security.RegAddress1;
			}
		}

		public string PartNumber
		{
			get
			{
				// Slot 3 is written by License when an unlock code yields result 24.
				if (security.GetUserString(3) == null) security.SetUserString(3, string.Empty);
				return security.GetUserString(3);
			}
		}

		public string ComputerId
		{
			// License parses this back with Convert.ToInt32 and keeps the last three digits as a
			// decoding key.
			get	{ return security.CPCompNo.ToString();}
		}

		public bool Visible
		{
			get
			{
				// Any positive value counts as visible, while UseReg2 requires exactly 2.
				var vis = security.GetUserNumber(CONST_PRODUCTNAME);
				var v = vis > 0;
				return v;
			}
		}

		public bool UseReg2
		{
			get
			{
				var vis = security.GetUserNumber(CONST_PRODUCTNAME);
				return vis == 2;
			}
		}

		 public string SerialNumber
		 {
			// Unlike the neighbouring getters, this can return null until License has stored a
			// serial in slot 2.
			get	{ return security.GetUserString(2); }
		 }

			public string SerialNumberPrefix
		 {
			get
			{
				string s = security.GetUserString(4);
				return s;
			}
		 }


		 /// <summary>
		 /// Each comma-separated entry in user string 5 gets the prefix "41". For example, "12,34"
		 /// gives {"4112","4134"}, and a null or empty slot gives an empty array.
		 /// </summary>
		 public string[] BreakoutPartNumbers
		 {
			get { 
				ArrayList ar = new ArrayList();
				string s = security.GetUserString(5);
				if (s != null && !s.Equals(string.Empty))
				{
					// The test is for a comma after position 0. A string starting with a comma,
					// such as ",5", is prefixed whole as one entry, "41,5".
					if (s.IndexOf(',') > 0)
					{
						string[] arr = s.Split(new char[] { ',' });
						if (arr != null && arr.Length > 0)
						{
							foreach (string pi in arr)
							{
								ar.Add(string.Format("41{0}", pi));
							}
						}
					}
					else
					{
						ar.Add(string.Format("41{0}", s));
					}
				}

				return (string[])ar.ToArray(typeof(string));}
		 }
		#endregion

		#region Constructor
		/// <summary>
		/// Event handlers, algorithm settings, seeds and password are all set before LFName, which
		/// is assigned last.
		/// </summary>
		public Licensing(string Filename)
		{
			filename = Filename;

			security = new LFile();
			security.Error += new LFile.__Delegate_Error(security_Error);
			security.StatusChanged += new LFile.__Delegate_StatusChanged(security_StatusChanged);
			security.Trigger += new LFile.__Delegate_Trigger(security_Trigger);
			security.CPAlgorithm = 130;
			security.CPAlgorithmDrive = "C";
			security.EZTrial = false;

			security.UseEZTrigger = true;

			// TC code seed.
			security.TCSeed = Convert.ToInt16(CONST_TCSEED);

			// Set up the TC Reg Key 1-2 code seed.
			security.TCRegKey2Seed = Convert.ToInt16(CONST_K2SEED);

			security.LFPassword = CONST_PASSWD;

			security.LFOpenFlags = 0;
			security.LFName = filename;
		}
		#endregion

		/// <summary>
		/// Validates the inputs, then calls TCode to turn the serial, unlock code and computer
		/// number into a result code. A positive result stores the registration details. Further
		/// steps depend on the exact result and on whether the Reg2 format (user number 1 == 2) is
		/// active.
		/// </summary>
		public void License(string Serial, string UnlockCode, string FirstName, string LastName, string Company, string Email, string Tel)
		{
			// The serial needs at least 7 characters and every other field needs at least 2. Any
			// shorter value throws ArgumentException before the license file is touched.
			if (Serial == null || Serial.Equals(string.Empty) || Serial.Length < 7)
				throw new ArgumentException("Serial Required");

			if (UnlockCode == null || UnlockCode.Equals(string.Empty) || UnlockCode.Length < 2)
				throw new ArgumentException("UnlockCode Required");

			if (FirstName == null || FirstName.Equals(string.Empty) || FirstName.Length < 2)
				throw new ArgumentException("FirstName Required");

			if (LastName == null || LastName.Equals(string.Empty) || LastName.Length < 2)
				throw new ArgumentException("LastName Required");

			if (Company == null || Company.Equals(string.Empty) || Company.Length < 2)
				throw new ArgumentException("Company Required");


			if (Email == null || Email.Equals(string.Empty) || Email.Length < 2)
				throw new ArgumentException("Email Required");

			if (Tel == null || Tel.Equals(string.Empty) || Tel.Length < 2)
				throw new ArgumentException("Tel Required");



			if (UnlockCode != null && UnlockCode.Length > 0)
			{
				// Non-Reg2 format: the whole unlock code must parse as one Int32, or
				// Convert.ToInt32 throws FormatException.
				if (!UseReg2)
				{
					int v1_	= Convert.ToInt32(Serial);
					int v2_ = Convert.ToInt32(UnlockCode);
					int varBits_ = 0;
					int k = security.TCode(v2_, 0, v1_, security.CPCompNo, ref varBits_);
					// Any positive TCode result is accepted. Zero or a negative result throws.
					if (k > 0)
					{
						security.SetUserString(2 /* CONST_SERIALNUMBER */, Serial);
						security.RegUser = string.Format("{0} {1}", FirstName, LastName);
						security.RegCompany = Company;
						security.RegAddress1 = Email;
						security.RegPhone1 = Tel;
					}
					else
						throw new Exception("Invalid Unlock Information");
				}
				else
				{
					int v1_ = Convert.ToInt32(Serial);
					// Reg2 format accepts "a", "a-b" or "a-b-c". The dash must come after the
					// first character to count as a delimiter.
					bool hasDelim = UnlockCode.IndexOf("-") > 0;
					int v2_ = 0;
					int v3_ = 0;
					int v4_ = 0;
					int v5_ = 0;
					int o = 0;

					string[] parts;
					if (hasDelim) 
					{
						parts = UnlockCode.Split(new char[] {'-'});
						v2_ = Convert.ToInt32(parts[0]);
						v3_ = Convert.ToInt32(parts[1]);
						if (parts.Length > 2)
						{
							v4_ = Convert.ToInt32(parts[2]);
						}


						// Only the last three digits act as decoding keys. For example, serial
						// 1234567 gives v5_ = 567.
						v5_ = Convert.ToInt32(Serial)%1000;
						o = Convert.ToInt32(ComputerId)%1000;
					}
					else
					{
						v2_ = Convert.ToInt32(UnlockCode);
					}

					int varBits_ = 0;
					int k = security.TCode(v2_, 0, v1_, security.CPCompNo, ref varBits_);
					if (k > 0)
					{
						security.SetUserString(2 /* CONST_SERIALNUMBER */, Serial);
						security.RegUser = string.Format("{0} {1}", FirstName, LastName);
						security.RegCompany = Company;
						security.RegAddress1 = Email;
						security.RegPhone1 = Tel;


						// Result 16 with a delimited code gives a non-expiring license ("N") once
						// the decoded month count passes the range check.
						if (k == 16 && hasDelim != false)
						{
							int exp = security.NDecrypt(v3_, v5_);
							if (exp > 0)
							{
								DateTime baseDate = new DateTime(2010, 1, 1);
								DateTime expDate = baseDate.AddMonths(exp);
								DateTime currDate =  DateTime.Now;

								// The month count is measured from January 2010. For example, exp
								// = 62 gives March 2015; with the current date in January 2012,
								// diff = 3*12 + 2 = 38.
								int diff = (expDate.Year - currDate.Year) * 12 + (expDate.Month - currDate.Month);
								// Only expiries at most 60 months ahead are accepted. A date
								// already past gives a negative diff and also passes.
								if (diff <= 60)
								{
									security.CPAdd(3, 0);
									security.ExpireMode = "N";
									_licensed = true;
									security.SetUserDate(1, expDate.ToString());
								}
							}
							// The optional third part is decoded with the computer-number key and
							// stored in user number 4.
							if (v4_ != 0)
							{
								exp = security.NDecrypt(v4_, o);
								if (exp > 0)
								{
									security.SetUserNumber(4, exp);
								}
							}

						}
						else
						{
							// User number 3 starts at 0 and is set to 1 after the first evaluation
							// code. A later 40 or 41 then falls through, storing the registration
							// but extending nothing.
							if (k == 40 && security.GetUserNumber(3) == 0)
							{
								// 30 day eval code
								System.DateTime expDate = DateTime.Now.AddDays(30);
								security.SetVarDate(SKGETVARDATE.SKVARDT_TODAY, expDate.Month, expDate.Day, expDate.Year);
								security.SetUserNumber(3, 1);
								_demoUnlocked = true;
							}
							else if (k == 41 && security.GetUserNumber(3) == 0)
							{
								// 60 day eval code
								System.DateTime expDate = DateTime.Now.AddDays(60);
								security.SetVarDate(SKGETVARDATE.SKVARDT_TODAY, expDate.Month, expDate.Day, expDate.Year);
								security.SetUserNumber(3, 1);
								_demoUnlocked = true;
							}
							else if (k == 24)
							{
								// Result 24 follows the same steps as result 16, but with
								// date-based expiry ("D"). It also writes the expiry into the var
								// date and a fixed value into slot 3. An undelimited code stores
								// the registration only.
								if (hasDelim)
								{
									int exp = security.NDecrypt(v3_, v5_);
									if (exp > 0)
									{
										DateTime baseDate = new DateTime(2010, 1, 1);
										DateTime expDate = baseDate.AddMonths(exp);
										DateTime currDate =  DateTime.Now;

										int diff = (expDate.Year - currDate.Year) * 12 + (expDate.Month - currDate.Month);
										if (diff <= 60)
										{
											security.CPAdd(3, 0);
											security.ExpireMode = "D";
											_licensed = true;
											security.SetUserDate(1, expDate.ToString());
											security.SetVarDate(SKGETVARDATE.SKVARDT_TODAY, expDate.Month, expDate.Day, expDate.Year);
											security.SetUserString(3, "41292102");
										}

									}

									if (v4_ != 0)
									{
										exp = security.NDecrypt(v4_, o);
										if (exp > 0)
										{
											security.SetUserNumber(4, exp);
										}
									}

								}


							}


						}

					}
					else
						throw new Exception("Invalid Unlock Information");
				}
			}
		}


		#region Helpers & Events
		/// <summary>
		/// Any error reported by the license file revokes the in-memory license.
		/// </summary>
		private  void security_Error()
		{
			_licensed = false;
		}

		private  void security_StatusChanged(bool startup)
		{
			// Licensed is recomputed from CPCheck(0) on every status change, overwriting whatever
			// License set.
			if (security.CPCheck(0) == 1) 
			{
				_licensed = true;
			}
			else
			{
				_licensed = false;
			}
		}

		private  void security_Trigger(int event_num, int event_data)
		{

			switch (event_num)
			{
				// Events 18 and 28 are received but ignored.
				case 18 :	// CP_EVENT_READDATEVARFILE
					break;
				case 28 : 
					break;
				// On expiry the expire mode is reset to "N".
				case 31 : // CP_EVENT_EXPIRED
					security.ExpireMode = "N";
					break;


			}
		}
		#endregion
	}
}
