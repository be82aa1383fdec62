/*
 * Shows modal message boxes with a single OK button, each method picking its own title and icon
 * for the kind of message; only the exception handler also writes a log entry.
 */
using System;
using System.Windows;
using System.Windows.Forms;

namespace BrireTor.CodeSchedule.UI.Util
{
	internal class MessageUtil
	{
		internal static void HandleError(Exception Ex)
		{
			// Logging comes first so the full exception is recorded before the modal box, which
			// shows only Ex.Message, waits for the user to dismiss it.
			LogUtil.LogError(Ex);
			MessageBox.Show("An error has occurred.\r\nDescription: " + Ex.Message  + "\r\n\r\nSee the Application Event Log for more detail.", 
				"Error", 
				MessageBoxButtons.OK, 
				MessageBoxIcon.Hand);
		}

		internal static void DisplayError(string Message)
		{
			MessageBox.Show(Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
		}

		internal static void DisplayValidationMessage(string ValidationMessage)
		{
			MessageBox.Show(ValidationMessage, "Invalid Data", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}

		internal static void DisplayMessage(string Message)
		{
			MessageBox.Show(Message, "Message", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		}
	}
}
