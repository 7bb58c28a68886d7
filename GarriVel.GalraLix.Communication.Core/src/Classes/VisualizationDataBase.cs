/*
 * Holds one immutable visualization request: its reset transition type, tempo, short action
 * duration, power-override flag and raw command packets. All values are set once in the
 * constructor behind private setters.
 */
namespace GarriVel.GalraLix.Communication.Core.Classes
{
    using System.Collections.Generic;
    using GarriVel.GalraLix.Communication;
    using GarriVel.MasterIOBoard.Communication;

    public class VisualizationDataBase : VisualizationData
    {
        public VisualizationDataBase(ResetModifiers resetModifiers, int tempo, double shortActionDuration, bool overridePowerStatus, List<byte[]> packets)
        {
            TransitionType = resetModifiers;
            Tempo = tempo;
            ShortActionDuration = shortActionDuration;
            // A null packet list becomes an empty list, so Commands is never null. A non-null list
            // is stored as the same reference, so the caller can still change its contents.
            Commands = packets ?? new List<byte[]>();
            OverridePowerStatus = overridePowerStatus;
        }

        public ResetModifiers TransitionType { get; private set; }
        public List<byte[]> Commands { get; private set; }
        public int Tempo { get; private set; }
        public double ShortActionDuration { get; private set; }
        public bool OverridePowerStatus { get; private set; }
    }
}
