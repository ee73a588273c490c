/*
 * Internal enum of upgrade choices: cancel, back up then upgrade, or upgrade only.
 */
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Modules.Entities;
using CyvaNix.Log;
using DevExpress.Mvvm;

namespace BelriVia.Core.Upgrade
{
    enum UpgradeChoose
    {
        Cancel = 0,
        BackupAndUpgrade = 1,
        JustUpgrade = 2

    }
}
