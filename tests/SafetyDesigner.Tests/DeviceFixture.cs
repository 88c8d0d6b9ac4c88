using System;
using LiDarDevice;
using LiDarHelper.Public.Function;
using Xunit;

namespace SafetyDesigner.Tests
{
    /// <summary>
    /// One in-process stand-in scanner (GS, model 769) on 127.0.0.1 for every network test. Mark the
    /// class [Collection("Device")] and take a DeviceFixture in its constructor; fixture.Device is
    /// the stand-in (its state: Host, Image, PasswordMd5, ResetKey, Bank, Output...), fixture.IP its
    /// address. Discovery is pointed at it through the ini key SearchIP. A test that changes the
    /// scanner puts it back (e.g. LiDarCmd.SendCrptyStr("FactoryReset", fixture.IP)).
    /// </summary>
    public sealed class DeviceFixture : IDisposable
    {
        public DeviceFixture()
        {
            IrIni.WriteString("SearchIP", LiDarDevice.Device.IP);
            Device = new Device(769);
        }

        public Device Device { get; }

        public string IP => LiDarDevice.Device.IP;

        public void Dispose()
        {
            Device.Dispose();
        }
    }

    [CollectionDefinition("Device")]
    public class DeviceCollection : ICollectionFixture<DeviceFixture>
    {
    }
}
