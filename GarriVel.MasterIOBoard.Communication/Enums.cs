/*
 * Shared values for the board protocol: connection and reset outcomes, reset options, device
 * kinds, and an index into command packets. Several of these enums hold only a Default member.
 */
namespace GarriVel.MasterIOBoard.Communication
{
    public enum DeviceStatus
    {
        Ok,
        FX_Not_Connected,
        ResetAllOk
    }

    public enum ResetModifiers
    {
        Default,
        DoNotResetCalibration
    }

    public enum DeviceType
    {
        GalraLix,
        Merciless
    }

    public enum BinaryFilename
    {
        ROM
    }

    /// <summary>
    /// Byte positions within a command packet.
    /// </summary>
    public enum PackageLayout
    {
        CommandHeader = 0
    }

    public enum DataID
    {
        Default
    }

    public enum DimLigthsMode
    {
        Default
    }

    public enum LightingTransitionAnimation
    {
        Default
    }
}
