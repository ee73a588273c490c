/*
 * Defines the editor document used for tactics. EDocumentAction lists editor commands, and a host
 * issues each one to the document through Fire. The document raises events for font, zoom, line
 * information and goto-line. Besides Save and Close, SaveCompile takes a compiler callback, the
 * affected formulas and an only-current flag, and returns a string. Caption and content change
 * callbacks are registered through methods rather than exposed as events.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Services.Model.NativeSpi;

namespace ZenleTec.Modules.Interfaces
{
	public enum EDocumentAction
	{
		Font,
		ZoomIn,
		ZoomOut,
		DeleteText,
		TextCapitalize,
		TextLowerCase,
		BlockComment,
		LineComment,
		UnLineComment,
		AutoFinished,
		GrammarHints,
		SelectAll,
		SearchNext,
		ReplaceSingle,
		ReplaceAll,
		FindPre,
		FindNext,
	}

	public interface ITacticDocument
	{
		string Key { get; }
		string Caption { get; set; }
		Image HeaderImage { get; }

		bool IsActive { get; set; }
        bool IsAskedSave { get; set; }

		void Update();

		bool Save();

		string SaveCompile(CompilerTacticsSpi spi, List<CFuncModel> lsAffectFormulars, bool bOnlyCurrent);

		CFuncModel GetCurrentFuncModel();

		bool Close();

		void Fire(EDocumentAction documentaction);

		CGotoLineEventArgs ReadGotoLineEventArgs();

		string ReadCurrentWord();

		void OpenCurrentWordFunc();

        void FireGotoLine(GotoLineModel gotoLineModel);

        void FireRefreshRowColStatusInfo();

        void SetInvokeRecords();

		void EnableLineNumber(bool enable);

		void EnableWordSpace(bool enable);

		void OpenCurrentWordFuncHelp();

		/// <summary>
		/// Font, ZoomIn and ZoomOut share their names with the matching EDocumentAction values.
		/// </summary>
		event EventHandler Font;

		event EventHandler ZoomIn;

		event EventHandler ZoomOut;

		event EventHandler<CGotoLineEventArgs> LineInfo;

		event EventHandler<GotoLineModel> GotoLine;

        /// <summary>
        /// 注册标题更改后的回调函数
        /// </summary>
        /// <param name="action">具体的方法</param>
        void RegistorCaptionChangedAction(Action<string> action);


        /// <summary>
        /// 注册内容更改后的回调函数
        /// </summary>
        /// <param name="action">具体的方法</param>
        void RegistorContentChangedAction(Action<string> action);
    }

}
