/*
 * Declares the device factory hook and the two-way mapping between model codes and names, which
 * XmlModelParser implements.
 */
namespace GarriVel.GalraLix.Communication.Core
{
    using GarriVel.GalraLix.Communication;
    using GarriVel.MasterIOBoard.Communication;

    public interface ObjectFactoryPlug
    {
        GalraLixCapableDevice newGalraLixCapableDevice();
    }

    public interface ModelParser
    {
        string ModelNameFor(string modelCode);

        string ModelCodeFor(string modelName);
    }
}
