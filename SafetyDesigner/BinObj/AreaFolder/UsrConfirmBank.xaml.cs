/*
 * User control that summarizes a bank's safety areas for confirmation. The second constructor
 * titles the box with the given area ID. For a GsBank only, it fills two fixed rows from the
 * GsArea entries whose OutputPinA is A1 or A2, then shows the bank's image. Any other bank type
 * gets only the header.
 */
using System.Linq;
using LiDarHelper.BinObj.Base;
using LiDarHelper.BinObj.Gs;
using LiDarHelper.Public.Function;

namespace SafetyDesigner.BinObj.AreaFolder
{
    /// <summary>
    /// UsrConfirmBank.xaml 的交互逻辑
    /// </summary>
    public partial class UsrConfirmBank
    {
        public UsrConfirmBank()
        {
            InitializeComponent();
        }

        public UsrConfirmBank(BankObj bank, int id) : this()
        {
            BoxName.Header = $"Area ID:{id}";
            if (bank is GsBank gsBank)
            {
                // If several areas use the same output pin, each one overwrites that row, so the
                // last one in Areas wins. Areas on other pins are skipped by the check below.
                foreach (GsArea area in gsBank.Areas.OfType<GsArea>())
                {
                    if (area.OutputPinA != SafeIdOutput.A1 && area.OutputPinA != SafeIdOutput.A2) continue;
                    string minLen = area.MinLen.ToString();
                    string sFrame = area.SampleFrame.ToString();
                    // With muting disabled, the status, mute pin, interval and max time cells all
                    // show "--". Min length and sample frame are shown either way.
                    var enable = area.MuteOnOff == Option.Enable;
                    string mutePin = enable ? "IN3P & IN4P" : "--";
                    string mInt = enable ? area.MuteInterval.ToString() : "--";
                    string mTime = enable ? area.MaxMuteTime.ToString() : "--";
                    switch (area.OutputPinA)
                    {
                        case SafeIdOutput.A1:
                            this.minLen1.Text = minLen;
                            this.sampleFrame1.Text = sFrame;
                            this.status1.Text = enable ? "启用" : "--";
                            this.mutePin1.Text = mutePin;
                            this.interval1.Text = mInt;
                            this.maxTime1.Text = mTime;
                            break;
                        case SafeIdOutput.A2:
                            this.minLen2.Text = minLen;
                            this.sampleFrame2.Text = sFrame;
                            this.status2.Text = enable ? "启用" : "--";
                            this.mutePin2.Text = mutePin;
                            this.interval2.Text = mInt;
                            this.maxTime2.Text = mTime;
                            break;
                    }
                }

                this.Img.Source = IrCommon.BitmapToBitmapImage(bank.GetImage());
            }
        }
    }
}
