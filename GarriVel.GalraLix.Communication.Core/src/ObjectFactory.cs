/*
 * Static creation points that hand out the concrete parser and visualization data types behind
 * their interfaces. Callers therefore depend only on ModelParser, VisualizationData and
 * VisualizationDataEx.
 */
namespace GarriVel.GalraLix.Communication.Core
{
    using System.Collections.Generic;
    using GarriVel.GalraLix.Communication.Core.Classes;
    using GarriVel.CommandCenter.Tools;
    using GarriVel.MasterIOBoard.Communication;

    public class ObjectFactory
    {
        public static ModelParser NewModelParser()
        {
            // The parser's ModelsPath comes from PathProvider.CommandCenterPath when it is
            // created.
            return new XmlModelParser { ModelsPath = PathProvider.CommandCenterPath };
        }

        public static VisualizationData NewVisualizationData(ResetModifiers resetModifiers, int tempo, double shortActionDuration,
                                                             bool overridePowerState, List<byte[]> packets)
        {
            // A null packets list ends up as an empty Commands list via the VisualizationDataBase
            // constructor.
            return new VisualizationDataBase(resetModifiers, tempo, shortActionDuration, overridePowerState, packets);
        }

        public static VisualizationDataEx NewVisualizationData(LightingTransitionAnimation lightingTransitionAnimation, ResetModifiers resetModifiers, int tempo,
                                                               double shortActionDuration, bool overridePowerState, List<byte[]> packets)
        {
            // This overload takes a lighting transition animation first and returns the extended
            // type. All other arguments pass through unchanged.
            return new VisualizationDataExBase(lightingTransitionAnimation, resetModifiers, tempo, shortActionDuration,
                                               overridePowerState, packets);
        }
    }
}
