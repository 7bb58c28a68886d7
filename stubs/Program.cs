// Stand-in for the board service: serves APIRepository on tcp://localhost:45520 as
// APIRepository_0513_SERVER until the process is stopped.
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Threading;
using GarriVel.MasterIOBoard.Communication.PID0x513;

namespace Stubs
{
    public static class Program
    {
        public static void Main()
        {
            ChannelServices.RegisterChannel(new TcpServerChannel("APIRepository_0513", 45520), false);
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(APIRepository), "APIRepository_0513_SERVER", WellKnownObjectMode.Singleton);
            Console.WriteLine("Board service on tcp://localhost:45520/APIRepository_0513_SERVER");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
