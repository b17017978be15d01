/*
 * Checks a remote XML version list for a newer release of a named program and reports the outcome
 * as a Result. CheckUpdates runs the check on a BackgroundWorker and passes each result through
 * the private ThreadResult event into ReportProgress, so the SendResult handler receives it from
 * ProgressChanged. CheckUpdatesSynchronusly does the same work on the caller's thread and calls
 * the handler directly. Both download the document, escape ampersands, parse it and compare each
 * entry named ProgramName with the configured version, storing that entry's version and, when it
 * is newer, its link. Navigate then opens the stored link if it is an http or https address.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Xml;
using System.Diagnostics;
using System.Threading;

namespace UpdaterComponent
{
	public class Updater : System.ComponentModel.Component
	{
		/// <summary>
		/// The second group of names are aliases with the same underlying values, so UpdateExists
		/// == NewVersion and a switch on either name matches the same result.
		/// </summary>
		public enum Result { NewVersion , CurrentVersion , CannotAccessServer , XMLNotValid , ProgramNotFound ,
			UpdateExists = NewVersion , NoUpdatesFound = CurrentVersion , ErrorCannotAccessServer = CannotAccessServer , ErrorXMLNotValid = XMLNotValid , ErrorProgramNotFound = ProgramNotFound }
		public delegate void DelSendResult(Result e);
		private delegate void DelThreadResult(Result e);

		private System.ComponentModel.Container components = null;
		private string _url = "http://www.updates.example/xml/wersje_programow.xml";
		private string _programName = "TERMO";
		private Version _version = new Version(3 , 1 , 1);
		private BackgroundWorker background;
		private Version _currentVersion = null;
		ProcessStartInfo psi = new ProcessStartInfo();
		public bool Busy = false;
		string _linkFileName = null;
		private event DelThreadResult ThreadResult;
        /// <summary>
        /// Holds at most one handler: add is ignored while a handler is already set, and remove
        /// clears the stored handler whatever delegate is passed.
        /// </summary>
        public event DelSendResult SendResult
        {
            add
            {
                if (eventSendResult == null)
                {                                       
                    eventSendResult = value;
                }                
            }
            remove
            {
                if (eventSendResult != null)
                {
                    eventSendResult = null;                    
                }
            }
        }
        private DelSendResult eventSendResult;
		string _strVer = "0.0.0";
		bool _noUpdatesNotify = false;

		public Updater()
		{
			InitializeComponent();
			// Wires the private event to ReportProgress, so ThreadResult always has a handler and
			// the null checks in checkForUpdates always pass.
			ThreadResult += new DelThreadResult(Updater_ThreadResult);
		}
				
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion

		[Browsable(true)]
		public string URL
		{
			get { return _url; }
			set { _url = value; }
		}

		public string ProgramName
		{
			get { return _programName; }
			set { _programName = value; }
		}
		          
		[DisplayName("Version")]
		[Browsable(true)]
		public string StrVersion
		{
			get { return _strVer; }
			// The string is stored before it is parsed, so a value such as "3.1" stores "3.1" and
			// then throws, leaving _version unchanged.
			set 
			{
				_strVer = value;
				_version = new Version(_strVer);
			}
		}

		public Version CurrentVersion
		{
			get{ return _currentVersion;}
		}

		public string LinkFileName
		{
			get
			{
				return _linkFileName;
			}
		}

		/// <summary>
		/// Three-part version compared field by field; operator== is not overloaded, so the null
		/// checks below compare references.
		/// </summary>
		public class Version
		{
			public Version(ushort maj , ushort min , ushort bld)
			{
				this.Major = maj;
				this.Minor = min;
				this.Build = bld;
			}

			public Version()
			{
				this.Major = 0;
				this.Minor = 0;
				this.Build = 0;
			}

			public Version(string ver)
			{
				string[] split = ver.Split('.');
				this.Major = Convert.ToUInt16(split[0]);
				this.Minor = Convert.ToUInt16(split[1]);
				this.Build = Convert.ToUInt16(split[2]);
			}

            /// <summary>
            /// Any parse failure gives 0.0.0 instead of an exception, so "abc" and "3.1" both give
            /// 0.0.0.
            /// </summary>
            public static Version FromString(string ver)
            {
                try
                {
                    return new Version(ver);
                }
                catch
                {
                    return new Version(); 
                }
            }

			/// <summary>
			/// Compares Major, then Minor, then Build: 3.2.0 &gt; 3.1.9 is true because 2 &gt; 1
			/// decides it before Build is checked. Equal versions give false, and a null on either
			/// side gives false.
			/// </summary>
			public static bool operator> (Version A , Version B)
			{
                if (A == null || B == null)
                {
                    return false;
                }

				bool res = false;
				if( A.Major > B.Major )
					res = true;
				else if( A.Major == B.Major )
				{
					if( A.Minor > B.Minor )
						res = true;
					else if( A.Minor == B.Minor )
					{
						if( A.Build > B.Build )
							res = true;
					}
				}
				return res;
			}

			public static bool operator< (Version A , Version B)
			{
                if (A == null || B == null)
                {
                    return false;
                }

				// Because both operators give false for null, neither A < null nor A > null is
				// ever true.
				return B > A;
			}

			public override string ToString()
			{
				return Major.ToString() + "." + Minor.ToString() + "." + Build.ToString();
			}

			public ushort Major;
			public ushort Minor;
			public ushort Build;
		}

		/// <summary>
		/// Each call creates a new worker and reassigns background, which Updater_ThreadResult
		/// reports through, so results go to the most recently started worker.
		/// </summary>
		public void CheckUpdates( bool notifyWhenNoUpdates )
		{
			NoUpdatesNotify = notifyWhenNoUpdates;
            this.background = new BackgroundWorker();
            this.background.DoWork += new System.ComponentModel.DoWorkEventHandler(this.background_DoWork);
            this.background.ProgressChanged += new ProgressChangedEventHandler(background_ProgressChanged);
            this.background.WorkerReportsProgress = true;
            this.background.RunWorkerAsync();		
		}
		
		private void background_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{
			if( this.eventSendResult != null )
			{
                // UserState carries the Result passed to ReportProgress, so the cast recovers the
                // value raised by checkForUpdates.
                this.eventSendResult( (Result)e.UserState );
			}
		}
		
		private void background_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			checkForUpdates();
		}

        private void Updater_ThreadResult(Result e)
        {
            // The percentage is fixed at 100; only the Result in UserState is used.
            this.background.ReportProgress(100, e);                
        }

		/// <summary>
		/// Runs on the worker thread. It can raise several results, one for each matching entry,
		/// and each becomes a separate ProgressChanged call.
		/// </summary>
		void checkForUpdates()
		{
			Busy = true;
			Stream stream = null;
			WebClient wc = new WebClient();
            StreamWriter sw = null;

			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.XmlResolver = null;
			try
			{
				stream = wc.OpenRead( URL );
				string str = "";
				StreamReader sr = new StreamReader( stream );
				string temp;
				// Lines are joined without separators, and the final null read appends nothing, so
				// "a\nb" becomes "ab".
				do
				{
					temp = sr.ReadLine();
					str += temp;
				}
				while( temp != null );

				// Every '&' becomes "&amp;", so a link such as "x?a=1&b=2" loads as valid XML and
				// reads back as the original text.
				str = str.Replace( "&" , "&amp;" );

				Stream stream2 = new MemoryStream( str.Length );
				sw = new StreamWriter( stream2 );
				sw.Write( str );
				sw.Flush();
				stream2.Position = 0;
				xmlDoc.Load( stream2 );
			}
			catch
			{
				// A null stream means OpenRead itself failed, so the server could not be reached;
				// otherwise reading or parsing failed and the XML is reported as not valid.
				if( ThreadResult != null && stream == null )
					ThreadResult( Result.CannotAccessServer );
				else if( ThreadResult != null && stream != null )
					ThreadResult( Result.XMLNotValid );
				Busy = false;
                return;
			}
			finally
			{
				if( stream != null )
					stream.Close();
                if (sw != null)
                    sw.Close();
			}
			bool bFound = false;
			// Every matching child is handled, so with duplicates the last match sets
			// _currentVersion and each match raises its own result.
			foreach( XmlNode node in xmlDoc.DocumentElement.ChildNodes )
			{
				if( node.Name == ProgramName )
				{
					// The attribute must have at least three numeric parts, as in Version(string);
					// this parsing runs outside the try block above.
					string[] ver = node.Attributes[ "version" ].Value.Split( '.' );
					Version nodeVersion = new Version();
					nodeVersion.Major = Convert.ToUInt16( ver[0] );
					nodeVersion.Minor = Convert.ToUInt16( ver[1] );
					nodeVersion.Build = Convert.ToUInt16( ver[2] );

					_currentVersion = nodeVersion;
					// With the default 3.1.1, an entry "3.2.0" stores its link and reports
					// NewVersion, while "3.1.1" is not newer and reports CurrentVersion only when
					// NoUpdatesNotify is set.
					if( nodeVersion > _version )
					{
						psi.UseShellExecute = true;
						psi.FileName = node.Attributes["link"].Value;
						_linkFileName = psi.FileName;
						if( ThreadResult != null )
							ThreadResult( Result.NewVersion );
					}
					else if( NoUpdatesNotify && ThreadResult != null )
						ThreadResult( Result.CurrentVersion );
					bFound = true;
				}
			}

			if( !bFound && ThreadResult != null )
				ThreadResult( Result.ProgramNotFound );
			Thread.Sleep( 100 );
			Busy = false;
		}
 
		/// <summary>
		/// Calls the single stored handler directly on the current thread, doing nothing when no
		/// handler is set.
		/// </summary>
		void sendResult( Result res )
		{
            if (this.eventSendResult != null)
            {
                this.eventSendResult(res);
            }
		}

        public void CheckUpdatesSynchronusly(bool notifyWhenNoUpdates)
        {
            NoUpdatesNotify = notifyWhenNoUpdates;
            Busy = true;
            Stream stream = null;
            WebClient wc = new WebClient();
            StreamWriter sw = null;

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            try
            {
                string url = URL.Replace('\\', '/');
                stream = wc.OpenRead(url);
                string str = "";
                StreamReader sr = new StreamReader(stream);
                string temp;
                do
                {
                    temp = sr.ReadLine();
                    str += temp;
                }
                while (temp != null);

                str = str.Replace("&", "&amp;");

                Stream stream2 = new MemoryStream(str.Length);
                sw = new StreamWriter(stream2);
                sw.Write(str);
                sw.Flush();
                stream2.Position = 0;
                xmlDoc.Load(stream2);
            }
            catch (Exception)
            {
                if (stream == null)
                    sendResult(Result.CannotAccessServer);
                else
                    sendResult(Result.XMLNotValid);
                Busy = false;
                return;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
                if (sw != null)
                    sw.Close();
            }
            bool bFound = false;
            foreach (XmlNode node in xmlDoc.DocumentElement.ChildNodes)
            {
                if (node.Name == ProgramName)
                {
                    string[] ver = node.Attributes["version"].Value.Split('.');
                    Version nodeVersion = new Version();
                    nodeVersion.Major = Convert.ToUInt16(ver[0]);
                    nodeVersion.Minor = Convert.ToUInt16(ver[1]);
                    nodeVersion.Build = Convert.ToUInt16(ver[2]);

                    _currentVersion = nodeVersion;                    
                    if (nodeVersion > _version)
                    {
                        psi.UseShellExecute = true;
                        psi.FileName = node.Attributes["link"].Value;                        
                        _linkFileName = psi.FileName;
                        sendResult(Result.NewVersion);
                    }                    
                    else if (NoUpdatesNotify && eventSendResult != null)
                        this.eventSendResult(Result.CurrentVersion);
                    bFound = true;
                }
            }

            if (!bFound)
                sendResult(Result.ProgramNotFound);
            Busy = false;
        }

		public void Navigate()
		{
			// FileName stays empty until a newer version supplies a link, so before that this does
			// nothing.
			if( psi.FileName != "" && IsWebLink( psi.FileName ) )
			{
				// Where the shell cannot open a link (Mono on Linux), the desktop's opener does.
				try
				{
					Process.Start( psi );
				}
				catch( Win32Exception )
				{
					Process.Start( "xdg-open" , psi.FileName );
				}
			}
		}

		private static bool IsWebLink( string link )
		{
			Uri uri;
			return Uri.TryCreate( link , UriKind.Absolute , out uri )
				&& ( uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps );
		}

        public bool NoUpdatesNotify
        {
            get { return _noUpdatesNotify; }
            set { _noUpdatesNotify = value; }
        }
	}   
}
