using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using System.Collections.Concurrent;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services.Futures;
using CyvaNix;
using CyvaNix.Common;
using torsafen;
using static BriviVik.Modules.Services.DAL.NotifyDataTypeConsts;
using static CyvaNix.Log.Logger;

namespace BriviVik.Modules.Services.DAL
{
	/// <summary>
	/// 命令主题
	/// </summary>
	static class CmdConsts
	{
		/// <summary>
		/// 命令列表
		/// </summary>
		public const string List = "cmd.list";
	}
	/// <summary>
	/// 单向命令
	/// </summary>
	public static class OnewayTopicConsts
	{
		/// <summary>
		/// 消息通知
		/// </summary>
		public const string Notice = "announce.list";
		/// <summary>
		/// 请求令牌
		/// </summary>
		public const string QrCode = "server.token";
	}
}
