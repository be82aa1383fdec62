using System;
using System.Collections;

namespace BrireTor.CodeSchedule.Library
{
	/// <summary>
	/// Keeps exception handlers registered by application name.
	/// </summary>
	public class ExceptionHandler
	{
		#region Declarations
		public delegate void ExHandler(Exception ex);
		protected ExHandler _Handler;
		private   string _ApplicationName;
		private static ArrayList _Handlers = new ArrayList();
		#endregion

		#region Constructor

		/// <summary>
		/// The name of the application this handler belongs to.
		/// </summary>
		public string ApplicationName
		{
			get{return _ApplicationName;}
		}

		private ExceptionHandler(ExHandler exHandler, string applicationName)
		{
			this._Handler = exHandler;
			this._ApplicationName = applicationName;
		}
		#endregion

		/// <summary>
		/// Handle the exception.
		/// </summary>
		/// <param name="ex"></param>
		public void HandleException(Exception ex)
		{
			_Handler(ex);
		}

		#region Static members
		/// <summary>
		/// Given an application name and a handler, add it to a static array 
		/// of handlers that can be invoked on the item. 
		/// </summary>
		/// <param name="applicationName"></param>
		/// <param name="exHandler"></param>
		/// <returns>ExceptionHandler object</returns>
		public static ExceptionHandler InitializeHandler
			(ExHandler exHandler, string applicationName)
		{
			ExceptionHandler exceptionHandler = new ExceptionHandler(exHandler, applicationName);
			// Removing any existing entry before adding keeps at most one handler per application
			// name, so registering a name again replaces its handler.
			ClearHandler(applicationName);
			_Handlers.Add(exceptionHandler);
			return exceptionHandler;
		}

		/// <summary>
		/// Clear all of the handlers
		/// </summary>
		public static void ClearAllHandlers(){
			_Handlers.Clear();
		}

		/// <summary>
		/// Given an application name, return an exception handler
		/// </summary>
		/// <param name="applicationName"></param>
		/// <returns>ExceptionHandler object</returns>
		public static ExceptionHandler GetHandler(string applicationName)
		{
			ExceptionHandler exceptionHandler = null;
			foreach(ExceptionHandler handler in _Handlers){
				if(handler.ApplicationName == applicationName){
					// Returns a new wrapper with the same delegate and name, not the registered
					// instance; null when no name matches.
					exceptionHandler = new ExceptionHandler(handler._Handler, applicationName);
					break;
				}
			}
			return exceptionHandler;
		}

		/// <summary>
		/// Given an application name, clear out a handler
		/// </summary>
		/// <param name="applicationName"></param>
		public static void ClearHandler(string applicationName)
		{
			for(int i = _Handlers.Count - 1; i >= 0; i--){
				ExceptionHandler exceptionHandler = (ExceptionHandler)_Handlers[i];
				// The == comparison is ordinal and case-sensitive, and a null name matches only a
				// null name.
				if(exceptionHandler.ApplicationName == applicationName){
					_Handlers.RemoveAt(i);
					// Stops after the first match from the end, which relies on the one-per-name
					// rule kept by InitializeHandler.
					return;
				}
			}
		}
		#endregion
	}
}
