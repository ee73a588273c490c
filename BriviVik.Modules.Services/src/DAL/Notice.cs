/*
 * Receives announcement messages, keeps the most recent ones in persistent storage and notifies
 * listeners about new ones. NoticeService subscribes to the request source's notify-list event and
 * deserializes each payload into NotifyData. On a background task it hands the notice to
 * NoticePersistManager, which reads the stored list, merges the notice and writes the list back.
 * Only a notice whose id was not stored before raises NoticeArrived and the messenger message.
 * Type strings map to display kinds by prefix, and an optional region size can be parsed from the
 * same string.
 */
using DevExpress.Mvvm;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using CyvaNix;
using CyvaNix.Common;
using torsafen;
using System.Threading.Tasks;
using static BriviVik.Modules.Services.DAL.NotifyDataTypeConsts;

namespace BriviVik.Modules.Services.DAL
{
	/// <summary>
	/// 公告类型
	/// </summary>
	public static class NotifyDataTypeConsts
	{
		public const string Text = "text";
		public const string TextLinkUrl = "url";
		public const string Image = "image";
		public const string BrowserUrl = "browser";

		public static NotifyDataType GetDataType(this string type)
		{
			// Matching is by case-insensitive prefix, checked in this order, and anything else
			// falls back to Text. Example: "Image#300*200" lowers to "image#300*200" and maps to
			// Image.
			var lowerType = type.ToLower();
			if (lowerType.StartsWith(Text))
				return NotifyDataType.Text;
			if (lowerType.StartsWith(TextLinkUrl))
				return NotifyDataType.TextLinkUrl;
			if (lowerType.StartsWith(BrowserUrl))
				return NotifyDataType.BrowserUrl;
			if (lowerType.StartsWith(Image))
				return NotifyDataType.Image;
			return NotifyDataType.Text;
		}

		public static bool GetRegionSize(this string type, out int width, out int height)
		{
			width = -1;
			height = -1;
			// Any of # * space , ; separates parts, and empty parts are dropped. Exactly three
			// parts are required, the second and third being width and height. Example:
			// "image#300*200" gives image, 300, 200, so width is 300 and height is 200;
			// "image#300" has two parts and returns false with both values left at -1.
			var parts = type.Split(new[] { '#', '*', ' ', ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length != 3)
				return false;
			if (!int.TryParse(parts[1], out width))
				return false;
			if (!int.TryParse(parts[2], out height))
				return false;
			return true;
		}

		public enum NotifyDataType
		{
			Text,
			TextLinkUrl,
			BrowserUrl,
			Image,
		}
	}

	/// <summary>
	/// 公告数据
	/// </summary>
	public class NotifyData
	{
		[JsonProperty("id")]
		public string Id { get; set; }
		[JsonProperty("title")]
		public string Title { get; set; }
		[JsonProperty("type")]
		public string Type_ { get; set; }
		/// <summary>
		/// Computed from Type_ on each read and not serialized; the JSON carries only the raw type
		/// string.
		/// </summary>
		[JsonIgnore]
		public NotifyDataType Type => Type_.GetDataType();
		[JsonProperty("content")]
		public string Content { get; set; }
		/// <summary>
		/// 时间，为 unix 毫秒时间戳
		/// </summary>
		[JsonProperty("datetime")]
		public long Datetime_ { get; set; }
		/// <summary>
		/// Derived from the millisecond timestamp on each read; AddNew compares notices by this
		/// value.
		/// </summary>
		[JsonIgnore]
		public DateTime DateTime => Datetime_.UnixMillTimeToDateTime();
	}

	public class NoticeInfoCrowd
	{
		public string Version { get; set; } = "v0.1";
		public List<NotifyData> Data { get; set; } = new List<NotifyData>();
	}

	public sealed class NoticePersistManager
	{
		public static readonly NoticePersistManager Instance = new NoticePersistManager();
		private NoticePersistManager() { }

		/// <summary>
		/// Cap on stored notices; when it is exceeded, entries are dropped from the front of the
		/// list.
		/// </summary>
		private const int MaxCount = 20;
		private const string Section = "BriviVik.Modules.Services.DAL.NoticePersistManager";
		private const string Key = "Data";
		/// <summary>
		/// 添加新的公告，仅新增公告 ID 或者已有公告 ID 的时间戳比该公告新
		/// </summary>
		/// <param name="notice">公告</param>
		/// <returns>true 添加成功，false 添加失败或公告被忽略</returns>
		public bool AddNew(NotifyData notice)
		{
			if (notice == null)
				return false;
			bool result = false;
			var crowd = Read();
			var lst = crowd.Data;
			// Ids are matched ignoring case, so "A1" and "a1" count as the same notice.
			var dict = lst.ToDictionary(x => x.Id, StringComparer.OrdinalIgnoreCase);
			if (dict.TryGetValue(notice.Id, out var oldNotice))
			{
				// A newer copy of a known id replaces the old one and moves to the end, but result
				// stays false, so listeners are not told about updates.
				if (notice.DateTime > oldNotice.DateTime)
				{
					lst.Remove(oldNotice);
					lst.Add(notice);
				}
			}
			else
			{
				lst.Add(notice);
				result = true;
			}
			// New and replaced notices are appended at the end, so the front holds the
			// longest-stored entries; with 20 stored, adding a 21st removes index 0. The list is
			// written back even when nothing changed.
			while (lst.Count > MaxCount)
				lst.RemoveAt(0);
			Write(crowd);
			return result;
		}

		/// <summary>
		/// 读取所有保存的公告
		/// </summary>
		/// <returns>所有公告</returns>
		public IEnumerable<NotifyData> ReadAll()
		{
			return Read().Data;
		}
		/// <summary>
		/// Each call reads the stored list afresh and nothing is cached in memory, so AddNew is a
		/// read-modify-write on storage.
		/// </summary>
		static NoticeInfoCrowd Read() => AuthenticationClrExtensions.Read(Section, Key, () => new NoticeInfoCrowd());
		static NativeError Write(NoticeInfoCrowd crowd) => AuthenticationClrExtensions.Write(Section, Key, crowd);
	}

	public sealed class NoticeService
	{
		readonly MobileRequest mobileService;
		internal NoticeService(MobileRequest mobileService)
		{
			this.mobileService = mobileService;
			mobileService.MobileRequestNotifyListArrived += MobileService_MobileRequestArrived;
		}
		public event EventHandler<NotifyData> NoticeArrived;
		private void MobileService_MobileRequestArrived(object sender, MobileOnewayRequest e)
		{
			try
			{
				// Parsing happens on the event's thread, so malformed JSON lands in the outer
				// catch and is reported to the user together with the raw payload. Persistence and
				// notification run on a pool task, and its exceptions are only logged.
				var notice = JsonHelper.DeserializeObject<NotifyData>(e.Json);
				Task.Run(() =>
				{
					try
					{
						if (NoticePersistManager.Instance.AddNew(notice))
						{
							NoticeArrived?.Invoke(this, notice);
							Messenger.Default.Send(notice, MessageIDs.Notice);
						}
					}
					catch (Exception ex)
					{
						CyvaNix.Log.Logger.FatalError($"{"公告"}：{ex}");
					}
				});
			}
			catch (Exception ex)
			{
				var content = $"处理{"公告"}时发生异常：" + e.Json + Environment.NewLine + ex.ToString();
				ClientMessage.Error("公告", ENotifyMsgType.G_MSG_SYSTEM_NOTIFY, content);
			}
		}
	}
}
