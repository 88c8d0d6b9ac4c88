/*
 * Checks the ini helpers. IrCommon reads and writes keys in SafetyDesigner.ini in the program's
 * base directory. IrIni reads and writes keys in a named section of a given file. A missing key
 * falls back to the default passed in.
 */
using System;
using System.IO;
using System.Linq;
using LiDarHelper.Public.Function;
using Xunit;

namespace SafetyDesigner.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void SettingIsWrittenBesideTheProgramAndReadBack()
        {
            IrCommon.WriteInteger("ClearTime", 25);

            Assert.Equal(25, IrCommon.ReadInt("ClearTime", 40));
            Assert.Contains("ClearTime=25", File.ReadAllLines(AppDomain.CurrentDomain.BaseDirectory + "SafetyDesigner.ini"));
            // A key that was never written returns the default it was given.
            Assert.Equal(40, IrCommon.ReadInt("NoSuchKey", 40));
        }

        [Fact]
        public void EachSectionKeepsItsOwnKeys()
        {
            var file = Path.GetTempFileName();
            IrIni.WriteString("Debug", "true", file, "Main");
            IrIni.WriteString("Debug", "1", file, "Other");
            // Writing a key again replaces its line in that section, so the file keeps one Debug=
            // line per section.
            IrIni.WriteString("Debug", "false", file, "Main");

            Assert.False(IrIni.ReadBoolean("Debug", true, file, "Main"));
            // The stored text "1" reads as true.
            Assert.True(IrIni.ReadBoolean("Debug", false, file, "Other"));
            Assert.True(IrIni.ReadBoolean("Missing", true, file, "Main"));
            Assert.Equal(2, File.ReadAllLines(file).Count(l => l.StartsWith("Debug=")));
            File.Delete(file);
        }
    }
}
