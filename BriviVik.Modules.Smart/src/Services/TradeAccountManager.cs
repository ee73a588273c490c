/*
 * Builds the trade-account list shown for login. It refreshes bound accounts from the server and
 * merges in two XML files: the recorded-accounts file supplies IsAutoLogin and the login-settings
 * file supplies IsChecked. It also fills each account's channels, seat, server descriptions and
 * selected server, and returns the accounts sorted by Broker. The entities passed in are changed
 * in place.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BriviVik.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model.Settings;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using torsafen;
using DM = BriviVik.Modules.Services.Futures.DataManager;

namespace BriviVik.Modules.Smart.Services
{
	internal class TradeAccountManager
	{
		/// <summary>
		/// Id of the placeholder channel always inserted at index 0; a saved TradeChannelId equal
		/// to this counts as no selection.
		/// </summary>
		public const string DefaultChannelId = "0";
		public const string DefaultChannelSeat = "请选择";

		public static int GetMaxLoginCount()
		{
			// A disabled privilege gives 0, and a negative value is clamped to 0, so the result is
			// never negative.
			var qqr = ZenleTec.Services.Authen.AuthenService.Instance.QryUserPrivilege(NativePrivilegeType.PSA_TRADEACCOUNTMAXCOUNT);
			if (!qqr.Enable)
				return 0;
			var r = (int)qqr.Value;
			return r >= 0 ? r : 0;
		}

		public static IEnumerable<TradeUserEntity> GetRecordedAccounts()
		{
			// A null result becomes an empty sequence, so callers never see null.
			var tus = Serializer.XmlDeserializerFromFile<List<TradeUserEntity>>(SystemConfig.AllTradeAccFile);
			return tus ?? Enumerable.Empty<TradeUserEntity>();
		}

		public static TradeLoginSettings GetLoginSetting()
		{
			var tls = Serializer.XmlDeserializerFromFile<TradeLoginSettings>(SystemConfig.TradeAccPwdFile);
			return tls ?? new TradeLoginSettings();
		}

		public static IEnumerable<TradeUserEntity> GetFilledBoundAccounts()
		{
			// Must run before TradeUserData is read so the dictionary reflects the server's
			// current bindings.
			DM.Instance.TradeCenterClr.RefreshTradeAccountFromServer();

			var tradeUserEntities = TradeUserData.GetTradeUserEntityDic(true).Values.ToArray();
			var tradeLoginSettings = GetLoginSetting();

			return GetFilledBoundAccounts(tradeUserEntities, tradeLoginSettings);
		}

		/// <summary>
		/// boundAccounts is enumerated twice, once to fill and once to sort, so it must yield the
		/// same objects each time; the parameterless overload passes an array.
		/// </summary>
		public static IEnumerable<TradeUserEntity> GetFilledBoundAccounts(IEnumerable<TradeUserEntity> boundAccounts, TradeLoginSettings tradeLoginSettings)
		{
			var recordedAccs = GetRecordedAccounts();
			var remeberAccs = tradeLoginSettings.TradeUserList ?? Enumerable.Empty<TradeUserEntity>();
			foreach (var tue in boundAccounts)
			{
				SetChannelAddress(tue);
				//记忆账号
				var re = recordedAccs.Where(it => it.Equals(tue)).FirstOrDefault();
				if (re != null) tue.IsAutoLogin = re.IsAutoLogin;
				//自动登录账号
				var rm = remeberAccs.Where(it => it.Equals(tue)).FirstOrDefault();
				if (rm != null)
				{
					tue.IsChecked = rm.IsChecked;
					// A remembered checked account with an empty password is unchecked, so it is
					// never preselected without a password.
					if (tue.IsChecked && string.IsNullOrEmpty(tue.Password)) tue.IsChecked = false;
				}
			}

			return boundAccounts.OrderBy(item => item.Broker).ToList();
		}

		// 列表型资金账号设置接口
		private static void SetChannelAddress(TradeUserEntity tue)
		{
			//通道列表
			var channels = new List<TradeChannel> { new TradeChannel { id = DefaultChannelId, seat = DefaultChannelSeat } };
			// Channels always has at least the placeholder, so Count is at least 1.
			channels.AddRange(tue.GetChannelsFromService());
			tue.Channels = channels;
			tue.ChannelNames = new ObservableCollection<string>(channels.Select(c => c.seat));

			// Picks index Math.Min(Count - 1, 1): with only the placeholder (Count 1) this is
			// index 0; with service channels it is index 1, the first real channel.
			Func<IList<TradeChannel>, TradeChannel> GetFirstOrDefault = chs => chs[Math.Min(chs.Count - 1, 1)];
			var channelId = tue.TradeChannelId;
			// A saved id is used only if it is non-blank, not the placeholder and present in the
			// list; otherwise the default above applies.
			if (!string.IsNullOrWhiteSpace(channelId) && channelId != DefaultChannelId)
			{
				var channel = tue.Channels.FirstOrDefault(x => x.id == channelId);
				if (channel != null)
				{
					SetChannel(channel);
					return;
				}
			}
			SetChannel(GetFirstOrDefault(tue.Channels));

			//选择第一个服务器, 设置交易服务器
			void SetChannel(TradeChannel ch)
			{
				tue.Seat = ch.seat;
				// A null serverList leaves TradeAddr empty, and GetTradeServer then falls back to
				// a new Server.
				var servers = ch.serverList ?? Enumerable.Empty<Server>();
				tue.TradeAddr = new ObservableCollection<string>(servers.Select(x => x.GetDesc()));
				tue.TradeServerDesc = GetTradeServer(tue).GetDesc();

				//提供服务器给交易登录画面专用
				Server GetTradeServer(TradeUserEntity tradeUserEntity)
				{
					// Prefers the server whose ip matches the account's saved ip, then the
					// channel's first server, then a new empty Server.
					if (!string.IsNullOrWhiteSpace(tradeUserEntity.TradeServer.ip))
					{
						var server = servers.FirstOrDefault(x => x.ip.IpEquals(tradeUserEntity.TradeServer.ip));
						if (server != null) return server;
					}
					return servers.FirstOrDefault() ?? new Server();
				}
			}
		}

	}
}
