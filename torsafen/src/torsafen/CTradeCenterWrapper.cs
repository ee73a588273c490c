/*
 * Wraps native trade-center, capital-curve and selector objects behind the IDisposable pattern,
 * each holding an unmanaged pointer field. GetOffsetPrice shifts a price by a count of minimum
 * price moves: upward for buy-type sides and downward for all others. The three selector classes
 * differ only in the InterpreterType passed to Module1.CreateAutoSelector in their constructors.
 * Each one releases its pointer through Module1.DestroyAutoSelector in Dispose(true) and then
 * clears the field.
 */
using System;
using System.Runtime.InteropServices;

namespace torsafen
{
    internal partial class CTradeCenterWrapper : ITradeCenterClr, IDisposable
    {
    private int m_msgSpiId;
    private int m_dataSpiId;
        unsafe
        private StandardLayouts.LayoutBlock16* m_spi;
        #region 计算价格
        unsafe
        private double GetOffsetPrice(double price, double minMove, brivivik.Side direct, double offSet)
        {
            // The result is minMove times offSet, added to price or subtracted from it. For
            // example, price 10.0, minMove 0.5 and offSet 2 give 11.0 for BUY and 9.0 for a side
            // not listed here.
            double offsetPrice;
            switch (direct)
            {
                // All five buy-type cases use the same formula. A negative offSet moves the price
                // down even for these cases.
                case brivivik.Side.BUY:
                    offsetPrice = minMove * offSet + price;
                    break;
                case brivivik.Side.BUY_OPEN:
                    offsetPrice = minMove * offSet + price;
                    break;
                case brivivik.Side.BUY_CLOSE:
                    offsetPrice = minMove * offSet + price;
                    break;
                case brivivik.Side.BUY_BACK:
                    offsetPrice = minMove * offSet + price;
                    break;
                case brivivik.Side.BUY_COVER:
                    offsetPrice = minMove * offSet + price;
                    break;
                default:
                    // Any side not matched above, including values outside the listed buy cases,
                    // moves the price down by the same amount.
                    offsetPrice = price - minMove * offSet;
                    break;
            }
            return offsetPrice;
        }
        #endregion

        #region IDisposable 成员
        unsafe
        protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool isDisposing)
        {
            if (isDisposing)
        	{
                // This runs only on the explicit Dispose path. When isDisposing is false, nothing
                // is done.
                wom();
        	}
        }

        public void Dispose()
        {
            Dispose(true);
            // Dispose(true) has already done the cleanup, so finalization is suppressed.
            GC.SuppressFinalize(this);
        }
        #endregion


    }
    public partial class CNativeCapitalCurve : IDisposable
    {
    	unsafe
        private StandardLayouts.LayoutBlock22* m_capitalCurve;

    	unsafe
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool isDisposing)
        {
            if (isDisposing)
        	{
                // This runs only when Dispose(true) is called, which the public Dispose does.
                wwk();
        	}
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
    public partial class CNativeAutoSelector : IDisposable
    {
        // Fields
        unsafe
        private IAutoSelector* m_ptrAutoSelectorImp;

        // Methods
        unsafe
        public CNativeAutoSelector()
        {
            // The native selector is created once, at construction, with the PICK_AUTOSELECTOR
            // interpreter. The object owns this pointer until Dispose.
            this.m_ptrAutoSelectorImp = Module1.CreateAutoSelector(InterpreterType.PICK_AUTOSELECTOR);
        }

        unsafe
        private void WithdrawAuto()
        {
            Module1.DestroyAutoSelector(this.m_ptrAutoSelectorImp);
        }

        unsafe
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // The pointer is passed to Module1.DestroyAutoSelector only on an explicit Dispose, not when disposing is
            // false.
            if (disposing)
            {
                Module1.DestroyAutoSelector(this.m_ptrAutoSelectorImp);
                // Clearing the field ensures a second Dispose passes null rather than the
                // destroyed pointer.
                this.m_ptrAutoSelectorImp = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }


    public partial class CNativePickParser : IDisposable
    {
        // Fields
        unsafe
        private IAutoSelector* m_ptrAutoSelectorImp;

        // Methods
        unsafe
        public CNativePickParser()
        {
            // This differs from CNativeAutoSelector only in requesting the PICK_GENERAL
            // interpreter.
            this.m_ptrAutoSelectorImp = Module1.CreateAutoSelector(InterpreterType.PICK_GENERAL);
        }

        unsafe
        private void WithdrawAuto()
        {
            Module1.DestroyAutoSelector(this.m_ptrAutoSelectorImp);
        }

        unsafe
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                // The native selector is destroyed only on an explicit Dispose.
                Module1.DestroyAutoSelector(this.m_ptrAutoSelectorImp);
                // The cleared field ensures a repeated Dispose passes null instead of the
                // destroyed pointer.
                this.m_ptrAutoSelectorImp = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    public partial class CNativePickSetParser : IDisposable
    {
        // Fields
        unsafe
        private IAutoSelector* m_ptrAutoSelectorImp;

        // Methods
        unsafe
        public CNativePickSetParser()
        {
            // This is the parameter-set variant. It requests the PICK_ACTIVETRADE_PARASET
            // interpreter from the same factory.
            this.m_ptrAutoSelectorImp = Module1.CreateAutoSelector(InterpreterType.PICK_ACTIVETRADE_PARASET);
        }

        unsafe
        private void WithdrawAuto()
        {
            Module1.DestroyAutoSelector(this.m_ptrAutoSelectorImp);
        }

        unsafe
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                // The cleanup has the same order as the other selector wrappers: destroy the
                // native object first, then null the field.
                Module1.DestroyAutoSelector(this.m_ptrAutoSelectorImp);
                this.m_ptrAutoSelectorImp = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

}
