/*
 * Sends a visualization to the board: timing first, then each command, then a start command.
 */
using GarriVel.MasterIOBoard.Communication;

namespace GarriVel.GalraLix.Communication.PID0x513.Classes
{
    public class LightColorControllerClass : LightColorController
    {
        public API API { get; set; }

        public bool SetVisualization(VisualizationData data)
        {
            try
            {
                if (API.IsWritingFirmware)
                    return false;

                // Later commands are still sent after an earlier one fails, but the start command
                // is then skipped. Exceptions give false.
                var success = API.SendTimingCommand(data.Tempo, data.ShortActionDuration);

                if (!success)
                    return false;

                foreach (var command in data.Commands)
                    success &= API.SendCommand(command);

                return success && API.SendStartCommand(data.OverridePowerStatus);
            }
            catch
            {
            }
            return false;
        }
    }
}
