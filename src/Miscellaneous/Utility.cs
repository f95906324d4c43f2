/*
 * Static helpers used across the program: a property table seeded with defaults and overridden
 * from a file beside the executable, platform detection through SystemParametersInfo, conversions
 * between DateTime and counts since 1970-01-01, phone-number cleanup, cached resource loading,
 * message boxes, simulated key presses and DPI scaling. Several parts keep static state.
 * Initialize fills Properties and sets IsPocketPC, InitializeDPI fixes the scale factors once, and
 * the resource assembly and ResourceManager are loaded on first use and then reused. Code that
 * reads IsPocketPC or ScaleX and ScaleY gets default values until the matching initializer has
 * run.
 */
using System;
using System.Text;
using System.Drawing;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using DraraRex.Server;


namespace DraraRex.Miscellaneous
{
	public class Utility
	{
		#region PInvoke Calls

        [DllImport("coredll.dll")]
        private static extern void SystemIdleTimerReset();

        private enum PowerPolicy
        {
            PPN_REEVALUATESTATE = 0x1,
            PPN_POWERCHANGE = 0x2,
            PPN_UNATTENDEDMODE = 0x3,
        }
        [DllImport("coredll.dll")]
        private static extern int PowerPolicyNotify(PowerPolicy PwrPolicy, uint data);

        [DllImport("coredll.dll", EntryPoint = "keybd_event", SetLastError = true)]
        internal static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);

        public enum VirtualKeyCodes
        {
            VK_UP = 0x26,
            VK_DOWN = 0x28,
        }

		[DllImport("sms.dll")]
		private static extern int SmsGetPhoneNumber(byte[] psmsaAddress);

		#endregion

		#region Public Variables
		/// <summary>
		/// Process-wide settings keyed by label; keys read from the file are lower-cased, and the
		/// dictionary compares keys case-sensitively.
		/// </summary>
		public static Dictionary<string, string> Properties = new Dictionary<string, string>();
		/// <summary>
		/// Defaults to true until Initialize replaces it with the platform check.
		/// </summary>
		public static bool IsPocketPC = true;
        public static bool IsSmartphone
        {
            get { return (!IsPocketPC); }
        }


        /// <summary>
        /// Adds the defaults, then reads properties.dat line by line as key=value pairs split at
        /// the first '=', so "a=b=c" gives key "a" and value "b=c"; lines without '=' are skipped.
        /// Because file keys are lower-cased, a file entry replaces a default only when that
        /// default's label is already lower-case. Any exception, including a duplicate Add on a
        /// second call, ends loading silently, but the platform check below still runs.
        /// </summary>
        public static void Initialize()
        {
            try
            {
                // default properties
                Properties.Add(Constants.BaseURLLabel, "http://mobiletest.listings.example/micro/");
                Properties.Add(Constants.HotListMoviesLabel, Constants.DefaultHotListMoviesURL);
                Properties.Add(Constants.HotListShowsLabel, Constants.DefaultHotListShowsURL);
                Properties.Add(Constants.NewsEntertainmentLabel, Constants.DefaultNewsEntertainmentURL);
                Properties.Add(Constants.NewsInsiderLabel, Constants.DefaultNewsInsiderURL);
                Properties.Add(Constants.NewsSoapNewsLabel, Constants.DefaultNewsSoapNewsURL);
                Properties.Add(Constants.NewsWaterCoolerLabel, Constants.DefaultNewsWaterCoolerURL);

                //Attempt to load properties file, its values override the defaults
                string fileName = MakeLocalFilename("properties.dat");

                if (File.Exists(fileName))
                {
                    TextReader reader = File.OpenText(fileName);
                    string line = reader.ReadLine();

                    while (line != null)
                    {
                        int pos = line.IndexOf('=');

                        if (pos >= 0)
                        {
                            string key = line.Substring(0, pos).ToLower();
                            string value = line.Substring(pos + 1);

                            if (Properties.ContainsKey(key))
                            {
                                Properties[key] = value;
                            }
                            else
                            {
                                Properties.Add(key, value);
                            }
                        }

                        line = reader.ReadLine();
                    }

                    reader.Close();
                }
            }
            catch { }


            IsPocketPC = (PlatformType.Equals("PocketPC", StringComparison.OrdinalIgnoreCase));
        }

