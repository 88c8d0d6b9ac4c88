/*
 * Static application model shared by the windows. It holds the OEM name, the open bank and its
 * file path, the connected lidar, the lidar plugin factory with its supported-model list, and the
 * title menu brushes. Page switches and bank updates are broadcast through its static events,
 * which callers raise via the On... methods. The static constructor fills SupportList from the
 * factory's plugins and changes the pressed-title brush for LGS PRO. GetBin uploads a binary image
 * from the current lidar through a modal dialog and loads it into a new FlashObj.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using LiDarHelper.BinObj.Base;
using LiDarHelper.Public;
using LiDarHelper.Public.Function;
using SafetyDesigner.BinObj.Base;
using SafetyDesigner.I18n;
using System.Windows.Media;
using SafetyDesigner.BinObj.AreaFolder;
using SafetyDesigner.ItemGrid.Items;
using SafetyDesigner.Public.Interface;
using System.Windows.Threading;
using System.IO;

namespace SafetyDesigner.Public
{
    /// <summary>
    /// 数据模型
    /// </summary>
    public static class Model
    {
        /// <summary>
        /// OEM 类型
        /// </summary>
        public static string Oem { get; set; } = Assembly.GetExecutingAssembly().GetName().Name.ToUpper();

        /// <summary>
        /// 发生页面切换的事件
        /// </summary>
        public static event EventHandler<UIElement> StepPageChanged;

        /// <summary>
        /// 触发页面更改事件的
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="page"></param>
        public static void OnStepPageChanged(object sender, UIElement page)
        {
            // Raising with no subscribers does nothing; MainWindow subscribes when it loads.
            StepPageChanged?.Invoke(sender, page);
        }

        /// <summary>
        /// 触发页面更改事件的
        /// </summary>
        /// <param name="page"></param>
        public static void OnStepPageChanged(UIElement page)
        {
            OnStepPageChanged(null, page);
        }

        /// <summary>
        /// 当前的bank文件
        /// </summary>
        public static BankObj CurrentBank;
        public static string CurrentFilePath;

        /// <summary>
        /// 连接的激光雷达
        /// </summary>
        public static NetInfo CurrentLiDar { get; set; }

        /// <summary>
        /// BANK 对象改变的事件
        /// </summary>
        public static event BankChangedDelegate BankChanged;

        /// <summary>
        /// BANK 对象改变
        /// </summary>
        public delegate void BankChangedDelegate(BankObj bank, int areaId);

        /// <summary>
        /// 触发BANK 对象改变通知
        /// </summary>
        /// <param name="bank">数据对象</param>
        /// <param name="areaId">更改的区域ID</param>
        public static void OnBankChanged(BankObj bank, int areaId = 0)
        {
            // CurrentBank is updated before handlers run, so any handler reading Model.CurrentBank
            // sees the new bank; areaId defaults to 0.
            CurrentBank = bank;
            BankChanged?.Invoke(bank, areaId);
        }

        public static event EventHandler<BankObj> BankBuild;

        public static void OnBankBuild(BankObj e = null)
        {
            // Raised with a null sender and, by default, a null bank.
            BankBuild?.Invoke(null, e);
        }

        /// <summary>
        /// 插件工厂
        /// </summary>
        public static readonly OleLiDarFactory LiDarFactory = new OleLiDarFactory();

        /// <summary>
        /// 支持的型号列表
        /// </summary>
        public static List<NetInfo> SupportList = new List<NetInfo>();

        /// <summary>
        /// 标题按钮按下颜色
        /// </summary>
        public static readonly Brush TitleMenuOn = new SolidColorBrush(Color.FromRgb(0, 124, 186));

        /// <summary>
        /// 标题按钮没有按下颜色
        /// </summary>
        public static readonly Brush TitleMenuOff = new SolidColorBrush(Color.FromRgb(80, 80, 80));

        /// <summary>
        /// 静态构造
        /// </summary>
        static Model()
        {
            try
            {
                // Each plugin becomes a NetInfo that is written to the console and added to
                // SupportList; on an exception the error is logged and SupportList keeps the
                // entries added so far.
                if (LiDarFactory.PluginsList.Any())
                    foreach (var lidarPlugin in LiDarFactory.PluginsList)
                    {
                        var data = new NetInfo(lidarPlugin);
                        Console.WriteLine(data);
                        SupportList.Add(data);
                    }
            }
            catch (Exception e)
            {
                IrLogExpand.ToError(e);
            }

            // For LGS PRO the pressed-title colour becomes a darker blue; this runs after the
            // field initializers, so it replaces the default.
            if (Oem == "LGS PRO")
            {
                TitleMenuOn = new SolidColorBrush(Color.FromRgb(0, 37, 150));
            }
        }

        /// <summary>
        /// 获取激光雷达数据
        /// </summary>
        /// <typeparam name="T">比如 BankObj IsmObj</typeparam>
        /// <param name="owner"></param>
        /// <returns></returns>
        public static T GetBin<T>(Window owner= null) where T : FlashObj, new()
        {
            // CurrentLiDar must be set, since its IP and BinPort feed the upload dialog. If the
            // dialog closes with no Data, the result is null. Otherwise the bytes are dumped to
            // SafeAreaBank.bin in the app folder when the Debug ini flag is on, and are then
            // loaded into a new T. The dialog is disposed on both paths.
            var bin = new T();
            using (var up = new FrmUpLoad(Model.CurrentLiDar.IP, Model.CurrentLiDar.BinPort)
            {
                Owner = owner,ShowActivated = true
            })
            {
                up.ShowDialog();
                if (up.Data == null) return null;
                if (IrIni.ReadBoolean("Debug"))
                    File.WriteAllBytes(AppDomain.CurrentDomain.BaseDirectory + "SafeAreaBank.bin", up.Data);
                bin.Load(up.Data);
                return bin;
            }
        }
    }
}
