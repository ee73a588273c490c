/*
 * Login dialog built on the shared base login form; after the designer layout and base setup, it
 * wires the offline button to BtnOffline_Click.
 */
using System;
using System.Windows.Forms;
using BelriVia.Core.View.Base;
using BriviVik.Common;

namespace DalnoTia.View
{
    public partial class LoginForm : CalvaVia.View.Base.BaseLoginForm
    {
        public LoginForm()
        {
            InitializeComponent();
            InitForm();
        }
        protected override void InitForm()
        {
            base.InitForm();
            btnOffline.Click += new EventHandler(BtnOffline_Click);
        }
    }
}
