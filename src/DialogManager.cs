/*
 * Shows the yes/no dialog (the object marked by DialogYesNo) and hands the answer to a callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DialogManager : SingletonMonoBehaviour<DialogManager>
{
	public DialogYesNo dialog;
	public Text titleText;
	public Text messageText;
	public Text okText;
	public Text cancelText;
	public Text closeText;
	public Button okButton;
	public Button cancelButton;
	Action<bool> callback;

	void Awake()
	{
		// A duplicate instance is destroyed and returns here, so only the kept instance wires the
		// buttons.
		if (CheckInstance()) return;
		okButton.onClick.AddListener(() => Close(true));
		cancelButton.onClick.AddListener(() => Close(false));
	}

	public void SetLabel(string ok, string cancel, string close)
	{
		okText.text = ok;
		cancelText.text = cancel;
		closeText.text = close;
	}

	public void ShowSelectDialog(string title, string message, Action<bool> callback)
	{
		titleText.text = title;
		messageText.text = message;
		// Only one callback is held: showing the dialog again before an answer replaces the
		// earlier callback, which is then never called.
		this.callback = callback;
		dialog.gameObject.SetActive(true);
	}

	void Close(bool result)
	{
		// The dialog is hidden before the callback runs, so a callback may open it again with new
		// text.
		dialog.gameObject.SetActive(false);
		callback(result);
	}
}
