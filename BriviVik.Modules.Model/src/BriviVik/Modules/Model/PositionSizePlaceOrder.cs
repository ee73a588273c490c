/*
 * Prepares a pair of limit orders against one position-size record: a buy order (bull) and a sell
 * order (bear). It exposes their editable values and enable flags for binding. SetPositionSize
 * fills both orders from the record with the account, code, OpenAuto position type, limit price
 * type, directions and default quantities. The price, offset and quantity setters write straight
 * into both PlaceOrderEntity objects, so those objects hold the values that are actually used.
 * Quantity and record changes re-raise the derived flags through RefreshRelationProperty.
 */
using System;
using System.Xml.Serialization;
using BriviVik.Modules.Entities;
using torsafen;
using torsafen.FutureBiz;

namespace BriviVik.Modules.Model
{
    public class PositionSizePlaceOrder : ObservableEntity
    {
        /// <summary>
        /// Created in the parameterless constructor and never replaced, so every setter below
        /// writes into them without null checks.
        /// </summary>
        public PlaceOrderEntity BullPlaceOrder;
        public PlaceOrderEntity BearPlaceOrder;

        public PositionSizePlaceOrder()
        {
            BullPlaceOrder = new PlaceOrderEntity();
            BearPlaceOrder = new PlaceOrderEntity();
        }

        /// <summary>
        /// Chains to the parameterless constructor first so both orders exist before
        /// SetPositionSize writes into them.
        /// </summary>
        public PositionSizePlaceOrder(PositionSizeEntity pse)
            : this()
        {
            SetPositionSize(pse);
        }

        private PositionSizeEntity psEntity;
        public PositionSizeEntity PsEntity
        {
            get { return psEntity; }
            set
            {
                // No equality check: assigning the same record still refreshes the derived flags.
                psEntity = value;
                RefreshRelationProperty();
            }
        }

        private double poEntityPrice;
        public double PoEntityPrice
        {
            get { return poEntityPrice; }
            set
            {
                if (value.Equals(poEntityPrice))
                {
                    return;
                }
                poEntityPrice = value;
                // The notification is raised only while the price field is shown, but the new
                // price is always copied into both orders, so a hidden price still reaches them.
                if (PoPriceVisible)
                {
                    RaisePropertyChanged("PoEntityPrice");
                }
                BullPlaceOrder.PO.detail.price = poEntityPrice;
                BearPlaceOrder.PO.detail.price = poEntityPrice;
            }
        }

        private int poEntityOffset;
        public int PoEntityOffset
        {
            get { return poEntityOffset; }
            set
            {
                // Always stored and notified, even when unchanged, and the same offset is applied
                // to buy and sell.
                poEntityOffset = value;
                RaisePropertyChanged("PoEntityOffset");
                BullPlaceOrder.Offset = poEntityOffset;
                BearPlaceOrder.Offset = poEntityOffset;
            }
        }

        public bool PriceOffsetDisable
        {
            // True for every price type except AppointPrice and OpponentPrice, including the
            // initial UnknownType.
            get { return SelectedPlaceOrderPriceType != PlaceOrderPriceType.AppointPrice && SelectedPlaceOrderPriceType != PlaceOrderPriceType.OpponentPrice; }
        }

        private PlaceOrderPriceType selectedPlaceOrderPriceType = PlaceOrderPriceType.UnknownType;
        public PlaceOrderPriceType SelectedPlaceOrderPriceType
        {
            get { return selectedPlaceOrderPriceType; }
            set
            {
                selectedPlaceOrderPriceType = value;
                RaisePropertyChanged("SelectedPlaceOrderPriceType");
                // Only AppointPrice shows the price field; every other type, OpponentPrice
                // included, hides it.
                PoPriceVisible = (value == PlaceOrderPriceType.AppointPrice ? true : false);

                if (selectedPlaceOrderPriceType == PlaceOrderPriceType.AppointPrice || selectedPlaceOrderPriceType == PlaceOrderPriceType.OpponentPrice)
                {
                    // Choosing AppointPrice or OpponentPrice zeroes the offset through
                    // PoEntityOffset, which also clears it in both orders.
                    PoEntityOffset = 0;
                }
            }
        }

        private bool poPriceVisible;
        public bool PoPriceVisible
        {
            get { return poPriceVisible; }
            set
            {
                // PoPriceHidden is computed from this flag and has no setter, so its notification
                // is raised here.
                poPriceVisible = value;
                RaisePropertyChanged("PoPriceVisible");
                RaisePropertyChanged("PoPriceHidden");
                RaisePropertyChanged("PriceOffsetHidden");
            }
        }

        public bool PoPriceHidden
        {
            get { return !PoPriceVisible; }
        }

        public long LongQuantity
        {
            // No backing field: the quantity lives in BullPlaceOrder, so LongQuantity and the buy
            // order always agree.
            get { return BullPlaceOrder.Quantity; }
            set
            {
                BullPlaceOrder.Quantity = value;
                RaisePropertyChanged("LongQuantity");
                // Each of the NoneZero and Enable flags reads this quantity, so they are
                // re-notified on every change.
                RefreshRelationProperty();
            }
        }

