/*
 * Holds the call tip for a function: its declaration text, the list of overloads, and the argument
 * span to highlight, kept both as character offsets and as UTF-8 byte offsets. SetInfo with a list
 * resets the state and shows the first declaration. ReadNextOverloadIndex and ReadPreOverloadIndex
 * move through OverloadList, wrapping at both ends, and reapply the chosen entry through the
 * string overload of SetInfo. When a highlight is found, SetInfo calls RefreshByteLightPosition to
 * derive the byte offsets from LightStart, LightEnd and Text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ZenleTec.Modules.Entities.Tactic
{
	public class CCallTipInfo
	{
		public CCallTipInfo()
		{
			this.Enable = false;
			this.Visible = false;
			this.Text = string.Empty;
			this.LightStart = this.LightEnd = 0;
		}

		public bool Enable { get; set; }
		public bool Visible { get; set; }
		public string Text { get; private set; }
		public int LightStart { get; set; }
		public int LightEnd { get; set; }
		public int ByteLightStart { get; set; }
		public int ByteLightEnd { get; set; }
		public string Key { get; private set; }
		public void SetInfo(string key, List<string> listdeclare)
		{
			this.Key = key;
			this.OverloadList = listdeclare;
			this.OverloadStartIndex = 0;
			this.Enable = false;
			this.Visible = false;
			this.IsOverload = false;
			if (listdeclare.Count == 0)
			{
				this.Text = string.Empty;
				return;
			}
			string strtip = listdeclare[0];
			this.Text = strtip;
			// Only the last dot-separated part of key is searched for, case-insensitively, and a
			// match at index 0 is not highlighted. Example: key "Math.Max" in "double Max(double
			// a, double b)" is found at 7. LightStart becomes 7+3+1 = 11 and LightEnd becomes the
			// comma at 19, which highlights "double a".
			string strKey = key.Split('.').Last();
			if (!string.IsNullOrEmpty(strtip))
			{
				this.LightStart = strtip.IndexOf(strKey, StringComparison.InvariantCultureIgnoreCase);
				if (this.LightStart > 0)
				{
					this.Enable = true;
					this.LightStart = Math.Min(this.LightStart + strKey.Length + 1, strtip.Length);
					this.LightEnd = strtip.IndexOf(',', this.LightStart);
                    RefreshByteLightPosition();
				}
			}
			// With more than one overload the tip is enabled even when no highlight was found.
			if (listdeclare.Count > 1)
			{
				this.OverloadStartIndex = 0;
				this.IsOverload = true;
				this.Enable = true;
			}
		}
		public List<string> OverloadList { get; private set; }
		public uint OverloadStartIndex { get; set; }
		/// <summary>
		/// Moves to the next overload and wraps from the last one to 0, so with 3 overloads the
		/// index runs 0, 1, 2, 0. The string SetInfo keeps OverloadList and IsOverload intact, and
		/// the tip is then made visible. Without overloads the index is returned unchanged.
		/// </summary>
		public uint ReadNextOverloadIndex()
		{
			if (!IsOverload)
			{
				return OverloadStartIndex;
			}
			OverloadStartIndex++;
			if (OverloadStartIndex >= OverloadList.Count)
			{
				OverloadStartIndex = 0;
			}
			this.SetInfo(Key, OverloadList[(int)OverloadStartIndex]);
			Visible = true;
			return OverloadStartIndex;
		}
		/// <summary>
		/// Works like ReadNextOverloadIndex in reverse: stepping back from 0 wraps to Count - 1,
		/// which is 2 when there are 3 overloads.
		/// </summary>
		public uint ReadPreOverloadIndex()
		{
			if (!IsOverload)
			{
				return OverloadStartIndex;
			}
			if (OverloadStartIndex == 0)
			{
				OverloadStartIndex = (uint)(OverloadList.Count - 1);
			}
			else
			{
				OverloadStartIndex--;
			}
			this.SetInfo(Key, OverloadList[(int)OverloadStartIndex]);
			Visible = true;
			return OverloadStartIndex;
		}
		public bool IsOverload { get; private set; }
		public void SetInfo(string key, string text)
		{
			this.Key = key;
			this.Text = text;
			string strKey = key.Split('.').Last();
			if (!string.IsNullOrEmpty(text))
			{
				this.LightStart = text.IndexOf(strKey, StringComparison.InvariantCultureIgnoreCase);
				if (this.LightStart > 0)
				{
					this.Enable = true;
					this.LightStart = Math.Min(this.LightStart + strKey.Length + 1, text.Length);
					this.LightEnd = text.IndexOf(',', this.LightStart);
                    RefreshByteLightPosition();
                }
			}
			else
			{
				this.Enable = false;
			}
		}
        /// <summary>
        /// Byte offsets differ from character offsets once the text before the span holds non-ASCII
        /// text; each Chinese character there adds 3 bytes instead of 1. A negative LightStart
        /// leaves both byte offsets unchanged.
        /// </summary>
        public void RefreshByteLightPosition()
        {
            if (this.LightStart < 0)
            {
                return;
            }
            string textBeforeLight = this.Text.Substring(0, this.LightStart);
            ByteLightStart = UTF8Encoding.UTF8.GetByteCount(textBeforeLight);
            // No comma means the highlighted argument is the last one, so the span runs to the
            // next ')'. If there is no ')', it stops just before the final character. Example:
            // "double Abs(double v)" gives LightStart 11 and ')' at 19, so the 8 characters
            // "double v" are counted. LightEnd itself stays negative.
            if (this.LightEnd < 0)
            {
                int nend = this.Text.IndexOf(')', this.LightStart);
                int npp = 0;
                if (nend == -1)
                {
                    npp = Math.Max(0, (this.Text.Length - 1) - LightStart);
                }
                else
                {
                    npp = nend - this.LightStart;
                }
                string lightTextToParen = this.Text.Substring(this.LightStart, npp);
                ByteLightEnd = ByteLightStart + UTF8Encoding.UTF8.GetByteCount(lightTextToParen);
                return;
            }
            string lightText = this.Text.Substring(this.LightStart, this.LightEnd - this.LightStart);
            ByteLightEnd = ByteLightStart + UTF8Encoding.UTF8.GetByteCount(lightText);
        }
	}
}
