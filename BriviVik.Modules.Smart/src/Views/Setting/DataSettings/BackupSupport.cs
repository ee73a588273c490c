/*
 * Opens the before-upgrade backup view in its own modal window, owned by the given host form, with
 * the work passed through the host's TryInvoke. Because of the NonShared creation policy, MEF
 * builds a new BackupSupport for each import.
 */
using System.ComponentModel.Composition;
using System.Drawing;
using System.Windows.Forms;
using BriviVik.Base;
using BriviVik.Common;
using BriviVik.Common.Interface;
using CyvaNix;

namespace BriviVik.Modules.Smart.Views.Setting.DataSettings
{
    [Export(typeof(IBackupSupport))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    internal class BackupSupport : IBackupSupport
    {
        public BackupSupport()
        {
        }

        public void Show(Form host)
        {
            host.TryInvoke(() =>
            {
                var view = new DataSettingsBackupUC()
                {
                    Dock = DockStyle.Fill,
                    Mode = BackupMode.BeforeUpgrade
                };
                // ShowDialog(host) makes the host the owner and blocks inside the TryInvoke
                // callback until the user closes the window.
                new Form()
                {
                    Text = "升级前备份",
                    Size = new Size(view.Width, view.Height + 30),
                    MinimizeBox = false,
                    MaximizeBox = false,
                    ShowInTaskbar = true,
                    StartPosition = FormStartPosition.CenterScreen,
                    ShowIcon = true,
                    Icon = ImageConsts.SystemIcon,
                    AutoScaleMode = AutoScaleMode.Dpi,
                    Font = new Font("微软雅黑", 9),
                    Controls = { view }
                }.ShowDialog(host);
            });
        }
    }
}
