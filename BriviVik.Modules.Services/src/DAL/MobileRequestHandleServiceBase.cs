/*
 * Base for services that answer mobile requests. It keeps the request source and offers helpers
 * that write either a JSON result or an error message into a request's reply.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using BriviVik.Modules.Services.Futures;
using CyvaNix.Common;
using static BriviVik.Modules.Services.DAL.NotifyDataTypeConsts;
using static CyvaNix.Log.Logger;

namespace BriviVik.Modules.Services.DAL
{
	public abstract class MobileRequestHandleServiceBase
	{
		/// <summary>
		/// Results are written indented and with camelCase names; for example, a property UserName
		/// serializes as userName.
		/// </summary>
		protected static readonly JsonSerializerSettings jsonSetting = new JsonSerializerSettings
		{
			Formatting = Newtonsoft.Json.Formatting.Indented,
			ContractResolver = new CamelCasePropertyNamesContractResolver(),
		};
		protected readonly MobileRequest mobileRequest;

		public MobileRequestHandleServiceBase(MobileRequest mobileRequest)
		{
			this.mobileRequest = mobileRequest;
		}

		protected static void SetResult<T>(MobileRequestBody e, T data) => SetReplyCore(e, JsonConvert.SerializeObject(data, jsonSetting), string.Empty);
		protected static void SetError(MobileRequestBody e, string err) => SetReplyCore(e, string.Empty, err);
		/// <summary>
		/// SetResult leaves errorMsg empty and SetError leaves content empty. Only a non-blank
		/// error is logged, so an error made of whitespace is stored but not logged.
		/// </summary>
		protected static void SetReplyCore(MobileRequestBody e, string content, string err)
		{
			e.Reply.content = content;
			e.Reply.errorMsg = err;
			if (!string.IsNullOrWhiteSpace(err)) CyvaNix.Log.Logger.Error(err);
		}
	}
}
