namespace GarriVel.CommandCenter.Tools.Classes
{
    using Microsoft.Win32;
    using GarriVel.GalraLix.Communication.Core;

    /// <summary>
    /// Gives the model name for the code the board holds; when the board holds none, or an unknown
    /// one, the model kept in the registry is taken instead.
    /// </summary>
    public class ModelProviderWithBoardSupportClass : ModelProviderWithBoardSupport
    {
        public BoardModelReader ReadModelFromBoard { get; set; }
        public ModelParser ModelParser { get; set; }

        public bool ReadRealtimeModelAndSyncWithRegistryValueIfNeeded(out string model)
        {
            string code;
            model = ReadModelFromBoard(out code) && !string.IsNullOrEmpty(code) ? ModelParser.ModelNameFor(code) : "";

            if (model == "" || model == Models.Unsupported)
                model = registryModel() ?? model;

            return model != "" && model != Models.Unsupported;
        }

        private static string registryModel()
        {
            using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Cyberel\Cyberel GalraLix"))
            {
                return key == null ? null : key.GetValue("Model") as string;
            }
        }
    }
}