        public long ShortQuantity
        {
            get { return BearPlaceOrder.Quantity; }
            set
            {
                BearPlaceOrder.Quantity = value;
                RaisePropertyChanged("ShortQuantity");
                RefreshRelationProperty();
            }
        }

        private bool isLeverToNumLong = false;
        /// <summary>
        /// IsNumToLeverLong is always the negation of this flag and has no setter, so it is
        /// notified from here; the short pair below works the same way.
        /// </summary>
        public bool IsLeverToNumLong
        {
            get { return isLeverToNumLong; }
            set
            {
                isLeverToNumLong = value;
                RaisePropertyChanged("IsLeverToNumLong");
                RaisePropertyChanged("IsNumToLeverLong");
            }
        }
        public bool IsNumToLeverLong
        {
            get { return !IsLeverToNumLong; }
        }

        private bool isLeverToNumShort = false;
        public bool IsLeverToNumShort
        {
            get { return isLeverToNumShort; }
            set
            {
                isLeverToNumShort = value;
                RaisePropertyChanged("IsLeverToNumShort");
                RaisePropertyChanged("IsNumToLeverShort");
            }
        }
        public bool IsNumToLeverShort
        {
            get { return !IsLeverToNumShort; }
        }

        private double longLeverTo;
        public double LongLeverTo
        {
            get { return longLeverTo; }
            set
            {
                longLeverTo = value;
                RaisePropertyChanged("LongLeverTo");
            }
        }

        private double shortLeverTo;
        public double ShortLeverTo
        {
            get { return shortLeverTo; }
            set
            {
                shortLeverTo = value;
                RaisePropertyChanged("ShortLeverTo");
            }
        }

        private void RefreshRelationProperty()
        {
            // These strings must match the property names exactly, including the spelling
            // "Postion".
            RaisePropertyChanged("NoneZeroLongPostion");
            RaisePropertyChanged("NoneZeroShortPostion");
            RaisePropertyChanged("EnableBuy");
            RaisePropertyChanged("EnableSell");
        }

        public bool NoneZeroLongPostion
        {
            get
            {
                if (null == PsEntity)
                {
                    return false;
                }

                // True only when the long available position is positive and the buy quantity is
                // positive and not above it. For example, available 5 with quantity 3 gives true,
                // while quantity 6 or quantity 0 gives false.
                return PsEntity.GetPositionSizeInfo().Long.availablePosition > 0 &&
                       BullPlaceOrder.Quantity > 0 &&
                       !(PsEntity.GetPositionSizeInfo().Long.availablePosition < BullPlaceOrder.Quantity);
            }
        }

        public bool NoneZeroShortPostion
        {
            get
            {
                if (null == PsEntity)
                {
                    return false;
                }

                return PsEntity.GetPositionSizeInfo().Short.availablePosition > 0 &&
                       BearPlaceOrder.Quantity > 0 &&
                       !(PsEntity.GetPositionSizeInfo().Short.availablePosition < BearPlaceOrder.Quantity);
            }
        }

        public bool EnableBuy
        {
            // Only the quantity is checked, not the available position, so any positive quantity
            // enables the action.
            get { return BullPlaceOrder.Quantity > 0; }
        }

        public bool EnableSell
        {
            get { return BearPlaceOrder.Quantity > 0; }
        }

        public void SetPositionSize(PositionSizeEntity pse)
        {
            // pse must not be null: the lines below read it directly, even though the PsEntity
            // setter on its own accepts null.
            PsEntity = pse;
            SetPlaceOrderInfo(BullPlaceOrder, pse);
            SetPlaceOrderInfo(BearPlaceOrder, pse);
            BullPlaceOrder.Direct = Direct.Buy;
            BearPlaceOrder.Direct = Direct.Sell;
            // Each side defaults to its available position, or to 1 when that is 0; for example,
            // LongAvailablePosition 0 gives 1 and 7 gives 7. These setters also refresh the
            // derived flags.
            LongQuantity = pse.LongAvailablePosition != 0 ? pse.LongAvailablePosition : 1;
            ShortQuantity = pse.ShortAvailablePosition != 0 ? pse.ShortAvailablePosition : 1;
        }

        /// <summary>
        /// Call after SetPositionSize, which resets both orders' position type to OpenAuto and
        /// would overwrite an earlier choice.
        /// </summary>
        public void SetPsType(PositionType psType)
        {
            BullPlaceOrder.PsType = psType;
            BearPlaceOrder.PsType = psType;
        }

        /// <summary>
        /// Shared setup for one order: position type OpenAuto, the limit order price type, the
        /// record's trade account and its code id.
        /// </summary>
        private void SetPlaceOrderInfo(PlaceOrderEntity poe, PositionSizeEntity pse)
        {
            poe.PsType = PositionType.OpenAuto;
            poe.PO.detail.orderPriceType = OrderPriceType.OT_LIMIT;
            poe.PO.tradeAcc = pse.GetPositionSizeInfo().tradeAcc;
            poe.CodeId = pse.CodeID;
        }
    }
}
