/*
 * These three attributes name the controlling field by a string, which must match the sibling
 * field's name. The bool form compares that field with showWhen. The enum forms test whether the
 * field's value is among values, which are given as ints.
 */
using UnityEngine;

// 检视面板按条件显示字段的特性；只保存条件，由编辑器绘制器读取

/// <summary>
/// boolFieldName字段等于showWhen时显示
/// </summary>
public class VisibilityWithBoolAttribute : PropertyAttribute
{
    public string boolFieldName;
    public bool showWhen;

    public VisibilityWithBoolAttribute(string boolFieldName, bool showWhen = true)
    {
        this.boolFieldName = boolFieldName;
        this.showWhen = showWhen;
    }
}

/// <summary>
/// enumFieldName字段的值在values中（showWhen为true）或不在其中（false）时显示
/// </summary>
public class VisibilityWithEnumAttribute : PropertyAttribute
{
    public string enumFieldName;
    public bool showWhen;
    /// <summary>
    /// Enum members are listed by their int values, such as (int)SomeEnum.A. With no values passed,
    /// the params array is empty rather than null.
    /// </summary>
    public int[] values;

    public VisibilityWithEnumAttribute(string enumFieldName, bool showWhen, params int[] values)
    {
        this.enumFieldName = enumFieldName;
        this.showWhen = showWhen;
        this.values = values;
    }
}

/// <summary>
/// bool条件和enum条件同时满足时显示
/// </summary>
public class VisibilityWithBoolAndEnumAttribute : PropertyAttribute
{
    public string boolFieldName;
    public bool boolShowWhen;
    public string enumFieldName;
    public bool enumShowWhen;
    public int[] values;

    /// <summary>
    /// Each condition has its own showWhen, so one can ask for a true bool while the other asks for
    /// the enum to be outside values.
    /// </summary>
    public VisibilityWithBoolAndEnumAttribute(string boolFieldName, bool boolShowWhen, string enumFieldName, bool enumShowWhen, params int[] values)
    {
        this.boolFieldName = boolFieldName;
        this.boolShowWhen = boolShowWhen;
        this.enumFieldName = enumFieldName;
        this.enumShowWhen = enumShowWhen;
        this.values = values;
    }
}
