// Stand-in for ScintillaNET: the enums, lists and event arguments that the client's editors use.
using System;
using System.Collections.Generic;

namespace ScintillaNET
{
    public enum Lexer { Null, Cpp, CppNoCase }

    [Flags]
    public enum SearchFlags { Empty = 0, WholeWord = 1, MatchCase = 2 }

    public enum BindableCommand
    {
        CharRight, DeleteBack, Clear, UpperCase, LowerCase, StreamComment, LineComment, LineUncomment,
        Copy, Cut, Paste, Undo, Redo, SelectAll
    }

    public enum LineWrappingVisualFlags { None, End, Start, Margin }

    public enum LineWrappingIndentMode { Fixed, Same, Indent }

    public enum WhitespaceMode { Invisible, VisibleAlways, VisibleAfterIndent }

    public enum CallTipArrow { None, Up, Down }

    /// <summary>The signatures of an overloaded function, shown one at a time in the call tip.</summary>
    public class OverloadList : List<string>
    {
    }

    public class CharAddedEventArgs : EventArgs
    {
        public CharAddedEventArgs(char ch) { Ch = ch; }
        public char Ch { get; private set; }
    }

    public class AutoCompleteAcceptedEventArgs : EventArgs
    {
        public AutoCompleteAcceptedEventArgs(string text, int wordStartPosition)
        {
            Text = text;
            WordStartPosition = wordStartPosition;
        }
        public string Text { get; private set; }
        /// <summary>Where the typed part of the word starts; the accepted text replaces from here to the caret.</summary>
        public int WordStartPosition { get; private set; }
        /// <summary>Set by a handler that inserts the text itself.</summary>
        public bool Cancel { get; set; }
    }

    public class CallTipClickEventArgs : EventArgs
    {
        public CallTipClickEventArgs(CallTipArrow arrow, int highlightStart, int highlightEnd)
        {
            CallTipArrow = arrow;
            HighlightStart = highlightStart;
            HighlightEnd = highlightEnd;
        }
        public CallTipArrow CallTipArrow { get; private set; }
        public int HighlightStart { get; set; }
        public int HighlightEnd { get; set; }
    }

    /// <summary>The margins here are not drawn, so no click reaches them.</summary>
    public class MarginClickEventArgs : EventArgs
    {
    }

    /// <summary>Styling is done by the built-in lexer, so no container styling is asked for.</summary>
    public class StyleNeededEventArgs : EventArgs
    {
    }

    /// <summary>Raised on every caret, selection or text change (UpdateUI).</summary>
    public class NativeScintillaEventArgs : EventArgs
    {
    }
}
