using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Markup;

/// <summary>
/// Markup extension that yields every value of EnumType, either as enum values or as display
/// strings. A Nullable&lt;TEnum&gt; type adds a leading null entry so an empty choice can be
/// selected.
/// </summary>
public class EnumListExtension : MarkupExtension {
	private Type _enumType;
	private bool _asString;

	public EnumListExtension() {

	}

	public EnumListExtension(Type enumType) {
		EnumType = enumType;
	}

	public Type EnumType {
		get { return _enumType; }
		set {
			// Setting the same type again is a no-op. Null is accepted and clears the type, and
			// ProvideValue then throws.
			if (value != _enumType) {
				if (null != value) {
					// Both TEnum and TEnum? pass this check. For example, Nullable<DayOfWeek> is
					// validated as DayOfWeek.
					Type enumType = Nullable.GetUnderlyingType(value) ?? value;

					if (!enumType.IsEnum) {
						throw new ArgumentException("Type must be for an Enum.");
					}
				}

				_enumType = value;
			}
		}
	}

	public bool AsString {
		get { return _asString; }
		set { _asString = value; }
	}

	public override object ProvideValue(IServiceProvider serviceProvider) {
		if (null == _enumType)
			throw new InvalidOperationException("The EnumType must be specified.");

		// _enumType stays as assigned, so comparing it with actualEnumType shows whether the
		// nullable form was requested.
		Type actualEnumType= Nullable.GetUnderlyingType(_enumType) ?? _enumType;
		Array enumValues= Enum.GetValues(actualEnumType);

		if (!_asString)
		{
			// Return an Array of the values.
			if (actualEnumType == _enumType)
			{
				return enumValues;
			}

			// The Enum is of a Nullable type, so an empty (null) choice comes first.
			Array tempArray= Array.CreateInstance(typeof(object), enumValues.Length + 1);
			enumValues.CopyTo(tempArray, 1);
			return tempArray;
		}

		// Return an Array of formatted strings.
		List<string> values= new List<string>();

		if (actualEnumType != _enumType)
		{
			// Handle a Nullable Enum type.
			values.Add(null);
		}

		// Format the strings.
		foreach (object value in Enum.GetValues(actualEnumType))
		{
			string text = value.ToString();
			// A member's DescriptionAttribute text replaces its name. Without the attribute, the
			// name from ToString is used.
			object[] attributes = actualEnumType.GetField(text).GetCustomAttributes(typeof(DescriptionAttribute), false);

			if ((null != attributes) && (0 < attributes.Length)) {
				// Use the description.
				text = ((DescriptionAttribute) attributes[0]).Description;
			}

			values.Add(text);
		}

		return values.ToArray();
	}
}
