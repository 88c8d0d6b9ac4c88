/*
 * Base for pages that edit a flash project image held in FlashBin, either online against a
 * connected device or offline from a file. The menu handler creates, opens and saves .bin project
 * files. Through IUpdate on the event source, it asks the page to refresh from FlashBin, or to
 * write its fields back before saving. Saving to the device stamps the current model ID into the
 * image, serializes it and hands the bytes to the download window, which opens only when the
 * current device has an IP. Dropping .bin files loads the first one that loads successfully and
 * raises a bank-changed notification.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LiDarHelper.BinObj.Base;
using LiDarHelper.BinObj.Gs;
using LiDarHelper.BinObj.Vf;
using LiDarHelper.Public.Function;
using Microsoft.Win32;
using SafetyDesigner.I18n;
using SafetyDesigner.ItemGrid.FindItems;
using SafetyDesigner.Public;
using SafetyDesigner.Public.Interface;

namespace SafetyDesigner.BinObj.Base
{
    public class UserBaseConfig : UsrControl
    {
        /// <summary>
        /// 是否是在线配置
        /// </summary>
        public bool IsOnline = true;

        /// <summary>
        /// Project image shared by the menu, save, build and drop handlers. New replaces the
        /// instance, while Open and drop load into the existing one.
        /// </summary>
        protected FlashObj FlashBin;

        public UserBaseConfig(FlashObj data, bool isOnline = true)
        {
            FlashBin = data;
            IsOnline = isOnline;
            Loaded += ConfigOnLoad;
            // Offline there is no connected device, so the current model is looked up in the
            // support list by the image's ModelId. If none matches, an "Unknown" entry carrying
            // that ID is used.
            if (!isOnline)
                Model.CurrentLiDar = Model.SupportList.Find(child => child.ModelID == data.ModelId) ??
                                     new LiDarHelper.Public.NetInfo("Unknown", data.ModelId);
        }

        protected virtual void ConfigOnLoad(object sender, RoutedEventArgs e)
        {
            LangUpdate();
            // The current device's item is placed only when the Loaded event's sender is a Border.
            if (sender is Border border)
                border.Child = new FindLiDarItem(Model.CurrentLiDar);
        }

        protected virtual void MenuItem_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                if (sender is MenuItem item)
                    switch (item.Name)
                    {
                        case "meuNew":
                            if (MessageBox.Show(Lang.ToI18N("Create a new project."), Lang.ToI18N("Create"),
                                MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
                            {
                                FlashBin = FlashBin.CreateNewFlash();
                                // Clearing the path makes the next Save ask for a location.
                                Model.CurrentFilePath = "";
                                if (e.Source is IUpdate update) update.Update(FlashBin);
                            }

                            break;
                        case "meuOpen":
                            var openFileDialog = new OpenFileDialog
                            {
                                DefaultExt = ".bin",
                                Filter = Lang.ToI18N("Safety Designer Project") + "(*.bin)|*.bin",
                                Title = Lang.ToI18N("Load the project file from folder")
                            };
                            if (openFileDialog.ShowDialog() == true)
                            {
                                // Load's result decides the outcome. On false, the current path
                                // and page are left as they were and only a console message is
                                // written.
                                if (FlashBin.Load(File.ReadAllBytes(openFileDialog.FileName)))
                                {
                                    Model.CurrentFilePath = openFileDialog.FileName;
                                    if (e.Source is IUpdate update) update.Update(FlashBin);
                                }
                                else
                                {
                                    Console.WriteLine("bin文件校验不通过");
                                }
                            }

                            break;
                        case "meuSave":
                            // The page writes its fields into FlashBin before the bytes are taken.
                            // With no current path, Save falls back to Save As.
                            if (e.Source is IUpdate updateSave) updateSave.Update();
                            if (string.IsNullOrEmpty(Model.CurrentFilePath))
                                SaveAs();
                            else
                                File.WriteAllBytes(Model.CurrentFilePath, FlashBin.GetBytes());
                            break;
                        case "meuSaveAs":
                            if (e.Source is IUpdate updateSaveAs) updateSaveAs.Update();
                            SaveAs();
                            break;
                    }
            }
            catch (Exception ex)
            {
                // Any exception from the dialogs, file I/O or loading is shown in an error box
                // instead of propagating.
                MessageBox.Show(ex.Message, Lang.ToI18N("Error"), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        protected virtual void SaveAs()
        {
            var saveFileDialog = new SaveFileDialog()
            {
                DefaultExt = ".bin",
                Filter = Lang.ToI18N("Safety Designer Project") + "(*.bin)|*.bin",
                Title = Lang.ToI18N("Save current project file to folder")
            };
            // Cancelling the dialog leaves the current path and the disk untouched.
            if (saveFileDialog.ShowDialog() == true)
            {
                Model.CurrentFilePath = saveFileDialog.FileName;
                File.WriteAllBytes(Model.CurrentFilePath, FlashBin.GetBytes());
            }
        }


        protected virtual void Save_OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (MessageBox.Show(Lang.ToI18N("Save SafeAreaBank to LiDar"), Lang.ToI18N("Save"),
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Question) == MessageBoxResult.Yes)
                BuildBin();
        }

        protected void BuildBin(string fileName = "SafeAreaBank.bin")
        {
            try
            {
                // The current device's model ID is copied into the image before serializing. A
                // VfFlash takes it in FlashBin.ModelId, a GsBin in its Info header.
                if (FlashBin is VfFlash)
                    FlashBin.ModelId = Model.CurrentLiDar.ModelID;
                if (FlashBin is GsBin gsBin)
                    gsBin.Info.ModelId = Model.CurrentLiDar.ModelID;
                var data = FlashBin.GetBytes();
                // With the Debug setting on, a copy of the exact bytes to be sent is written next
                // to the executable as SafeAreaBankDown.bin.
                if (IrIni.ReadBoolean("Debug", false))
                    File.WriteAllBytes(AppDomain.CurrentDomain.BaseDirectory + "SafeAreaBankDown.bin", data);
                Model.OnBankBuild();
                // Without a device IP, only the build notification fires and nothing is sent. The
                // using block disposes the download window once its modal dialog returns.
                if (Model.CurrentLiDar != null && !string.IsNullOrEmpty(Model.CurrentLiDar.IP))
                    using (var frm = new FrmDownLoad(data, fileName, Model.CurrentLiDar.IP, Model.CurrentLiDar.BinPort))
                    {
                        frm.Owner = Owner;
                        frm.ShowActivated = true;
                        frm.ShowDialog();
                    }
            }
            catch (Exception ex)
            {
                // Errors are only logged here; the user sees no message.
                IrLogExpand.ToError(ex, "BuildBin:");
            }
        }

        protected virtual void BtnImport_OnPreviewDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                var paths = (Array) e.Data.GetData(DataFormats.FileDrop);
                if (!(paths?.Length > 0)) return;
                // Any stops at the first path ending in .bin (any case) that loads, so later files
                // are not read. Files with other extensions are never read because &&
                // short-circuits.
                if (paths.Cast<string>().Any(child =>
                    child.ToLower().EndsWith(".bin") && FlashBin.Load(File.ReadAllBytes(child))))
                {
                    // The page on show is refreshed, or its next Update would write its old fields back.
                    if (sender is Border { Child: IUpdate update }) update.Update(FlashBin);
                    // Listeners are told about the first bank of the loaded image only.
                    Model.OnBankChanged(FlashBin.Banks[0]);
                }
            }
        }

        /// <summary>
        /// The finalizer calls the virtual Dispose, so overrides run during garbage collection.
        /// They touch WPF objects off the UI thread, so a failure is logged rather than ending the
        /// process.
        /// </summary>
        ~UserBaseConfig()
        {
            try
            {
                Dispose();
            }
            catch (Exception ex)
            {
                // Logged with an empty context string so the finalizer itself never throws.
                ex.ToError("");
            }
        }
    }
}
