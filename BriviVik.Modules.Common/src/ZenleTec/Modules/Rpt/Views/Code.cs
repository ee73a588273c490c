/*
 * Wraps a native code identifier for display, showing either its code text or a name supplied by
 * the caller.
 */
namespace ZenleTec.Modules.Rpt.Views
{
	using System;
	using System.Collections.Generic;

	using torsafen;

	/// <summary>
	/// 代码
	/// </summary>
	public class Code
	{
		public Code(NativeCodeID value)
		{
			this.Display = value.code;
			this.Value = value;
		}

        public Code(NativeCodeID value,string name)
        {
            this.Display = name;
            this.Value = value;
        }
        public string Display { get; }

		public NativeCodeID Value { get; }
		
		/// <summary>
		/// Equality and hashing use only the wrapped identifier, so two Codes with the same
		/// identifier but different Display text are equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			Code code = obj as Code;
			return code != null &&
				   EqualityComparer<NativeCodeID>.Default.Equals(Value, code.Value); 
		}
		
		public override int GetHashCode()
		{
			return -1937169414 + EqualityComparer<NativeCodeID>.Default.GetHashCode(Value);
		}
	}
}
