/*
 * Subscribes a button's mouse, click, key and focus handlers on a background task instead of at
 * the point where the button is added. AddButton queues the button, counts it and starts the loop
 * on the first call. The loop dequeues and wires buttons, waiting 1 ms per pass, until it has
 * handled as many as Complete reported. Complete should be called after the last AddButton.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using LanroVik.Common;
using CyvaNix.Log;

namespace CalvaVia.View.Common
{
	/// <summary>
	/// 事件预订阅器
	/// </summary>
	internal class EventSubscriber
	{
		private readonly Control host;
		private readonly MouseEventHandler mouseDown;
		private readonly MouseEventHandler mouseMove;
		private readonly MouseEventHandler mouseUp;
		private readonly EventHandler click;
		private readonly PreviewKeyDownEventHandler previewKeyDown;
		private readonly EventHandler gotFocus;

		public EventSubscriber(Control host, MouseEventHandler mouseDown, MouseEventHandler mouseMove, MouseEventHandler mouseUp, EventHandler click, PreviewKeyDownEventHandler previewKeyDown, EventHandler gotFocus)
		{
			this.host = host;
			this.mouseDown = mouseDown;
			this.mouseMove = mouseMove;
			this.mouseUp = mouseUp;
			this.click = click;
			this.previewKeyDown = previewKeyDown;
			this.gotFocus = gotFocus;
		}

		/// <summary>
		/// Null until the first AddButton, so only one loop is ever started per instance.
		/// </summary>
		private Task _task;

		private int dealCount = 0;

		private readonly System.Collections.Concurrent.ConcurrentQueue<ButtonEx> buttons = new System.Collections.Concurrent.ConcurrentQueue<ButtonEx>();

		private async Task Loop()
		{
			try
			{
				Logger.Info("工作区按钮清单事件开始异步订阅");

				// _target stays int.MaxValue until Complete, so before then the loop keeps polling
				// even when the queue is empty.
				while (this.dealCount < _target)
				{
					if (buttons.TryDequeue(out var button))
					{
						this.dealCount += 1;
						button.MouseDown += this.mouseDown;
						button.MouseMove += this.mouseMove;
						button.MouseUp += this.mouseUp;
						button.Click += this.click;
						button.PreviewKeyDown += this.previewKeyDown;
						button.GotFocus += this.gotFocus;
					}
					// The delay runs on every pass, whether or not a button was dequeued.
					await Task.Delay(1);
				}

				Logger.Info("工作区按钮清单事件异步订阅成功");
			}
			catch (System.Exception ex)
			{
				Logger.FatalError(ex.ToString());
			}
		}

		private int targetButtonCount = 0;

		private int _target = int.MaxValue;

		public void AddButton(ButtonEx button)
		{
			if (_task == null)
			{
				_task = Task.Run(async () =>
				{
					await this.Loop();
				});
			}
			buttons.Enqueue(button);
			Interlocked.Increment(ref targetButtonCount);
		}

		public void Complete()
		{
			// Snapshots the number of buttons added so far. For example, after 3 AddButton calls,
			// _target becomes 3 and the loop exits after wiring the third button.
			Interlocked.Exchange(ref _target, targetButtonCount);
		}
	}
}
