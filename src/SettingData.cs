[System.Serializable]
public class SettingData
{
	/// <summary>
	/// Index into the localization languages: 0 is Chinese, 1 English.
	/// </summary>
	public int language;
	/// <summary>
	/// 0 tilt, 1 left joystick, 2 right joystick.
	/// </summary>
	public int controlType;
	public bool helpDisplay = true;
	public bool loadingDisplay = true;
	public bool mute;
	public bool slideCamera = true;
	public bool reverseCamera;
	public float camRotSpeedSliderVal = 0.5f;
	/// <summary>
	/// The follow camera's pitch, kept within 30..70.
	/// </summary>
	public float camRotY = 45;
}
