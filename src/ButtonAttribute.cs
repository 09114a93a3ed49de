using System;
using UnityEngine;

namespace UTJ.UnityEditorUtils {

/// <summary>
/// ボタン.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
public sealed class ButtonAttribute : PropertyAttribute {

	/// <summary>
	/// Holds a method name, a label and arguments for an inspector button on the field.
	/// </summary>
	public ButtonAttribute( string function, string name, params object[] parameters ) {
		this.Function = function;
		this.Name = name;
		this.Parameters = parameters;
	}

	public string Function { get; private set; }

	public string Name { get; private set; }

	public object[] Parameters { get; private set; }
}
}
