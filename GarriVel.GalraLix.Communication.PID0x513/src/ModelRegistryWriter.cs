/*
 * Stores the model name as a value under a fixed key below HKEY_LOCAL_MACHINE\SOFTWARE, creating
 * the last subkey if needed and ignoring any failure.
 */
using Microsoft.Win32;

namespace GarriVel.GalraLix.Communication.PID0x513.Classes
{
    public static class ModelRegistryWriter
    {
        public static void TryWrite(string model)
        {
            writeValueInRegistry(Registry.LocalMachine, "SOFTWARE", @"Cyberel\Cyberel GalraLix", "Model", model);
        }

        private static void writeValueInRegistry(RegistryKey root, string keyName, string subkeyName, string valueName, object value)
        {
            try
            {
                var completePath = string.Format(@"{0}\{1}", keyName, subkeyName);
                var key = root.OpenSubKey(completePath, true);
                // If the full path is missing, the parent is opened, the subkey is created and
                // closed, and the full path is reopened for writing; if the parent is missing too,
                // nothing is written.
                if (key == null)
                {
                    key = root.OpenSubKey(keyName, true);
                    if (key != null)
                    {
                        using (key)
                            key.CreateSubKey(subkeyName).Close();

                        key = root.OpenSubKey(completePath, true);
                    }
                }

                if (key != null)
                    using (key)
                        key.SetValue(valueName, value);
            }
            catch
            {
            }
        }
    }
}
