/*
 * Rate-limits commands by name. A single shared instance remembers when each command string was
 * last allowed and refuses another call that arrives within five seconds of it.
 */
using DevExpress.Mvvm;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.SQLite;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Entities.Settings;
using BriviVik.Modules.Services.DAL;
using BriviVik.Modules.Services.Futures;
using CyvaNix;
using CyvaNix.Common;
using torsafen;
using static BriviVik.Modules.Services.DAL.NotifyDataTypeConsts;
using static CyvaNix.Log.Logger;

namespace BriviVik.Modules.Services.DAL
{
	/// <summary>
	/// 命令调用频率保护
	/// </summary>
	public sealed class FrequencyGuard
	{
		/// <summary>
		/// This is the only instance, because the constructor is private; all callers share one
		/// five-second window per command name.
		/// </summary>
		public static readonly FrequencyGuard Default = new FrequencyGuard(TimeSpan.FromSeconds(5));

		private readonly TimeSpan minPeriod;
		private readonly Dictionary<string, DateTime> cmdInvokeTimeDict;
		private FrequencyGuard(TimeSpan minPeriod)
		{
			this.minPeriod = minPeriod;
			this.cmdInvokeTimeDict = new Dictionary<string, DateTime>();
		}
		/// <summary>
		/// 命令是否可以被调用，最小间隔内重复调用返回 false
		/// </summary>
		/// <param name="cmd"></param>
		/// <returns></returns>
		public bool EnsureCmdCanBeInvoked(string cmd)
		{
			var current = DateTime.Now;
			// The lock makes the check and the record one step, so two threads calling the same
			// command at once cannot both pass.
			lock (cmdInvokeTimeDict)
			{
				// Example: a command allowed at time t is still refused at exactly t+5s because
				// the test is <=, and allowed at t+5.1s. A refused call leaves the stored time
				// unchanged.
				if (cmdInvokeTimeDict.TryGetValue(cmd, out var hisTime) && current - hisTime <= minPeriod)
					return false;
				cmdInvokeTimeDict[cmd] = current;
			}
			return true;
		}
	}
}
