/*
 * Opens the platform mail handler with a mailto URL built from common.Text's address, subject and
 * body. The subject and body are percent-encoded so spaces, line breaks and '&' stay inside their
 * query values.
 */
using UnityEngine;
using common;

public class InfomationMail : UnityEngine.MonoBehaviour {

	string body = string.Empty;
	string subject = string.Empty;

	public void StartUpMail()
	{
		body    = Text.body;
		body    = System.Uri.EscapeDataString(body);

		subject = Text.subject;
		subject = System.Uri.EscapeDataString(subject);

		Application.OpenURL("mailto:" + Text.email + "?subject=" + subject + "&body=" + body);
	}
}
