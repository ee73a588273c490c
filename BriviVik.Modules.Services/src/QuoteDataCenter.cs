/*
 * Declares the change-kind enum for data collections and the interfaces for a depth-quote center
 * and its store; the store raises a change event and accepts batches of tick depth levels.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Concurrent;
using System.Collections.Generic;
using DevExpress.Mvvm;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Entities.Settings;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.Services.Option;
using CyvaNix.Common;
using torsafen;
using CyvaNix;
using System.Collections;
using BriviVik.Modules.Services.DAL;

namespace BriviVik.Modules.Services
{
	public enum DataCollectionChangedAction
	{
		AddOrUpdate,
		Remove,
	}

	public interface IDepthQuoteDataCenter
	{
		int WindowIdleTime { get; set; }
		IDepthQuoteDataStore DepthQuoteDataStore { get; }
		QuoteDatePeriodSetting DatePeriodSetting { get; }
		NativeSnapshotProgress SnapshotProgress { get; }
	}

	/// <summary>
	/// 深度行情数据存储
	/// </summary>
	public interface IDepthQuoteDataStore
	{
		event EventHandler<DataDeepLevelDataArgs> DataDeepLevelDataChanged;
		/// <summary>
		/// Takes a whole sequence at once; how it is stored and when DataDeepLevelDataChanged is
		/// raised are left to the implementation.
		/// </summary>
		void AddTickDeepLevel(IEnumerable<NativeTickDeepLevel> tickDeepLevels);
	}
}
