namespace GarriVel.GalraLix.Communication
{
    using GarriVel.MasterIOBoard.Communication;

    /// <summary>
    /// What the host gets from a repository's Instance: the device's identity and every controller
    /// that drives it.
    /// </summary>
    public interface GalraLixCapableDevice : LightColorController, PersistentDataReader, PersistentDataWriter, FirmwareUpgrader, ConnectionController
    {
        DeviceType DeviceType { get; }
        string ProductId { get; }
        string Model { get; }
        string Description { get; }
        bool IsPresent { get; set; }
        bool IsInstalled { get; set; }
    }
}
