// Stand-in for the UI toolkit's widgets (NGUI 2.x API), not the toolkit: nothing is drawn; each widget
// holds its state and sends the messages the toolkit sends.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight
	}

	Color mColor = Color.white;
	public Pivot pivot = Pivot.Center;

	/// <summary>Each channel is kept within 0..1.</summary>
	public Color color
	{
		get { return mColor; }
		set { mColor = new Color(Mathf.Clamp01(value.r), Mathf.Clamp01(value.g), Mathf.Clamp01(value.b), Mathf.Clamp01(value.a)); }
	}
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName = "";

	public void MakePixelPerfect()
	{
	}
}

/// <summary>A tween reduced to its switch: Play enables it and records the direction.</summary>
public class UITweener : MonoBehaviour
{
	public AnimationOrTween.Direction direction = AnimationOrTween.Direction.Reverse;

	public void Play(bool forward)
	{
		enabled = true;
		direction = forward ? AnimationOrTween.Direction.Forward : AnimationOrTween.Direction.Reverse;
	}

	public void Reset()
	{
		direction = AnimationOrTween.Direction.Reverse;
	}
}

/// <summary>Sends functionName to the target when a touch clicks the button, presses it or lets it go.</summary>
public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnPress,
		OnRelease
	}

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;

	void OnPress(bool isPressed)
	{
		if (trigger == (isPressed ? Trigger.OnPress : Trigger.OnRelease))
		{
			Send();
		}
	}

	void OnClick()
	{
		if (trigger == Trigger.OnClick)
		{
			Send();
		}
	}

	void Send()
	{
		if (enabled && target != null && !string.IsNullOrEmpty(functionName))
		{
			target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}
}

public class UICheckbox : MonoBehaviour
{
	public static UICheckbox current;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";
	bool mChecked;

	public bool isChecked
	{
		get { return mChecked; }
		set
		{
			if (mChecked == value)
			{
				return;
			}
			mChecked = value;
			current = this;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			{
				eventReceiver.SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	void OnClick()
	{
		isChecked = !isChecked;
	}
}

public class UISlider : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	float mValue;

	public float sliderValue
	{
		get { return mValue; }
		set
		{
			float clamped = Mathf.Clamp01(value);
			if (mValue == clamped)
			{
				return;
			}
			mValue = clamped;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			{
				eventReceiver.SendMessage(functionName, clamped, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}

/// <summary>A text field; Submit is the player's typing, ended with Return.</summary>
public class UIInput : MonoBehaviour
{
	public string text = "";
	public GameObject eventReceiver;
	public string functionName = "OnSubmit";

	public void Submit(string typed)
	{
		text = typed;
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
		{
			eventReceiver.SendMessage(functionName, typed, SendMessageOptions.DontRequireReceiver);
		}
	}
}

public class UIRoot : MonoBehaviour
{
}

/// <summary>Measures real time between calls, so a script can ignore the time scale.</summary>
public class IgnoreTimeScale : MonoBehaviour
{
	float lastTime = -1;

	protected float UpdateRealTimeDelta()
	{
		float now = Time.realtimeSinceStartup;
		float delta = lastTime < 0 ? 0 : now - lastTime;
		lastTime = now;
		return delta;
	}
}
