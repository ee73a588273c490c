using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenleTec.Modules.Rpt.Views.StrategyProfit
{
	public abstract class OptionsBase
	{
		public OptionsBase(string name)
		{
			Name = name;
		}
		public OptionsBase(string name, object tag)
		{
			Name = name;
			Tag = tag;
		}

		public string Name { get; }

		public object Tag { get; protected set; }

		/// <summary>
		/// Every option starts out checked, so a schema the user never touches selects everything.
		/// </summary>
		public bool Checked { get; set; } = true;
	}

	public class RootOptions : OptionsBase
	{
		public RootOptions(string name) : base(name)
		{
		}
		public RootOptions(string name, object tag) : base(name, tag)
		{
		}

		public IEnumerable<GroupOptions> GroupOptions { get; set; }

		public bool TryGetGroup(string groupName, out GroupOptions group)
		{
			if (GroupOptions == null)
			{
				group = null;
				return false;
			}
			// Lookup by exact name; if names repeat, the first one wins.
			group = GroupOptions.FirstOrDefault(x => x.Name == groupName);
			return group != null;
		}
		public bool TryGetCheckedGroup(string groupName, out GroupOptions group)
		{
			// A group that is unchecked is reported as missing, and the out value is null.
			if (!TryGetGroup(groupName, out group) || !group.Checked)
			{
				group = null;
				return false;
			}
			return true;
		}
	}

	public class OptionsUnit : OptionsBase
	{
		public OptionsUnit(string name, object tag) : base(name, tag)
		{
		}
    }

	public class GroupOptions : OptionsBase
	{
		public GroupOptions(string name) : base(name)
		{
		}
		public GroupOptions(string name, object tag) : base(name, tag)
		{
		}

		public IEnumerable<OptionsUnit> Units { get; set; }

		public bool TryGetUnit(string unitName, out OptionsUnit unit)
		{
			if (Units == null)
			{
				unit = null;
				return false;
			}
			unit = Units.FirstOrDefault(x => x.Name == unitName);
			return unit != null;
        }
		public bool TryGetCheckedUnit(string unitName, out OptionsUnit unit)
		{
			if (!TryGetUnit(unitName, out unit) || !unit.Checked)
			{
				unit = null;
				return false;
			}
			return true;
		}
        /// <summary>
        /// A snapshot array is taken, so toggling Checked afterwards does not change a result
        /// already returned.
        /// </summary>
        public IEnumerable<OptionsUnit> CheckedUnits => (Units ?? Enumerable.Empty<OptionsUnit>()).Where(x => x.Checked).ToArray();

        public bool MustHasCheckedUnits { get; set; }
    }

    public static class OptionsExtensions
	{
		public static T[] GetGroupCheckedUnits<T>(this RootOptions root, string groupName, T[] defaults, System.Func<OptionsUnit, T> converter)
		{
			// With the group missing or nothing checked, the caller's defaults array itself is
			// returned, not a copy.
			if (!root.TryGetGroup(groupName, out var group))
			{
				CyvaNix.Log.Logger.Warn("打印pdf：未找到指定选项组，将采用默认值");
				return defaults;
			}
			var checkedUnits = group.CheckedUnits;
			if(checkedUnits.IsNullOrEmpty())
            {
				CyvaNix.Log.Logger.Warn("打印pdf：用户未选择，将采用默认值");
				return defaults;
			}
			return checkedUnits.Select(x => converter(x)).ToArray();
        }
		/// <summary>
		/// Each Tag must be a T, or the cast throws InvalidCastException.
		/// </summary>
		public static T[] GetGroupCheckedUnits<T>(this RootOptions root, string groupName, T[] defaults) => GetGroupCheckedUnits<T>(root, groupName, defaults, x => (T)x.Tag);
		public static string[] GetGroupCheckedStringUnits(this RootOptions root, string groupName, string[] defaults) => GetGroupCheckedUnits<string>(root, groupName, defaults, x => x.Name);
	}
}
