/*
 * Turns order entities and trade entities into cell values for a DevExpress TreeList, looking each
 * value up by the column's field name. Orders fill parent rows and trades fill child rows. The
 * constructor fills two tables of formatting delegates, one per entity type, using the same field
 * names, so an order and its trades line up under the same columns. ConvertToRowData builds a
 * whole row in the tree's current column order, and ReadClumnValue returns a single formatted
 * cell.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraTreeList;
using BriviVik.Modules.Entities;
using BriviVik.Common;
using torsafen;
using CyvaNix.Common;

namespace DalnoTia.Modules.Account.View.DataList {
	internal class TreeListUIHelper {

		/// <summary>
		/// The Columns collection of this tree sets the length and order of every row array. It is
		/// read again on each conversion, so columns added after construction are still picked up.
		/// </summary>
		TreeList OpTree { get; set; }
		Dictionary<string, int> htNameMapIndex = new Dictionary<string, int>();

		/// <summary>
		/// Parent and child tables hold the same keys. Dictionary.Add throws on a duplicate key, so
		/// registering a field name twice makes the constructor throw.
		/// </summary>
		Dictionary<string, Func<OrderEntity, object>> htParentValues = new Dictionary<string, Func<OrderEntity, object>>();
		Dictionary<string, Func<TradeEntity, object>> htChildValues = new Dictionary<string, Func<TradeEntity, object>>();
		/// <summary>
		/// Both tables are filled here, before either conversion method can be called.
		/// </summary>
		public TreeListUIHelper( TreeList treeList ) {
			this.OpTree = treeList;
			InitReadParentDC();
			InitReadChildDC();
		}

		void InitReadParentDC() {
			// Order rows show a fixed text marker in this column, while trade rows show an empty
			// string.
			htParentValues.Add( "CancelOrder", ( OrderEntity c ) => {
				return "撤";
			});
			htParentValues.Add( "TradeId", ( OrderEntity c ) => {
				return c.TradeId;
			});
			htParentValues.Add( "TradeInvestor", ( OrderEntity c ) => {
				return c.TradeInvestor;
			});
			htParentValues.Add( "CodeSymbolName", ( OrderEntity c ) => {
				return c.CodeSymbolName;
			});
			htParentValues.Add( "InsertTime", ( OrderEntity c ) => {
				// In a .NET custom format the "/" and ":" are replaced by the current culture's
				// date and time separators. "HH" gives 24-hour time.
				return c.InsertTime.ToString( "yyyy/MM/dd HH:mm:ss" );
			});
			htParentValues.Add( "Price", ( OrderEntity c ) => {
				return c.Price.FormatNumberString( c.CodeID);
			});
			htParentValues.Add( "Status", ( OrderEntity c ) => {
				return c.Status.GetOrderStatusText();
			});
			htParentValues.Add( "Direct", ( OrderEntity c ) => {
				return c.Direct.GetDirectText();
			});
			htParentValues.Add( "PsType", ( OrderEntity c ) => {
				return c.PsType.GetPositionTypeText();
			});
			htParentValues.Add( "OrderVolume", ( OrderEntity c ) => {
				return c.OrderVolume;
			});
			htParentValues.Add( "SurplusVolume", ( OrderEntity c ) => {
				return c.SurplusVolume;
			});
			htParentValues.Add( "FillPrice", ( OrderEntity c ) => {
				return c.FillPrice.FormatNumberString( c.CodeID );
			});
			htParentValues.Add( "FillAmount", ( OrderEntity c ) => {
				// FillAmount is cast to double before ToCommaString here. The trade delegate calls
				// ToCommaString on its FillAmount directly.
				return ((double)c.FillAmount).ToCommaString();
			});
			htParentValues.Add( "CommissionCharge", ( OrderEntity c ) => {
				return c.CommissionCharge.FormatNumberString( true, 2 );
			});
			htParentValues.Add( "InstructionTypeDesc", ( OrderEntity c ) => {
				return c.InstructionTypeDesc;
			});
			htParentValues.Add( "AimType", ( OrderEntity c ) => {
				return c.AimType.GetAimTypeText();
			});
			htParentValues.Add( "OrderNo", ( OrderEntity c ) => {
				return c.OrderNo;
			});
			htParentValues.Add( "OrderSource", ( OrderEntity c ) => {
				return c.OrderSource;
			});
			htParentValues.Add( "User", ( OrderEntity c ) => {
				return c.LoginUser;
			});
			htParentValues.Add( "FailReason", ( OrderEntity c ) => {
				return c.FailReason;
			});
			htParentValues.Add( "Index", ( OrderEntity c ) => {
				return c.Index;
			});
			htParentValues.Add( "CompetitorPrice", ( OrderEntity c ) => {
				return c.CompetitorPrice.FormatNumberString( c.CodeID );
			});
			htParentValues.Add( "TheoryPrice", ( OrderEntity c ) => {
				return c.TheoryPrice.FormatNumberString( c.CodeID );
			});
            htParentValues.Add("SlidePoint", (OrderEntity c) => {
                // When SlideDifference is missing this column shows "-" rather than a number.
                // Otherwise the value goes through ToPercentagePercentage and is fixed to 2
                // decimals.
                if (c.SlideDifference.HasValue) {
                    return c.SlideDifference.Value.ToPercentagePercentage().ToFixedFraction(2);
                }
                else {
                    return "-";
                }
            });
            htParentValues.Add("SlidePointEx", (OrderEntity c) => {
                // The FilledVolume check keeps the division from running on zero. For example,
                // SlidePointEx 6 with FilledVolume 3 gives 2, while FilledVolume 0 gives the boxed
                // int 0.
                if (c.SlidePointEx.HasValue && c.FilledVolume != 0) {
                    return (c.SlidePointEx.Value / c.FilledVolume);
                }
                else {
                    return 0;
                }
            });
            // Unlike SlidePoint, a missing value shows as 0 here, not "-". The cell's runtime type
            // differs between the two branches.
            htParentValues.Add("SlideDifference", (OrderEntity c) => {
                if (c.SlideDifference.HasValue) {
                    return c.SlideDifference.Value;
                }
                else {
                    return 0;
                }
            });
            htParentValues.Add("CancelTime", (OrderEntity c) => {
                return c.CancelTime.UnixMillTimeToSecFormatString(true);
            });
            htParentValues.Add("CancelSource", (OrderEntity c) => {
                return c.CancelSource;
            });

        }

        void InitReadChildDC() {
			// Columns that only apply to orders return string.Empty for trades rather than null.
			htChildValues.Add( "CancelOrder", ( TradeEntity c ) => {
				return string.Empty;
			});
			htChildValues.Add( "TradeId", ( TradeEntity c ) => {
				return c.TradeId;
			});
			htChildValues.Add( "TradeInvestor", ( TradeEntity c ) => {
				return c.TradeInvestor;
			});
			htChildValues.Add( "CodeSymbolName", ( TradeEntity c ) => {
				return c.CodeSymbolName;
			});
			htChildValues.Add( "InsertTime", ( TradeEntity c ) => {
				// The shared InsertTime column shows the trade's TradeTime for child rows.
				return c.TradeTime.ToString( "yyyy/MM/dd HH:mm:ss" );
			});
			htChildValues.Add( "Price", ( TradeEntity c ) => {
				return string.Empty;
			});
			htChildValues.Add( "Status", ( TradeEntity c ) => {
				return string.Empty;
			});
			htChildValues.Add( "Direct", ( TradeEntity c ) => {
				return string.Empty;
			});
			htChildValues.Add( "PsType", ( TradeEntity c ) => {
				return string.Empty;
			});
			htChildValues.Add( "OrderVolume", ( TradeEntity c ) => {
				// The OrderVolume column carries the trade's own TradeVolume.
				return c.TradeVolume;
			});
			htChildValues.Add( "SurplusVolume", ( TradeEntity c ) => {
				return string.Empty;
			});
			htChildValues.Add( "FillPrice", ( TradeEntity c ) => {
				return c.TradePrice.FormatNumberString( c.CodeID );
			});
			htChildValues.Add( "FillAmount", ( TradeEntity c ) => {
				return c.FillAmount.ToCommaString();
			});
			htChildValues.Add( "CommissionCharge", ( TradeEntity c ) => {
				return string.Empty;
			});
			htChildValues.Add( "InstructionTypeDesc", ( TradeEntity c ) => {
				return string.Empty;
			});
			htChildValues.Add( "AimType", ( TradeEntity c ) => {
				return c.AimType.GetAimTypeText();
			});
			htChildValues.Add( "OrderNo", ( TradeEntity c ) => {
				// The OrderNo column shows the trade's TradeNo.
				return c.TradeNo;
			});
			htChildValues.Add( "OrderSource", ( TradeEntity c ) => {
				return c.OrderSource;
			});
			htChildValues.Add( "User", ( TradeEntity c ) => {
				return c.LoginUser;
			});
			htChildValues.Add( "FailReason", ( TradeEntity c ) => {
				return string.Empty;
			});
			htChildValues.Add( "Index", ( TradeEntity c ) => {
				return c.Index;
			});
			htChildValues.Add( "CompetitorPrice", ( TradeEntity c ) => {
				return string.Empty;
			});
			htChildValues.Add( "TheoryPrice", ( TradeEntity c ) => {
				return c.TheoryPriceValue.FormatNumberString( c.CodeID );
			});
            htChildValues.Add("SlidePoint", (TradeEntity c) => {
                // Returned as is, with no "-" fallback as the order version has.
                return c.SlidePoint;
            });
            htChildValues.Add("SlidePointEx", (TradeEntity c) => {
                if (c.SlideValue.HasValue) {
                    return c.SlideValue.Value;
                }
                else {
                    return 0;
                }
            });
            htChildValues.Add("SlideDifference", (TradeEntity c) => {
                if (c.SlideDifferenceValue.HasValue) {
                    return c.SlideDifferenceValue.Value;
                }
                else {
                    return 0;
                }
            });
            htChildValues.Add("CancelTime", (TradeEntity c) => {
                return string.Empty;
            });
            htChildValues.Add("CancelSource", (TradeEntity c) => {
                return string.Empty;
            });
        }


		public object[] ConvertToRowData( OrderEntity obj ) {
			// Element i belongs to column i. For five columns where one field name has no
			// delegate, that element stays null.
			var rowdata = new object[ OpTree.Columns.Count ];
			for ( int i = 0; i < OpTree.Columns.Count; i++ ) {
				var column = OpTree.Columns[i];
				// Columns whose FieldName is not in the table are skipped, so unknown columns
				// never throw.
				if ( htParentValues.ContainsKey( column.FieldName ) ) {
					rowdata[i] = htParentValues[column.FieldName]( obj );
				}
			}

			return rowdata;
		}

		public object[] ConvertToRowData( TradeEntity obj ) {
			// Same walk as the order overload, but it reads from the child table.
			var rowdata = new object[ OpTree.Columns.Count ];
			for ( int i = 0; i < OpTree.Columns.Count; i++ ) {
				var column = OpTree.Columns[i];
				if ( htChildValues.ContainsKey( column.FieldName ) ) {
					rowdata[i] = htChildValues[column.FieldName]( obj );
				}
			}

			return rowdata;
		}


		/// <summary>
		/// Returns null for a field name that has no delegate. A null fieldName makes
		/// Dictionary.ContainsKey throw ArgumentNullException.
		/// </summary>
		public object ReadClumnValue( string fieldName,OrderEntity orderEntity ) {
			if ( !htParentValues.ContainsKey( fieldName ) ) {
				return null;
			}
			return htParentValues[fieldName]( orderEntity );
		}

		/// <summary>
		/// Same lookup against the trade table, returning null for unknown field names.
		/// </summary>
		public object ReadClumnValue( string fieldName, TradeEntity tradeEntity ) {
			if ( !htChildValues.ContainsKey( fieldName ) ) {
				return null;
			}
			return htChildValues[fieldName]( tradeEntity );
		}
	}


	internal class TBDisplayConfig {

	}


}
