namespace GarriVel.CommandCenter.Tools
{
    using System;

    public static class PathProvider
    {
        /// <summary>
        /// The folder the host application runs from.
        /// </summary>
        public static string CommandCenterPath
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }
    }

    /// <summary>
    /// Reads the model code stored on a board, as a device's ReadModelFromBoard does.
    /// </summary>
    public delegate bool BoardModelReader(out string response);

    public interface ModelProvider
    {
    }

    public interface ModelProviderWithBoardSupport : ModelProvider
    {
        bool ReadRealtimeModelAndSyncWithRegistryValueIfNeeded(out string model);
    }
}
