/*
 * Declares Visual Basic–style message box option values and a static Display entry point that logs
 * any exception it catches, together with its stack trace.
 */
using System;
using UnityEngine;

public class VbMsgBox : MonoBehaviour
{
	/// <summary>
	/// Button sets use 0–5, icons use multiples of 16 and default-button choices use multiples of
	/// 256, so one value from each group can be added together. vbDefaultButton1 shares the value 0
	/// with vbOKOnly.
	/// </summary>
	public enum ButtonOptions
	{
		vbOKOnly = 0,
		vbOKCancel = 1,
		vbAbortRetryIgnore = 2,
		vbYesNoCancel = 3,
		vbYesNo = 4,
		vbRetryCancel = 5,
		vbCritical = 16,
		vbQuestion = 32,
		vbExclamation = 48,
		vbInformation = 64,
		vbDefaultButton1 = 0,
		vbDefaultButton2 = 256,
		vbDefaultButton3 = 512,
		vbDefaultButton4 = 768
	}
    private static string message = string.Empty;
    private const string appTitle = "Mobile SnapShot Development";
    private const string okText = "OK";
    
    // Displays a Message box with given buttons.
    public static void Display(string message, ButtonOptions buttons = ButtonOptions.vbOKOnly)
	{
        try
        {
        }
        catch (Exception ex)
		{
            UnityEngine.Debug.LogError(ex);
            UnityEngine.Debug.LogError(ex.StackTrace);
		}
    }
}
