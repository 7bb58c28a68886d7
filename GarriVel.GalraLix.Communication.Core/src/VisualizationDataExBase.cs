/*
 * Extends the immutable visualization data with a lighting transition animation. Every other value
 * goes through the base constructor, so a null packet list still becomes an empty list.
 */
namespace GarriVel.GalraLix.Communication.Core
{
    using System.Collections.Generic;
    using GarriVel.MasterIOBoard.Communication;
    using GarriVel.GalraLix.Communication.Core.Classes;

    public class VisualizationDataExBase : VisualizationDataBase, VisualizationDataEx
    {
        public VisualizationDataExBase(LightingTransitionAnimation lightingtransitionanimation, ResetModifiers resetModifiers, int tempo,
                                       double shortActionDuration, bool overridePowerStatus, List<byte[]> packets)
            : base(resetModifiers, tempo, shortActionDuration, overridePowerStatus, packets)
        {
            // Set once here and exposed read-only through the private setter below.
            this.LightingTransition = lightingtransitionanimation;
        }

        public LightingTransitionAnimation LightingTransition { get; private set; }
    }
}
