/*
 * Writes the model and stored visualizations to the board and clears them, refusing while firmware
 * is being written and turning exceptions into false.
 */
using GarriVel.MasterIOBoard.Communication;

namespace GarriVel.GalraLix.Communication.PID0x513.Classes
{
	public class PersistentDataWriterClass : PersistentDataWriter
	{
        public API API { get; set; }

        public bool WriteModel(string modelName)
        {
            try
            {
                return !API.IsWritingFirmware && API.WriteModel(modelName);
            }
            catch
            {
            }
            return false;
        }

		public bool WriteVisualization(DataID id, VisualizationData data)
		{
			try
			{
                if (API.IsWritingFirmware)
					return false;

				var success = true;

				foreach(var command in data.Commands)
				{
					// A write start precedes every command and a failed start aborts at once; a
					// failed command only clears the flag. With no commands, only WriteFinished is
					// sent.
					if(!API.WriteStart(id))
						return false;

					success &= API.SendCommand(command);
				}

				return success && API.WriteFinished();
			}
			catch
			{
			}
			return false;
		}

		public bool ClearVisualization(DataID id)
		{
			try
			{
                if (API.IsWritingFirmware)
					return false;

                return API.ClearVisualization(id);
			}
			catch
			{
			}
			return false;
		}


		public bool SetDimligths(bool dimligthsonbattery, DimLigthsMode mode, int brightness)
		{
			// Always reports false.
			return false;
		}
	}
}
