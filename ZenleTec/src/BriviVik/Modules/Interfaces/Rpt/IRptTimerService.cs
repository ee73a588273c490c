/*
 * Declares a report timer service that is started with Init and stopped with Close, and exposes
 * its option and running state. It raises progress events, can be run manually, and reads the
 * account list.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using BriviVik.Modules.Entities.Rpt;

namespace BriviVik.Modules.Interfaces.Rpt
{
	public interface IRptTimerService
	{
		RptTimerOptionModel Option { get; }

		void Init();

		void Close();

		bool IsRunning { get; }

		event EventHandler<RptTimerProgressEventArgs> ProgressChanged;

		void ManualRun();

		void SetOption(RptTimerOptionModel optionModel);

		List<RptTimerAccountModel> ReadAccountList();
	}
}
