/// <summary>
/// The result of a dialog box (DialogBoxScript.ReturnValue). No value is named anywhere in the
/// code.
/// </summary>
public enum msgbox_return_values
{
}
