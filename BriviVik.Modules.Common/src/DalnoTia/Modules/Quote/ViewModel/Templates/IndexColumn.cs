/*
 * Wraps one template column for display, adding the formula name and author it was built from.
 * Name and Id are read live from the wrapped item. The Applied flag notifies through SetProperty
 * and also raises AppliedChanged with the new value, so listeners can react without subscribing to
 * property-change events.
 */
using System;
using DalnoTia.Modules.Quote.Model;
using BriviVik.Modules.Common.ViewModels;

namespace DalnoTia.Modules.Quote.ViewModel.Templates
{
    public class IndexColumn : System.ComponentModel.BindableBase2, ICanApply,IHasColumn
    {
        /// <summary>
        /// formulaName must contain a non-whitespace character and data must not be null.
        /// formulaAuth is stored as given, null included.
        /// </summary>
        public IndexColumn(TemplateColumnItem data,string formulaName,string formulaAuth)
        {            
            if (string.IsNullOrWhiteSpace(formulaName))
            {
                throw new ArgumentException("formulaName must not be empty",nameof(formulaName));
            }

            Data = data ?? throw new ArgumentNullException(nameof(data));
            FormulaName = formulaName;
            FormulaAuth = formulaAuth;
        }

        public TemplateColumnItem Data { get; }
        public string Name { get { return Data.Caption; } }
        public string FormulaName { get;  }
        public string FormulaAuth { get; }
        public string Id { get { return Data.Id; } }

        private bool applied;
        public bool Applied
        {
            get { return applied; }
            set
            {
                // The callback passed to SetProperty raises AppliedChanged with the value just
                // set.
                SetProperty(ref applied, value, ()=>
                {
                    RaiseAppliedChanged(value);
                });  
            }
        }

        public event EventHandler<bool> AppliedChanged;

        private void RaiseAppliedChanged(bool value)
        {
            AppliedChanged?.Invoke(this, value);
        }
    }
}
