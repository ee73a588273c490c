using DevExpress.XtraBars.Docking2010.Views;
using Microsoft.Practices.ServiceLocation;
using System.Windows.Forms;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.Forms;
using CyvaNix;

namespace BriviVik.Modules.Common
{
}
