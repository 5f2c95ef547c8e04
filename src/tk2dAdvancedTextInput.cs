/*
 * Extends the text input with events for when the touch keyboard finishes, when it is dismissed,
 * and when the field loses selection. Show and Hide do nothing while the native keyboard is open.
 * The keyboard loop copies its text every frame until it closes.
 */
using System.Collections;

public class tk2dAdvancedTextInput : tk2dUITextInput
{
    public delegate void OnKeyboardClose();
    public event OnKeyboardClose onKeyboardDoneEvent;
    public event OnKeyboardClose onKeyboardCloseEvent;

    public delegate void OnTextDeselected();
    public event OnTextDeselected onTextDeselectedEvent;

    /// <summary>
    /// Deselecting first fires the deselect event for the old contents; the field is then cleared
    /// and selected again.
    /// </summary>
    public void Reset() {
        if (isSelected) {
            InputDeselected();
        }
        ShowDisplayText();
        Text = "";
        SetState();
        InputSelected();
    }

    public void Show() {
		if (keyboard != null && keyboard.active)
			return;
        InputSelected();
    }

    public void Hide() {
		if (keyboard != null && keyboard.active)
			return;
        InputDeselected();
    }

    protected override void InputSelected()
	{
		base.InputSelected();
	}

    protected override void InputDeselected()
	{
		base.InputDeselected();
		if (onTextDeselectedEvent != null) {
			onTextDeselectedEvent();
		}
	}

    protected override IEnumerator TouchScreenKeyboardLoop()
    {
        while (keyboard != null && (!keyboard.done && keyboard.active))
        {
            Text = keyboard.text;
            yield return null;
        }
        if (keyboard != null)
        {
            Text = keyboard.text;
            // Done means the user confirmed the input. Otherwise the keyboard was closed without
            // confirming, and the close event fires instead.
            if (keyboard.done)
            {
                if (onKeyboardDoneEvent != null)
                {
                    onKeyboardDoneEvent();
                }
            }
            else
            {
                if (onKeyboardCloseEvent != null)
                {
                    onKeyboardCloseEvent();
                }
            }
        }
        // Deselecting here ends the edit and raises onTextDeselectedEvent.
        if (isSelected)
        {
            InputDeselected();
        }
    }
}
