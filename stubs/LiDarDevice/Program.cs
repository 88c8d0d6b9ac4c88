// Stand-in for a safety laser scanner: the console program. Usage: LiDarDevice [769|321|577]
using System;
using System.Threading;
using LiDarDevice;
using LiDarHelper.Public;

using var device = new Device(args.Length > 0 ? int.Parse(args[0]) : 769);
Console.WriteLine($"Stand-in scanner {device.Model} (model {device.ModelId}, S/N {device.SerialNo}) on {Device.IP}: " +
                  $"commands UDP {LiDarCmd.Port}, TFTP UDP {device.BinPort}, web TCP 80, stream to {device.Host}. Ctrl+C ends it.");
Thread.Sleep(Timeout.Infinite);
