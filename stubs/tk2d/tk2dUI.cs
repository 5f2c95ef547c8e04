// Stand-in for 2D Toolkit's buttons and UI (tk2dButton, tk2dUIItem, tk2dUIUpDownButton, tk2dUITextInput,
// tk2dSystem; plug-in not available here), with the game's own addition tk2dUIUpDownButton.ShowEnabled.
// There is no touch input: Press() on a button or UI item does what a finger's press and release on it does.
using System;
using System.Collections;
using UnityEngine;

public static class tk2dSystem
{
	public static string CurrentPlatform { get; set; } = "";
}

public class tk2dButton : MonoBehaviour
{
	public delegate void ButtonHandlerDelegate(tk2dButton source);

	public event ButtonHandlerDelegate ButtonDownEvent;
	public event ButtonHandlerDelegate ButtonUpEvent;
	public event ButtonHandlerDelegate ButtonPressedEvent;

	public GameObject targetObject;
	public string messageName = "";

	// A press and release on the button: its events, then messageName sent to targetObject.
	public void Press()
	{
		if (!enabled || !gameObject.activeInHierarchy)
		{
			return;
		}
		if (ButtonDownEvent != null)
		{
			ButtonDownEvent(this);
		}
		if (ButtonUpEvent != null)
		{
			ButtonUpEvent(this);
		}
		if (ButtonPressedEvent != null)
		{
			ButtonPressedEvent(this);
		}
		if (targetObject != null && !string.IsNullOrEmpty(messageName))
		{
			targetObject.SendMessage(messageName);
		}
	}
}

public class tk2dUIItem : MonoBehaviour
{
	public event Action OnDown;
	public event Action OnRelease;
	public event Action OnUp;
	public event Action OnClick;

	public GameObject sendMessageTarget;
	public string SendMessageOnClickMethodName = "";

	// A press and release on the item: OnDown, OnRelease, OnUp, OnClick, then the click message to its target.
	// A disabled item takes no press.
	public void Press()
	{
		if (!enabled || !gameObject.activeInHierarchy)
		{
			return;
		}
		if (OnDown != null)
		{
			OnDown();
		}
		if (OnRelease != null)
		{
			OnRelease();
		}
		if (OnUp != null)
		{
			OnUp();
		}
		if (OnClick != null)
		{
			OnClick();
		}
		if (sendMessageTarget != null && !string.IsNullOrEmpty(SendMessageOnClickMethodName))
		{
			sendMessageTarget.SendMessage(SendMessageOnClickMethodName);
		}
	}
}

public class tk2dUIUpDownButton : MonoBehaviour
{
	public GameObject upStateGO;
	public GameObject downStateGO;

	// Enabled: the item on this object takes presses and shows its up state; disabled: it takes none and
	// shows its down state (as DailyRewardManager sets them by hand).
	public void ShowEnabled(bool on)
	{
		tk2dUIItem item = GetComponent<tk2dUIItem>();
		if (item != null)
		{
			item.enabled = on;
		}
		if (upStateGO != null)
		{
			upStateGO.SetActive(on);
		}
		if (downStateGO != null)
		{
			downStateGO.SetActive(!on);
		}
	}
}

public class tk2dUITextInput : MonoBehaviour
{
	// The label that shows the text, and the object shown while the field is selected (both optional).
	public tk2dTextMesh inputLabel;
	public GameObject selectedStateGO;

	protected bool isSelected;
	// The on-screen keyboard; none opens on this platform, so it stays null unless one is given.
	protected TouchScreenKeyboard keyboard;

	string inputText = "";

	public string Text
	{
		get { return inputText; }
		set
		{
			inputText = value ?? "";
			ShowDisplayText();
		}
	}

	protected virtual void InputSelected()
	{
		isSelected = true;
		SetState();
		if (keyboard != null && gameObject.activeInHierarchy)
		{
			StartCoroutine(TouchScreenKeyboardLoop());
		}
	}

	protected virtual void InputDeselected()
	{
		isSelected = false;
		SetState();
	}

	// Copies the keyboard's text while it is open, then deselects the field.
	protected virtual IEnumerator TouchScreenKeyboardLoop()
	{
		while (keyboard != null && !keyboard.done && keyboard.active)
		{
			Text = keyboard.text;
			yield return null;
		}
		if (keyboard != null)
		{
			Text = keyboard.text;
		}
		if (isSelected)
		{
			InputDeselected();
		}
	}

	protected void ShowDisplayText()
	{
		if (inputLabel != null)
		{
			inputLabel.text = inputText;
			inputLabel.Commit();
		}
	}

	protected void SetState()
	{
		if (selectedStateGO != null)
		{
			selectedStateGO.SetActive(isSelected);
		}
	}
}
