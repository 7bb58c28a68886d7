/*
 * Builds the device and its parts, all sharing one API object obtained once per factory instance.
 * The API comes from a remoting server on the local machine over TCP, or from an in-process
 * repository when that fails. The model provider is attached after construction because it needs
 * the new device's board-reading method.
 */
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using GarriVel.CommandCenter.Tools.Classes;
using GarriVel.MasterIOBoard.Communication;
using GarriVel.MasterIOBoard.Communication.PID0x513;
using GarriVel.MasterIOBoard.Communication.Core;

namespace GarriVel.GalraLix.Communication.PID0x513.Classes
{
    public class ObjectFactory
    {
        /// <summary>
        /// Shared by every component built by this factory; set on the first
        /// NewGalraLixCapableDevice call.
        /// </summary>
        private API api;

        public GalraLixCapableDevice NewGalraLixCapableDevice()
        {
            if (api == null)
                setApi();

            var connectionController = new GarriVel.MasterIOBoard.Communication.Core.ObjectFactory()
                .NewConnectionController(api);

            var device = new GalraLixCapableDeviceClass
                       {
                           LightColorController = newLightColorControllerClass(),
                           PersistentDataReader = newPersistentDataReaderClass(),
                           PersistentDataWriter = newPersistentDataWriterClass(),
                           FirmwareUpgrader = newFirmwareUpgraderClass(),
                           ConnectionController = connectionController,
                           ModelParser = GarriVel.GalraLix.Communication.Core.ObjectFactory.NewModelParser(),
                       };

            // Set after the initializer because the callback refers to the device itself.
            device.ModelProvider = GarriVel.CommandCenter.Tools.Classes.ObjectFactory.NewModelProviderWithBoardSupportClass(device.ReadModelFromBoard);
            return device;
        }

        private LightColorController newLightColorControllerClass()
        {
            var lightColor = new LightColorControllerClass();
            lightColor.API = api;
            return lightColor;
        }

        private PersistentDataReader newPersistentDataReaderClass()
        {
            var dataReader = new PersistentDataReaderClass();
            dataReader.API = api;
            return dataReader;
        }

        private PersistentDataWriter newPersistentDataWriterClass()
        {
            var dataWriter = new PersistentDataWriterClass();
            dataWriter.API = api;
            return dataWriter;
        }

        private FirmwareUpgrader newFirmwareUpgraderClass()
        {
            var firmwareUpgrader = new FirmwareUpgraderClass();
            firmwareUpgrader.API = api;
            return firmwareUpgrader;
        }

        private void setApi()
        {
            try
            {
                var provider = new BinaryClientFormatterSinkProvider();
                // The tick count makes the channel name unique, since registering two channels
                // with the same name throws.
                var tcpClient = new TcpClientChannel("GalraLix_0x0513_tcp_" + DateTime.Now.Ticks, provider);
                ChannelServices.RegisterChannel(tcpClient, false);

                // Activator.GetObject only builds a proxy; the server is first contacted when
                // Instance is read, so an unreachable server fails there and lands in the catch.
                var apiRepository = (APIRepository)Activator.GetObject(typeof(APIRepository), "tcp://localhost:45520/APIRepository_0513_SERVER");
                api = apiRepository.Instance;
            }
            catch
            {
                // Any failure in registering or connecting falls back to an in-process repository.
                var apiRepository = new APIRepository();
                api = apiRepository.Instance;
            }
        }
    }
}
