/*
 * Holds trade login options and the list of trade users. It derives from ObservableEntity, but its
 * auto-properties raise no change notices of their own.
 */
using System.Collections.Generic;
using BriviVik.Modules.Entities;

namespace BriviVik.Modules.Model.Settings
{
	public class TradeLoginSettings : ObservableEntity
	{
		public TradeLoginSettings()
		{
			TradeUserList = new List<TradeUserEntity>();
		}

		public bool IsSavePwd { get; set; }

		public List<TradeUserEntity> TradeUserList = new List<TradeUserEntity>();

		public bool CheckReady { get; set; }

		public bool IsShowComdId { get; set; }
	}
}
