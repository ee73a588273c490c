/*
 * Reflection-based extension helpers: one reads the Description attribute of an enum member, the
 * other calls a public method named Close on any object.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Mvvm.POCO;

namespace CyvaNix.Common
{
	public static class Extentions
	{
		public static string GetDescription(this Enum value , bool nameInstend = true)
		{
			Type type = value.GetType();
			string name = Enum.GetName(type, value);
			// A numeric value that matches no named member has no field to inspect.
			if (name == null)
			{
				return null;
			}
			System.Reflection.FieldInfo field = type.GetField(name);
			DescriptionAttribute attribute = (DescriptionAttribute)Attribute.GetCustomAttribute(field,typeof(DescriptionAttribute));			
			// Without the attribute, the member name is returned, or null when nameInstend is
			// false.
			if (attribute == null)
			{
				if (nameInstend)
					return name;
			}

			return attribute?.Description;
		}

		/// <summary>
		/// 调用 object 的close方法，object需要提供close方法
		/// </summary>
		/// <param name="owner"></param>
		public static void InvokeClose(this object owner)
		{
			if(owner == null)
			{
				return;
			}

			var closeMethod = owner.GetType().GetMethod("Close");
			if(closeMethod != null)
			{
				closeMethod.Invoke(owner, null);
			}
		}
	}
}
