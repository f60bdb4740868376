using UnityEngine;

/// <summary>
/// Use this attribute for displaying a list of items similarly to how arrays are displayed in the Inspector.
/// </summary>
public class CustomListAttribute : PropertyAttribute
{
    /// <summary>
    /// Hide and display the buttons for Adding and Removing list items.
    /// </summary>
    public bool showButtons = true;

    /// <summary>
    /// Hide and display the size field for the list.
    /// </summary>
    public bool showSize = true;

    /// <summary>
    /// Hide and display the list name label.
    /// </summary>
    public bool showListLabel = true;

    /// <summary>
    /// Hide and display the element labels.
    /// </summary>
    public bool showElementLabels = true;

    /// <summary>
    /// Gets the name of the delegate in the containing class to call when the list changes.
    /// </summary>
    /// <summary>
    /// Make sure this delegate takes no arguments and returns void.
    /// </summary>
    public string onListChangeDelegateName = string.Empty;
}
