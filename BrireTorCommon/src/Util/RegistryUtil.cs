/*
 * Opens a writable subkey under the current-user or local-machine hive, creating it when missing
 * if asked; with CreateIfNotExist false a missing key yields null.
 */
using Microsoft.Win32;

namespace BrireTor.Common.Util
{
    public class RegistryUtil
    {
        public static RegistryKey GetUserRegKey(string RegKey, bool CreateIfNotExist)
        {
            // The second argument opens the key writable, so callers can set values on the
            // returned key.
            RegistryKey _RegKey = Registry.CurrentUser.OpenSubKey(RegKey, true);
            if(_RegKey == null)
            {
                if (CreateIfNotExist)
                {
                    return Registry.CurrentUser.CreateSubKey(RegKey);
                }
            }

            return _RegKey;
        }

        public static RegistryKey GetMachineRegKey(string RegKey, bool CreateIfNotExist)
        {
            RegistryKey _RegKey = Registry.LocalMachine.OpenSubKey(RegKey, true);
            if (_RegKey == null)
            {
                if (CreateIfNotExist)
                {
                    return Registry.LocalMachine.CreateSubKey(RegKey);
                }
            }

            return _RegKey;
        }        
    }

	
}
