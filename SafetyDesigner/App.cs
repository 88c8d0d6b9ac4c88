/*
 * Handles application startup: it shuts down when another process with the same name is already
 * running, and then picks the UI culture. English is forced for the LGS PRO OEM, and then a "-l
 * <culture>" argument pair can override it. Any exception during startup is only written to the
 * console.
 */
using System;
using System.Diagnostics;
using System.Windows;
using SafetyDesigner.I18n;
using SafetyDesigner.Public;

namespace SafetyDesigner
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App
    {
        private void App_OnStartup(object sender, StartupEventArgs e)
        {
            try
            {
                // The process list includes this instance, so a count above one means another copy
                // is running.
                if (Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName).Length > 1)
                    Current.Shutdown();

                // Model.Oem is set in static constructor.
                if (Model.Oem == "LGS PRO")
                {
                    Lang.SetCurrentCulture("en-US"); // Ensure LgsPro defaults to English properly
                }

                for (int i = 0; i < e.Args.Length; i++)
                {
                    var arg = e.Args[i];
                    // A flag in the last position has no value after it and is skipped; e.g. args
                    // {"-l","zh-CN"} sets zh-CN, while {"-l"} alone changes nothing.
                    if (e.Args.Length > i + 1)
                    {
                        if (arg == "-l")
                        {
                            Lang.SetCurrentCulture(e.Args[i + 1]);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
    }
}