		/// <summary>
		/// Rounds down to the half hour: 10:29 becomes 10:00 and 10:44 becomes 10:30. Seconds and
		/// milliseconds are dropped, and the kind is set to Local.
		/// </summary>
		public static DateTime GARLATORoundDateTime(DateTime dt)
		{
			int minutes = (dt.Minute < 30) ? 0 : 30;

            return new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, minutes, 0, 0, DateTimeKind.Local);
		}

		/// <summary>
		/// Returns milliseconds since 1970-01-01 00:00, with the clock time taken as it stands and
		/// no time-zone shift, plus the same optional half-hour rounding. 1970-01-01 00:01 gives
		/// 60000, and earlier times give negative values.
		/// </summary>
		public static long GARLATODateTime(DateTime dt, bool roundTime = false)
		{
            DateTime dtStart = new DateTime(1970, 1, 1, 0, 0, 0, 0, DateTimeKind.Local);

			if (roundTime)
			{
				int minutes = (dt.Minute < 30) ? 0 : 30;
				dt = new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, minutes, 0, 0, DateTimeKind.Local);
			}

            return (long)dt.Subtract(dtStart).TotalMilliseconds;
		}

        /// <summary>
        /// Inverse of GARLATODateTime: 60000 gives 1970-01-01 00:01.
        /// </summary>
        public static DateTime GARLATODateTimeFromMilliseconds(long ms)
        {
            DateTime dtStart = new DateTime(1970, 1, 1, 0, 0, 0, 0, DateTimeKind.Local);

            return dtStart.AddMilliseconds(ms);
        }

		public static DateTime GARLATODateTimeFromMinutes(int minutes)
		{
			DateTime dtStart = new DateTime(1970, 1, 1, 0, 0, 0, 0, DateTimeKind.Local);

			return dtStart.AddMinutes(minutes);
		}

        /// <summary>
        /// Drops everything below a whole minute: 90,000 ms gives 1970-01-01 00:01.
        /// </summary>
        public static DateTime GARLATODateTimeFromMillisecondsToMinute(long ms)
        {
            DateTime dtStart = new DateTime(1970, 1, 1, 0, 0, 0, 0, DateTimeKind.Local);

			// Integer division truncates toward zero, so -90,000 ms gives -1 minute.
			long minutes = ms/1000/60;

			return dtStart.AddMinutes(minutes);
        }


        /// <summary>
        /// Builds a path in the directory that holds the running assembly, adding a backslash
        /// separator when it is missing.
        /// </summary>
        public static string MakeLocalFilename(string fileName)
        {
            string dir = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().ManifestModule.FullyQualifiedName);

            if (!dir.EndsWith("\\"))
                dir += "\\";

            dir += fileName;

            return dir;
        }


        /// <summary>
        /// Opens the URL through the shell's open verb; a failed start is ignored, and the Process
        /// is disposed either way.
        /// </summary>
        public static void BrowseToURL(string strURL)
        {
            Process m_proc = new Process();

            m_proc.StartInfo.UseShellExecute = true;
            m_proc.StartInfo.Verb = "open";

            m_proc.StartInfo.FileName = strURL;

            try
            {
                m_proc.Start();
            }
            catch
            {
            }
            m_proc.Dispose();
        }

        public static void ResetSleepTimer()
        {
            // Reads PlatformType directly rather than IsPocketPC, so this works before Initialize;
            // on other platforms it does nothing.
            if (PlatformType.Equals("PocketPC", StringComparison.OrdinalIgnoreCase))
            {
                SystemIdleTimerReset();
            }
        }

        public static void AllowDeviceSleep(bool bAllow)
        {
            if (PlatformType.Equals("PocketPC", StringComparison.OrdinalIgnoreCase))
            {
                // Unattended mode is requested with 1 when sleep must be blocked and released with
                // 0 when sleep is allowed.
                PowerPolicyNotify(PowerPolicy.PPN_UNATTENDEDMODE, bAllow ? 0u : 1u);
            }
        }

        public static void NotifyOutOfMemoryException()
        {
            // The localized text is both shown and stored in ProxyServerBase.LastError; the two
            // sibling methods below follow the same pattern.
            string msg = LoadString("Error_OutOfMemory");

            DisplayError(msg);
            ProxyServerBase.LastError = msg;
        }

        public static void NotifyTimeOutException()
        {
            string msg = LoadString("Error_RequestTimedOut");

            DisplayError(msg);
            ProxyServerBase.LastError = msg;
        }

		public static void PhoneException()
		{
			string msg = LoadString("Error_PhoneException");

			DisplayError(msg);
			ProxyServerBase.LastError = msg;
		}

        public static void DrawImageTransparent(Graphics g, Image img, int x, int y)
        {
            // The image's top-left pixel becomes the transparent colour; a temporary Bitmap copy
            // is made only to read that pixel and is then disposed.
            Bitmap tmp = new Bitmap(img);
            Color transparentColor = tmp.GetPixel(0, 0);
            tmp.Dispose();

            DrawImageTransparent(g, img, x, y, transparentColor);
        }

        public static void DrawImageTransparent(Graphics g, Image img, int startX, int startY, Color colorTransparent)
        {
            System.Drawing.Imaging.ImageAttributes attr = new System.Drawing.Imaging.ImageAttributes();

            // The low and high keys are equal, so only that exact colour is left undrawn.
            attr.SetColorKey(colorTransparent, colorTransparent);

            g.DrawImage(img, new Rectangle(startX, startY, img.Width, img.Height), 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, attr);
            attr.Dispose();
        }

        public static void SaveStreamToFile(MemoryStream ms, string fileName)
        {
        }


		public const uint SPI_GETPLATFORMTYPE = 257U;
	
		[DllImport("coredll.dll", SetLastError=true)]
		private static extern int SystemParametersInfo (
			uint uiAction,
			uint uiParam,
			StringBuilder pvParam, 
			int fWinIni);

		[DllImport("coredll.dll")]
		public static extern bool PostMessage(IntPtr hWnd, uint Msg, uint wParam, uint lParam);

        // Values for PostMessage()
        private const int WM_SETFOCUS = 0x0007;
        private const int WM_KEYDOWN = 0x0100; // key down
        private const int WM_KEYUP = 0x0101; // key up
        private const uint VK_SHIFT = 0x10; // shift key

		// Simulates a key press of the given key
        public static void PressKey(VirtualKeyCodes keyCode)
        {
            byte key = (byte)keyCode;

            // Key-down with flag 1 (extended key), then key-up with flag 3 (extended plus key-up).
            keybd_event(key, 0x45, 1, 0);
            keybd_event(key, 0x45, 3, 0);

        }

        /// <summary>
        /// Send Up arrow event to HTML Control.
        /// </summary>
        /// <param name="htmlCtrl">HTML Control to Simulate Arrow Key Press for</param>
        /// <param name="returnCtrl">Control that should have the focus when this method completes</param>
        public static void HtmlControlMoveUp(System.Windows.Forms.Control htmlCtrl, System.Windows.Forms.Control returnCtrl)
        {
            // Focus moves to the HTML control first; DoEvents then lets the posted key-down,
            // key-up and Shift key-up messages be handled before focus returns to returnCtrl.
            htmlCtrl.Focus();
            PostMessage(htmlCtrl.Handle, WM_KEYDOWN, (uint)VirtualKeyCodes.VK_UP, 0xc0000001);
            PostMessage(htmlCtrl.Handle, WM_KEYUP, (uint)VirtualKeyCodes.VK_UP, 0xc0000001);
            PostMessage(htmlCtrl.Handle, WM_KEYUP, VK_SHIFT, 0x80000001);
            System.Windows.Forms.Application.DoEvents();
            returnCtrl.Focus();
        }

        /// <summary>
        /// Send Down arrow event to HTML Control. Used to browse between multiple hotspots on same control.
        /// </summary>
        /// <param name="htmlCtrl">HTML Control to Simulate Arrow Key Press for</param>
        /// <param name="returnCtrl">Control that should have the focus when this method completes</param>
        public static void HtmlControlMoveDown(System.Windows.Forms.Control htmlCtrl, System.Windows.Forms.Control returnCtrl)
        {
            htmlCtrl.Focus();
            PostMessage(htmlCtrl.Handle, WM_KEYDOWN, (uint)VirtualKeyCodes.VK_DOWN, 0xc0000001);
            PostMessage(htmlCtrl.Handle, WM_KEYUP, (uint)VirtualKeyCodes.VK_DOWN, 0xc0000001);
            PostMessage(htmlCtrl.Handle, WM_KEYUP, VK_SHIFT, 0x80000001);
            System.Windows.Forms.Application.DoEvents();
            returnCtrl.Focus();
        }     

		#region DisplayScaling
        //SPI_GETPLATFORMTYPE = 257
        public const uint SPI_GETOEMINFO = 258U;

		//EM_SETINPUTMODE 
		private const uint EM_SETINPUTMODE = 222u;

		public enum InputMode
		{
			Spell = 0,
			T9 = 1,
			Numbers = 2,
			Text = 3,
		}

		/// <summary>
		/// Scale factors relative to 96 DPI; they stay 1.0 until InitializeDPI runs.
		/// </summary>
		protected static float _ScaleX = 1.0f;
		protected static float _ScaleY = 1.0f;
		/// <summary>
		/// -1 means the DPI is not set yet; ScaleX and ScaleY treat it as below the threshold and
		/// return values unchanged.
		/// </summary>
		public static float DPIx = -1;
		public static float DPIy = -1;

		/// <summary>
		/// At 192 DPI the factor is 2.0, so ScaleX(10) returns 20; at 131 DPI values pass through
		/// unchanged. The cast truncates, so at 144 DPI (factor 1.5) ScaleX(5) gives 7.
		/// </summary>
		public static int ScaleX(int val)
		{
			// unless the DPI is 135 or higher, don't do any scaling.
			if (DPIx < 135)
				return val;

			return (int)(val * _ScaleX);
		}

		public static int ScaleY(int val)
		{
			// unless the DPI is 135 or higher, don't do any scaling.
			if (DPIy < 135)
				return val;

			return (int)(val * _ScaleY);
		}

		/// <summary>
		/// Only the first call takes effect, because later calls find DPIx no longer equal to -1.
		/// </summary>
		public static void InitializeDPI(float dpiX, float dpiY)
		{
			if (DPIx == -1)
			{
				DPIx = dpiX;
				DPIy = dpiY;

				// scale is set assuming a dpi of 96 as a standard.
				_ScaleX = DPIx / 96;
				_ScaleY = dpiY / 96;
			}
		}
		#endregion
		#endregion

		#region Resource Methods
		/// <summary>
		/// Loaded on first use by LoadImage or LoadString and reused afterwards.
		/// </summary>
		protected static Assembly _resourceAssembly = null;
		protected static ResourceManager _resourceMgr = null;

		public static Bitmap LoadImage(string imageName)
		{
			return LoadImage(imageName, true);
		}
		
		/// <summary>
		/// Reads an embedded manifest resource by its exact name from the resource assembly; any
		/// failure propagates to the caller.
		/// </summary>
		public static Bitmap LoadImage(string imageName, bool messageOnLoadError)
		{
			Bitmap img = null;

			if (_resourceAssembly == null)
			{
				_resourceAssembly = Assembly.Load("DraraRexResources");
			}

			try
			{
				img = new Bitmap(_resourceAssembly.GetManifestResourceStream(imageName));
			}
			catch
			{
				throw;
			}

			return img;
		}

		/// <summary>
		/// Looks the name up in the Strings table of the resource assembly. A lookup error is shown
		/// in a message box and then rethrown; ResourceManager returns null for a name it does not
		/// hold.
		/// </summary>
		public static string LoadString(string stringName)
		{
			string returnString = string.Empty;

			if (_resourceAssembly == null)
			{
				_resourceAssembly = Assembly.Load("DraraRexResources");
			}

			if (_resourceMgr == null)
			{
				_resourceMgr = new ResourceManager("DraraRexResources.Strings", _resourceAssembly);
			}

			try
			{
				returnString = _resourceMgr.GetString(stringName);
			}
			catch (Exception e)
			{
				DisplayError(e.Message);

				throw;
			}

			return returnString;
		}
		#endregion

		#region Misc UI
		/// <summary>
		/// Checks only direct children, so a focused control nested inside a child is not found and
		/// null is returned.
		/// </summary>
		protected static Control GetActiveControl(UserControl control)
		{
			for (int i = 0; i < control.Controls.Count; i++)
			{
				Control curCtrl = control.Controls[i];

				if (curCtrl.Focused)
				{
					return curCtrl;
				}
			}

			return null;
		}

		/// <summary>
		/// Moves to the next or previous tab stop, including nested controls and wrapping at the
		/// ends; does nothing when no direct child has focus.
		/// </summary>
		public static void SelectNextControl(UserControl control, bool forward)
		{
			Control cur = GetActiveControl(control);

			if (cur != null)
			{
				control.SelectNextControl(cur, forward, false, true, true);
			}
        }

		public static DialogResult DisplayMessage(string message, MessageBoxIcon icon, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton)
		{
			return MessageBox.Show(message, "Program Listings", buttons, icon, defaultButton);
		}

		public static DialogResult DisplayMessage(string message)
		{
			return DisplayMessage(message, MessageBoxIcon.Information, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1);
		}

		/// <summary>
		/// The error, information and question variants all route through DisplayMessage, so every
		/// box has the same caption.
		/// </summary>
		public static DialogResult DisplayError(string error)
		{
			return DisplayMessage(error, MessageBoxIcon.Error, MessageBoxButtons.OK, MessageBoxDefaultButton.Button1);
		}

		public static DialogResult DisplayQuestion(string question, MessageBoxButtons buttons, MessageBoxDefaultButton defButton)
		{
			return DisplayMessage(question, MessageBoxIcon.Question, buttons, defButton);
		}
		#endregion

		#region UI


		/// <summary>
		/// Retrieves the phone number of the device
		/// </summary>
		public static string PhoneNumber
		{
			get
			{
				string number = string.Empty;

				try
				{
					// The buffer holds 4 bytes followed by 512 bytes of UTF-16 text (256
					// characters); the text is cut at its first NUL and reduced to digits. A
					// non-zero result or any exception returns the empty string.
					byte[] sbSource = new byte[518];

					int rval = SmsGetPhoneNumber(sbSource);

					if (rval == 0)
					{
						Encoding enc = Encoding.Unicode;
						string wpnum = enc.GetString(sbSource, 4, 512);
						int pos = wpnum.IndexOf('\0');

						if (pos > -1)
						{
							wpnum = wpnum.Substring(0, pos);
						}

						number = FormatPhoneNumberRaw(wpnum);
					}
				}
				catch { }

				return number;
			}
		}
		
		#region Input Modes
		[DllImport("coredll.dll")]
		private static extern int SendMessage(
			IntPtr hWnd,  // handle to destination window
			uint Msg,  // message
			uint wParam,  // first message parameter
			uint lParam   // second message parameter
			);

		[DllImport("coredll.dll")]
		private static extern IntPtr GetCapture(); 

		const int GW_CHILD = 5;

		[DllImport("coredll.dll")]
		private static extern IntPtr GetWindow(
			IntPtr hWnd,
			int uCmd
			);
		#endregion
		
		#region PhoneNumber
		/// <summary>
		/// Formats the supplied phone number for display
		/// </summary>
		/// <param name="str">Raw phone number</param>
		/// <returns>Formatted number</returns>
		public static string FormatPhoneNumberDisplay(string str)
		{
			// The leading 1 is removed before non-digits are stripped. "1 (425) 555-0100" becomes
			// 425-555-0100, but "+14255550100" keeps its 1, has 11 digits and comes back as bare
			// digits. Seven digits give 555-0100, and other lengths are returned without dashes.
			if (str.StartsWith("1"))
			{
				str = str.Substring(1);
			}

			str = PrepareWorkingString(str);

			if (str.Length == 10)
			{
				StringBuilder formatted = new StringBuilder();

				formatted.Append(str.Substring(0, 3));
				formatted.Append("-");
				formatted.Append(str.Substring(3, 3));
				formatted.Append("-");
				formatted.Append(str.Substring(6));

				return formatted.ToString();
			}
			else if (str.Length == 7)
			{
				StringBuilder formatted = new StringBuilder();

				formatted.Append(str.Substring(0, 3));
				formatted.Append("-");
				formatted.Append(str.Substring(3));

				return formatted.ToString();
			}

			return str;
		}

		/// <summary>
		/// Same cleanup as FormatPhoneNumberDisplay but without dashes: "1-425-555-0100" gives
		/// 4255550100.
		/// </summary>
		public static string FormatPhoneNumberRaw(string str)
		{
			if (str.StartsWith("1"))
			{
				str = str.Substring(1);
			}

			return PrepareWorkingString(str);
		}

		/// <summary>
		/// Keeps only the ASCII digits '0' to '9', in their original order; the result can be
		/// empty.
		/// </summary>
		protected static string PrepareWorkingString(string strStart)
		{
			StringBuilder builder = new StringBuilder();
			char ch;

			for (int i = 0; i < strStart.Length; i++)
			{
				ch = strStart[i];

				if (ch >= '0' && ch <= '9')
				{
					builder.Append(ch);
				}
			}

			return builder.ToString();
		}

		/// <summary>
		/// The mode is sent to the first child window of ctrl, not to ctrl itself.
		/// </summary>
		public static void SetInputMode(Control ctrl, InputMode mode)
		{
			IntPtr hChild = GetWindow( ctrl.Handle,GW_CHILD );
			SendMessage(hChild, EM_SETINPUTMODE, 0, (uint)mode);
		}

		/// <summary>
		/// Starts with wmppc- or wmmsp- depending on IsPocketPC, then appends the OEM text if the
		/// call succeeds; the buffer size is passed in bytes, two per character.
		/// </summary>
		public static string OEMInfo
		{
			get
			{
				StringBuilder sbOEM = new StringBuilder();

				if (IsPocketPC)
				{
					sbOEM.Append("wmppc-");
				}
				else
				{
					sbOEM.Append("wmmsp-");
				}

				StringBuilder sb = new StringBuilder(128);
				int res = SystemParametersInfo(SPI_GETOEMINFO, (uint)(sb.Capacity * 2), sb, 0);

				if (res != 0)
				{
					sbOEM.Append(sb.ToString());
				}

				return sbOEM.ToString();
			}
		}

		/// <summary>
		/// Queried from the system on every read and never cached. If the call fails the result is
		/// empty, which the comparisons with "PocketPC" treat as not a Pocket PC.
		/// </summary>
		public static string PlatformType
		{
			get
			{
				StringBuilder sb = new StringBuilder(128);
				SystemParametersInfo(SPI_GETPLATFORMTYPE, (uint)(sb.Capacity * 2), sb, 0);

				return sb.ToString();
			}
		}
		#endregion
		#endregion
	}
}
