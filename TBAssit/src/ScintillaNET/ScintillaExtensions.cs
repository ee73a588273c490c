using System.Windows.Forms;

namespace ScintillaNET {
    public static class ScintillaExtensions {

        public static void InitSimpleEditor(this Scintilla sciScript, string keywords = "() AND OR") {
            sciScript.Lexing.Lexer = Lexer.Cpp;
            sciScript.Lexing.LineCommentPrefix = "//";
            sciScript.Lexing.StreamCommentPrefix = "/*";
            sciScript.Lexing.StreamCommentSufix = "*/";
            // The keywords are added three times: as given, in upper case and in lower case. With
            // the default, the list is "() AND OR " plus "() AND OR " plus "() and or ". The
            // trailing space after the words keeps the copies apart.
            System.Text.StringBuilder temp = new System.Text.StringBuilder(360);
            temp.Append(keywords).Append(' ');
            string lowerCase = temp.ToString();
            temp.Append(lowerCase.ToUpper());
            temp.Append(lowerCase.ToLower());
            // Keyword set 0 is the list that gets the WORD style colour below.
            sciScript.Lexing.Keywords[0] = temp.ToString();
            sciScript.IsBraceMatching = true;
            // Styles are looked up by their lexer style name, so these lines depend on the names
            // the C++ lexer exposes.
            sciScript.Styles[sciScript.Lexing.StyleNameMap["COMMENT"]].ForeColor = System.Drawing.Color.FromArgb(0, 128, 0);
            sciScript.Styles[sciScript.Lexing.StyleNameMap["COMMENTLINE"]].ForeColor = System.Drawing.Color.FromArgb(0, 128, 0);
            sciScript.Styles[sciScript.Lexing.StyleNameMap["WORD"]].ForeColor = System.Drawing.Color.FromArgb(0, 0, 255);
            sciScript.Styles[sciScript.Lexing.StyleNameMap["WORD2"]].ForeColor = System.Drawing.Color.FromArgb(128, 0, 0);
            sciScript.Styles[sciScript.Lexing.StyleNameMap["CONTROLCHAR"]].ForeColor = System.Drawing.Color.Green;
            sciScript.Styles[sciScript.Lexing.StyleNameMap["DEFAULT"]].ForeColor = System.Drawing.Color.Green;
            sciScript.Styles[sciScript.Lexing.StyleNameMap["DOCUMENT_DEFAULT"]].ForeColor = System.Drawing.Color.Red;
            sciScript.Styles[sciScript.Lexing.StyleNameMap["STRING"]].ForeColor = System.Drawing.Color.FromArgb(0, 128, 128);
            sciScript.Styles[sciScript.Lexing.StyleNameMap["NUMBER"]].ForeColor = System.Drawing.Color.FromArgb(255, 0, 0);
            sciScript.Styles[sciScript.Lexing.StyleNameMap["OPERATOR"]].ForeColor = System.Drawing.Color.FromArgb(255, 0, 255);
        }

    }
}
