/*
 * Binds a UI toggle to the one user setting chosen by toggleType. On enable it shows the stored
 * value, and each user change writes back to that setting and plays a select or deselect sound.
 * Awake tints the image with a colour for that setting. NONE, or any type not listed, only logs an
 * error in each of these paths.
 */
using UnityEngine;
using UnityEngine.UI;
using Welrinor;

[ExecuteInEditMode]
[RequireComponent(typeof(Toggle), typeof(Image))]
public class SettingToggle : MonoBehaviour {
	
	public enum ToggleType
	{
		NONE,
		SOUND,
		NOTIFICATION,
		ANIMATION,
		SAVE_PHOTO
	}

	public ToggleType toggleType;

	Toggle toggle;
	/// <summary>
	/// Channel scale: the colours below are given as 0–255 and divided by this, e.g. 204 / 255 =
	/// 0.8 red.
	/// </summary>
	float MAX = 255f;

	void Awake ()
	{
		toggle = GetComponent<Toggle>();
		// The colour is set once in Awake, so changing toggleType later does not recolour the
		// image.
		SetColor();
	}
	
	void OnEnable()
	{
		// isOn is set before the listener is added, so showing the stored value writes nothing
		// back and plays no toggle sound.
		toggle.isOn = GetInitialValue();	
		
		// The listener is removed in OnDisable, so each enable adds it only once.
		toggle.onValueChanged.AddListener(ToggleValueChanged);
	}

	void OnDisable()
	{
		if(toggle != null && toggle.onValueChanged != null)
		{
			toggle.onValueChanged.RemoveListener(ToggleValueChanged);
		}
	}
	
	void ToggleValueChanged(bool value)
	{
		switch (toggleType)
		{
		case ToggleType.SOUND:
			WelrinorSingleton<Setting>.Instance.userSetting.soundOn = value;
			break;
		case ToggleType.NOTIFICATION:
			WelrinorSingleton<Setting>.Instance.userSetting.notificationOn = value;
			break;
		case ToggleType.ANIMATION:
			WelrinorSingleton<Setting>.Instance.userSetting.animationOn = value;
			break;
		case ToggleType.SAVE_PHOTO:
			WelrinorSingleton<Setting>.Instance.userSetting.saveToGallery = value;
			break;
		default:
			WelrinorLog.Error(gameObject.name + " : Invalid toggle type: " + toggleType);
			// Returns before the sound, so an invalid type plays no toggle sound.
			return;
		}

		if (value)
		{
			WelrinorSingletonSafe<AudioManager>.Instance.ToggleSelected();
		}
		else
		{
			WelrinorSingletonSafe<AudioManager>.Instance.ToggleDeSelected();
		}
	}
	
	bool GetInitialValue()
	{
		switch (toggleType)
		{
		case ToggleType.SOUND:
			return WelrinorSingleton<Setting>.Instance.userSetting.soundOn;
		case ToggleType.NOTIFICATION:
			return WelrinorSingleton<Setting>.Instance.userSetting.notificationOn;
		case ToggleType.ANIMATION:
			return WelrinorSingleton<Setting>.Instance.userSetting.animationOn;
		case ToggleType.SAVE_PHOTO:
			return WelrinorSingleton<Setting>.Instance.userSetting.saveToGallery;
		default:
			WelrinorLog.Error(gameObject.name + " : Invalid toggle type: " + toggleType);
			// An invalid type shows as off.
			return false;
		}
	}
	
	void SetColor()
	{
		switch (toggleType)
		{
		case ToggleType.SOUND:
			GetComponent<Image>().color = new Color(204f / MAX, 80f / MAX, 80f / MAX);
			break;
		case ToggleType.NOTIFICATION:
			GetComponent<Image>().color = new Color(137f / MAX, 118f / MAX, 227f / MAX);
			break;
		case ToggleType.ANIMATION:
			GetComponent<Image>().color = new Color(79f / MAX, 212f / MAX, 84f / MAX);
			break;
		case ToggleType.SAVE_PHOTO:
			GetComponent<Image>().color = new Color(220f / MAX, 160f / MAX, 34f / MAX);
			break;
		default:
			WelrinorLog.Error(gameObject.name + " : Invalid toggle type: " + toggleType);
			return;
		}
	}
}
