/*
 * Base user control that gives pages an owner window, a default menu, and empty LangUpdate and
 * Dispose hooks for derived pages to override. GetMenu builds items whose Tag serves both as the
 * translation key and as the command name. Menu_OnClick switches on that Tag to open the manual or
 * to show a reset or upgrade dialog owned by Owner.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using LiDarHelper.Plugin.ResetConfig;
using LiDarHelper.Plugin.Upgrade;
using SafetyDesigner.I18n;
using SafetyDesigner.Public;
using SafetyDesigner.Public.Interface;

namespace SafetyDesigner.BinObj.Base
{
    public class UsrControl : UserControl, IUsrMenu, IDisposable, ILangUpdate
    {
        /// <summary>
        /// Owner of the dialogs opened from this page; when it is null, they open without an owner.
        /// </summary>
        public Window Owner { get; set; }

        public virtual List<UserMenuItem> GetMenu()
        {
            List<UserMenuItem> menuItems = new List<UserMenuItem>();
            var itemManual = new UserMenuItem {Tag = "UserManual", Header = Lang.ToI18N("UserManual")};
            itemManual.Click += Menu_OnClick;
            menuItems.Add(itemManual);
            var itemRecovery = new UserMenuItem {Tag = "FactoryReset", Header = Lang.ToI18N("FactoryReset")};
            itemRecovery.Click += Menu_OnClick;
            menuItems.Add(itemRecovery);
            // The upgrade item is added only when Model.Oem equals this one value. The same value
            // also switches the manual to a web page.
            if (Model.Oem == "LGS PRO")
            {
                var itemUpgrade = new UserMenuItem {Tag = "FirmwareUpgrade", Header = Lang.ToI18N("FirmwareUpgrade")};
                itemUpgrade.Click += Menu_OnClick;
                menuItems.Add(itemUpgrade);
            }

            return menuItems;
        }

        protected virtual void Menu_OnClick(object sender, RoutedEventArgs e)
        {
            // The Tag strings must match those set in GetMenu; an unmatched Tag does nothing.
            if (sender is MenuItem item)
                switch (item.Tag)
                {
                    case "UserManual":
                        if (Model.Oem == "LGS PRO")
                        {
                            // UseShellExecute is set so the system's default handler opens the
                            // link or the PDF.
                            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("https://docs.vendor.example/safety/user-manual.html") {UseShellExecute = true});
                            break;
                        }
                        var filePath = AppDomain.CurrentDomain.BaseDirectory + @"document\UserManual.pdf";
                        // If the local PDF is missing, the click does nothing.
                        if (System.IO.File.Exists(filePath))
                            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(filePath) {UseShellExecute = true});
                        break;
                    case "Net Config Recovery":
                        var frmNetWork = new FrmResetConfig("Net Config Recovery", Model.SupportList)
                            {Owner = Owner};
                        frmNetWork.ShowDialog();
                        break;
                    case "FactoryReset":
                        var frmFactory = new FrmResetConfig("FactoryReset", Model.SupportList) {Owner = Owner};
                        frmFactory.ShowDialog();
                        break;
                    case "FirmwareUpgrade":
                        var frmUpgrade = new FrmUpgrade() {Owner = Owner};
                        frmUpgrade.ShowDialog();
                        break;
                }
        }

        /// <summary>
        /// Empty hook that derived pages override to retranslate their text. UserBaseConfig and
        /// UserBaseSetting call it on Loaded.
        /// </summary>
        public virtual void LangUpdate()
        {
        }

        public virtual void Dispose()
        {
        }
    }
}
