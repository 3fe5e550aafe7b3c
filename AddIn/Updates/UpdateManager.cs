/*
 * Checks a web service for a newer version of the add-in and installs it. Init runs one silent
 * background check that only raises a taskbar notification when a newer version exists; Check
 * shows the update dialog, retries the request up to three times on a background thread, then sets
 * the dialog's model state on the main thread. Both paths hook the model's InstallRequest to
 * Install, which downloads the installer to a temporary .exe, runs it and reports the exit result
 * in a message box.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using Teldetix.Contracts;

namespace Teldetix.Updates
{
    public static class UpdateManager
    {
        /// <summary>
        /// Fire-and-forget check; any failure, including an unreachable server, is swallowed and
        /// nothing is reported to the user.
        /// </summary>
        public static void Init()
        {
            AddIn.ExecAsync(() =>
            {
                try
                {
                    CheckingProcess(true);
                }
                catch
                {
                }
            });
        }

        public static void Check()
        {
            // Set through the model's CancelRequest when the dialog is cancelled, and read by the
            // background task, which then skips updating the model.
            bool cancel = false;
            UpdateModel updateModel = new UpdateModel();
            updateModel.CancelRequest += () => cancel = true;
            UpdateDialog updateDialog = new UpdateDialog {Model = updateModel};
            updateDialog.ShowTaskPane();
            // The dialog shows the checking state while the request runs in the background.
            updateModel.SetChecking();
            AddIn.ExecAsync(() =>
            {
                UpdateValues updateValues = null;
                // Up to three attempts, pausing 500 ms after each failure; if all fail,
                // updateValues stays null and the dialog reports that the server does not respond.
                for (int i = 0; i < 3; i++)
                {
                    try
                    {
                        updateValues = CheckingProcess(false);
                        break;
                    }
                    catch
                    {
                        System.Threading.Thread.Sleep(500);
                    }
                }
                // A cancel during the check leaves the model untouched, since the dialog's cancel
                // button has already closed the pane.
                if (cancel)
                    return;
                AddIn.ExecSafeInMainThread(delegate
                {
                    if (updateValues != null)
                    {
                        if (updateValues.HasNewVersion)
                        {
                            updateModel.SetNewUpdates(AddIn.Version, updateValues.NewVersion, updateValues.WarningMessage);
                            // Install runs on a background thread; UpdateModel.Install drops its
                            // handlers after raising, so this fires at most once.
                            updateModel.InstallRequest += delegate
                            {
                                AddIn.ExecAsync(() => Install(updateValues));
                            };
                        }
                        else
                            updateModel.SetNoNewUpdates(updateValues.NewVersion);
                    }
                    else
                        updateModel.SetServerDoesntRespond();
                }, false);
            });
        }

        /// <summary>
        /// Runs on a background thread; every outcome ends with a message box raised on the main
        /// thread.
        /// </summary>
        private static void Install(UpdateValues updateValues)
        {
            NotifyIconManager.NotifyTaskbar("Installing update",
                "You can continue working – installation will be performed in the background. You will be notified when it is complete.",
                ToolTipIcon.Info, 15000, null);
            
            try
            {
                string fileName = DownloadFile(updateValues);
                // Null means the server gave no download URL.
                if (fileName == null)
                {
                    ShowCantInstallMessageBox();
                    return;
                }

                // The installer gets the /passive /quiet arguments; EnableRaisingEvents is needed
                // for Exited to be raised.
                Process process = new Process
                {
                    StartInfo = new ProcessStartInfo(fileName, "/passive /quiet"),
                    EnableRaisingEvents = true
                };
                // Exit code 0 counts as success and any other code as failure; the downloaded file
                // is deleted in both cases.
                process.Exited += (sender, e) =>
                {
                    if (process.ExitCode == 0)
                    {
                        ShowInstalledSuccessfullyMessageBox();
                    }
                    else
                    {
                        ShowCantInstallMessageBox();
                    }
                    File.Delete(fileName);
                };
                process.Start();
            }
            catch
            {
                // Failures while downloading or starting the installer end here.
                ShowCantInstallMessageBox();
            }
        }

        private static void ShowCantInstallMessageBox()
        {
            AddIn.ExecSafeInMainThread(delegate
            {
                string text = "An error occurred during the installation process." + Environment.NewLine +
                                "The update could not be installed automatically. Please install the latest " + AddIn.ProgramName + " manually from " + Constants.WebUrls.DownloadUrl + ".";
                System.Windows.MessageBox.Show(text, "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
            }, false);
        }

        private static void ShowInstalledSuccessfullyMessageBox()
        {
            AddIn.ExecSafeInMainThread(delegate
            {
                string text = "The update has been successfully installed. " + Environment.NewLine + Environment.NewLine +
                              "The next time you launch " + AddIn.OfficeProgramName + ", you will be using the the latest version of " + AddIn.ProgramName + ".";
                System.Windows.MessageBox.Show(text, "Success", MessageBoxButton.OK, MessageBoxImage.Information);
            }, false);
        }

        /// <summary>
        /// Returns null when there is nothing to download, the installer's path on success, and
        /// throws if the download fails.
        /// </summary>
        private static string DownloadFile(UpdateValues updateValues)
        {
            if (updateValues == null || updateValues.UpdateUrl == null)
                return null;

            string url = updateValues.UpdateUrl;
            // GetTempFileName creates an empty file; it is renamed with .exe appended so the path
            // can be started as a program.
            string fileName = Path.GetTempFileName();
            string fileNameWithExe = fileName + ".exe";
            File.Move(fileName, fileNameWithExe);
            WebClientExtended client = new WebClientExtended();
            try
            {
                client.DownloadFile(url, fileNameWithExe);
            }
            catch
            {
                // The partial file is removed before rethrowing, so Install shows its failure
                // message.
                File.Delete(fileNameWithExe);
                throw;
            }
            return fileNameWithExe;
        }

        /// <summary>
        /// Builds a request from AddIn.GeneralInfo and asks WebApiClient for update values; request
        /// errors propagate, which Check's retry loop relies on.
        /// </summary>
        private static UpdateValues CheckingProcess(bool showNotifyIconMessageOnSuccess)
        {
            UpdateValuesRequest request = new UpdateValuesRequest
            {
                GeneralInfo = AddIn.GeneralInfo
            };
            UpdateValues result = WebApiClient.Instance.GetUpdateValues(request);
            // The notification is raised only when the caller asks for it and the server reports a
            // newer version.
            if (showNotifyIconMessageOnSuccess && result.HasNewVersion)
            {
                Version newVersion = result.NewVersion;
                AddIn.ExecSafeAsyncInMainThread(delegate
                {
                    // Clicking the notification opens a fresh dialog already in the new-version
                    // state, wired to install this same result.
                    Action clickAction = delegate
                    {
                        UpdateModel updateModel = new UpdateModel();
                        UpdateDialog updateDialog = new UpdateDialog { Model = updateModel };
                        updateDialog.ShowTaskPane();
                        updateModel.SetNewUpdates(AddIn.Version, result.NewVersion, result.WarningMessage);
                        updateModel.InstallRequest += delegate
                        {
                            AddIn.ExecAsync(() => Install(result));
                        };
                    };
                    string message = "Your current version: " + AddIn.Version + Environment.NewLine +
                        "The new version: " + newVersion + ". Click here to install the update.";
                    string caption = "A new version of " + AddIn.ProgramName + " is available";
                    // The notification is passed 10000 together with the click action.
                    NotifyIconManager.NotifyTaskbar(caption, message, ToolTipIcon.Info, 10000, clickAction);
                });
            }
            return result;
        }
    }
}
