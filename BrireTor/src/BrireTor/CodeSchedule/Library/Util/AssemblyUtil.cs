/*
 * Builds a CodeScheduleProcess for a job process inside its own application domain. CreateProcess
 * loads the assembly to record its name. It then asks getAppDomain for a domain rooted in the
 * assembly's folder and configured from a config file. Finally it creates the type there and fills
 * in the name, settings, path and domain. Any failure is logged and yields null, and a domain
 * created before the failure is unloaded.
 */
using System;
using System.Reflection;
using System.Security.Policy;
using System.Diagnostics;

namespace BrireTor.CodeSchedule.Library.Util
{
    public class AssemblyUtil
    {
        public static CodeScheduleProcess CreateProcess(JobProcess jobProcess)
        {
            CodeScheduleProcess Result = null;
            AppDomain ad = null;

            try
            {
                Logger.Current.LogDebug("Loading assembly [" + jobProcess.Process.AssemblyPath + "]");
                Assembly assembly = Assembly.LoadFrom(jobProcess.Process.AssemblyPath);
                // Must run before getAppDomain, which uses AssemblyName to build the default
                // config file name.
                jobProcess.Process.AssemblyName = assembly.GetName().Name;

                ad = getAppDomain(jobProcess);
                if (ad != null)
                {
                    //Create the process object and cast it to a CodeScheduleProcess
                    Result = (CodeScheduleProcess)ad.CreateInstanceAndUnwrap(assembly.FullName, jobProcess.Process.TypeName);
                    Result.Name = jobProcess.Process.Name;
                    Result.Settings = jobProcess.GetJobProcessSettings();
                    Result.AssemblyPath = jobProcess.Process.AssemblyPath;
                    // The domain stays with the result; nothing here unloads it on success.
                    Result.AppDomain = ad;
                }
                return Result;
            }
            catch (Exception ex)
            {
                Logger.Current.LogError(ex);
                if (ad != null)
                {
                    // the process could not be made: its domain is not kept
                    AppDomain.Unload(ad);
                    Result = null;
                }
            }
            return Result;
        }

        public static AppDomain getAppDomain(JobProcess jobProcess)
        {
            //Create our custome configuration and appdomain for our process
            //derive our process base from the path to the dll and name of dll
            int pos = jobProcess.Process.AssemblyPath.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
            // Takes the folder part of the path, e.g. C:\Jobs\Proc\Proc.dll gives C:\Jobs\Proc.
            // With no separator in the path, pos is -1 and Substring throws outside the try, so
            // the error reaches the catch in CreateProcess.
            string sBase = jobProcess.Process.AssemblyPath.Substring(0, pos);

            //Create our custom configuration
            AppDomainSetup domainSetup = new AppDomainSetup();
            domainSetup.ApplicationBase = sBase;

            // An empty ConfigFileName falls back to the assembly name plus .dll.config, e.g. Proc
            // gives Proc.dll.config.
            if (jobProcess.Process.ConfigFileName != string.Empty)
            {
                domainSetup.ConfigurationFile = jobProcess.Process.ConfigFileName;
            }
            else
            {
                //use the assembly's own config file
                domainSetup.ConfigurationFile = jobProcess.Process.AssemblyName + ".dll.config";
            }


            domainSetup.ApplicationName = "Process";

            //Pass our current appdomains evidence information
            Evidence ev = AppDomain.CurrentDomain.Evidence;

            try
            {
                return AppDomain.CreateDomain("Process", ev, domainSetup);
            }
            catch (Exception ex)
            {
                Logger.Current.LogError(ex);
            }

            return null; 
        }

        public static Type GetType(Assembly Assembly, string TypeName)
        {
            foreach (Type t in Assembly.GetTypes())
            {
                // Matches the simple or full name ignoring case and returns the first hit in
                // GetTypes order, or null when none matches.
                if (t.Name.ToLower() == TypeName.ToLower() | t.FullName.ToLower() == TypeName.ToLower())
                {
                    return t;
                }
            }
            return null;
        }
    }
}
