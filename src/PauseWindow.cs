/*
 * Pause dialog driven by messages: showing it stops TimeManager and activates the window, while
 * hiding it or going to the main window resumes time and deactivates it.
 */
using UnityEngine;

public class PauseWindow : MessageListener 
{
	protected override void AddMessageListener ()
	{
		base.AddMessageListener ();

		AddListener (MessageID.Call_Show_PauseWindow);
		AddListener (MessageID.Call_Hide_PauseWindow);
		AddListener (MessageID.Call_Show_MainWindow);
	}

	protected override void OnMessage (MessageID msgID, object sender, object data)
	{
		base.OnMessage (msgID, sender, data);

		switch(msgID)
		{
		case MessageID.Call_Show_PauseWindow:
		{
			TimeManager.Instance.Stop();
			gameObject.SetActive(true);
			break;
		}

		case MessageID.Call_Hide_PauseWindow:
		// Going to the main window also resumes time, so leaving from the pause screen does not
		// leave the game stopped.
		case MessageID.Call_Show_MainWindow:
		{
			TimeManager.Instance.Play();
			gameObject.SetActive(false);
			break;
		}
		}
	}

	private void Start()
	{
		// The window starts hidden until a show message arrives.
		gameObject.SetActive (false);
	}
}
