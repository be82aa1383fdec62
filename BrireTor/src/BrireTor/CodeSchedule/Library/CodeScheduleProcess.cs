using System;
using System.Collections.Specialized;
using System.Reflection;
using System.Threading;
using System.Web;

namespace BrireTor.CodeSchedule.Library
{
	/// <summary>
	/// Base for a scheduled unit of work. A derived class supplies Execute, and this class runs it
	/// on its own thread and tracks its status. Deriving from MarshalByRefObject lets code in
	/// another AppDomain drive an instance through a proxy instead of a copy.
	/// </summary>
	[Serializable]
	public abstract class CodeScheduleProcess : MarshalByRefObject 
	{
		#region Private Variables

		private string mstrName = string.Empty;
		private string mstrMessage = string.Empty;
		/// <summary>
		/// Starts as Successful so that Stopped is true for a fresh instance and the first Start
		/// call goes ahead.
		/// </summary>
		private EnumProcessStatus menmStatus = EnumProcessStatus.Successful;
		private string mstrAssemblyPath = string.Empty;
        private NameValueCollection mobjSettings;
        private Thread mobjThread;
        protected AppDomain _AppDomain;

		#endregion

        #region Abstract Methods

        public abstract bool Execute();

        #endregion

        #region Virtual Methods

        /// <summary>
        /// Start does nothing unless the process is in a terminal state. A call made while it is
        /// Starting, Running or Stopping is ignored.
        /// </summary>
        public virtual void Start()
        {
            if (this.Stopped)
            {
                this.Status = EnumProcessStatus.Starting;
                mobjThread = new Thread(new ThreadStart(ProcessStarter));
                mobjThread.Priority = ThreadPriority.Normal;
                // Naming the thread after the concrete type shows in thread listings which process
                // it belongs to.
                mobjThread.Name = this.GetType().Name;
                mobjThread.Start();
            }
        }

        /// <summary>
        /// Stop only records the request. Nothing here interrupts the thread, so Execute has to
        /// check Status to end early. When Execute returns, ProcessStarter replaces Stopping with
        /// Successful or Failed.
        /// </summary>
        public virtual void Stop()
        {
            if (Status == EnumProcessStatus.Running | Status == EnumProcessStatus.Starting)
            {
                this.Status = EnumProcessStatus.Stopping;
            }
        }

        /// <summary>
        /// Runs on the worker thread. The resolver is registered before Execute so that references
        /// needed during the run can be found beside the process assembly. An exception thrown out
        /// of Execute is turned into a Failed status, with Message set.
        /// </summary>
        protected virtual void ProcessStarter()
        {
            Log.LogDebug("ProcessStarter() - begin");
            AppDomain domain = AppDomain.CurrentDomain;
            domain.AssemblyResolve += new ResolveEventHandler(ResolveReferenceEventHandler);

            bool successful;
            try
            {
                Log.LogDebug(this.Name + " - call execute");
                Status = EnumProcessStatus.Running;
                successful = this.Execute();
            }
            catch (Exception ex)
            {
                Message = ex.Message;
                Log.LogError(this.Name + " - " + ex.Message, ex);
                successful = false;    // Anecdotal; if Execute() failed without catching its own exception, we want to know about it, and set the Status accordingly.
            }
            
            // The final status depends only on Execute's result. A run that was asked to stop
            // still ends as Successful or Failed.
            if (successful)
            {
                Log.LogDebug(this.Name + " - process successful");
                Status = EnumProcessStatus.Successful;
            }
            else
            {
                Log.LogDebug(this.Name + " - process failed");
                Status = EnumProcessStatus.Failed;
            }
            Log.LogDebug("ProcessStarter() - end");
        }

        /// <summary>
        /// IMPORTANT NOTE: the assembly being loaded needs to have the same FULL name as the reference it replaces.
        /// For example: if the old assembly is 'MyDll.dll', the replacement must be 'MyDll.dll' as well, and not
        /// 'MyDllTest.dll'
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        private Assembly ResolveReferenceEventHandler(object sender, ResolveEventArgs args)
        {
            Log.LogDebug("ResolveReferenceEventHandler called for process [" + Name + "] ; Looking for assembly [" + args.Name + "]");
            int comma = args.Name.IndexOf(",");
            string path = CodeBasePath + (comma < 0 ? args.Name : args.Name.Substring(0, comma)) + ".dll";
            Log.LogDebug("ResolveReferenceEventHandler attempt to load assembly [" + path + "]");
            // an assembly that is not in the process folder is left to the other lookups
            if (!System.IO.File.Exists(path))
                return null;
            return Assembly.LoadFrom(path);
        }

        /// <summary>
        /// Forcefully ends all live threads belonging to the Process
        /// </summary>
        public virtual void AbortProcess()
        {
            // Does nothing if Start was never called. Otherwise the status passes through Stopping
            // and ends as Aborted.
            if (mobjThread != null)
            {
                this.Status = EnumProcessStatus.Stopping;
                mobjThread.Abort();
                this.Status = EnumProcessStatus.Aborted;
            }
        }

        #endregion


        #region Properties

        /// <summary>
        /// Contains the path and filename of this process' assembly file.  
        /// This is used when assembly needs to load another assembly from the bin folder
        /// or from within assembly itself.
        /// </summary>
        internal string AssemblyPath
        {
            get
            {
                return mstrAssemblyPath;
            }
            set
            {
                mstrAssemblyPath = value;
            }
        }

        /// <summary>
        /// Returns the path to the loaded assembly file.  This is used to help load additional
        /// references when code is run as a new AppDomain
        /// </summary>
        /// <remarks>
        /// This doesn't apply to web processes, since that uses the CodeBase for bin/Process instead of from the loaded assembly itselt
        /// </remarks>
        private string CodeBasePath
        {
            get
            {
                // Check to make sure we at least tried to get the assembly path first
                if (!string.IsNullOrEmpty(mstrAssemblyPath))
                {
                    // Find the last delimiter so we can calculate the length
                    int lastIndex = mstrAssemblyPath.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
                    // The trailing separator is kept, so "C:\proc\A.dll" gives "C:\proc\". A path
                    // with no separator gives LastIndexOf -1 and so an empty string.
                    return mstrAssemblyPath.Substring(0, lastIndex + 1);
                }
                else return string.Empty;
            }
        }

        public string Name
        {
            set { mstrName = value; }
            get { return mstrName; }
        }

        public string Message
        {
            set { mstrMessage = value; }
            get { return mstrMessage; }
        }

        public bool Stopped
        {
            // These three are the terminal states. Start is allowed only from one of them.
            get { return Status == EnumProcessStatus.Aborted | Status == EnumProcessStatus.Failed | Status == EnumProcessStatus.Successful; }
        }

        public EnumProcessStatus Status
        {
            get { return menmStatus; }
            protected set { menmStatus = value; }
        }

        public Util.Logger Log
        {
            get { return Util.Logger.Current; }
        }

        public AppDomain AppDomain
        {
            get { return _AppDomain; }
            set
            {
                if (_AppDomain != value)
                {
                    _AppDomain = value;
                }
            }
        }

        protected string GetSetting(string SettingName)
        {
            // Returns an empty string when no collection is assigned. With a collection assigned,
            // a missing key gives null, so callers must handle both.
            if (mobjSettings == null) return string.Empty;
            else return mobjSettings[SettingName];
        }

        public NameValueCollection Settings
        {
            get
            {
                return mobjSettings;
            }
            set
            {
                mobjSettings = value;
            }
        }

        #endregion
 	}
}
