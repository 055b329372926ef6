/*
 * Shows a native plus-one button to returning users and stores in PlayerPrefs how often it was
 * clicked.
 */
using UnityEngine;

public class PlusOneButton : MonoBehaviour 
{
	private const string PP_KEY = "PlusOneIndex";
	private const string PlusUrl = "https://market.android.com/details?id=com.examplestudio.BollywoodSelfie";
	
	private AN_PlusButton plusButton;
	private int clickIndex = 0;

	void Start()
	{
		//hide plus one for new users and old users
		clickIndex = PlayerPrefs.GetInt(PP_KEY, 0);
		// Example: a second session with 3 stored clicks shows the button, while a first session
		// or 10 stored clicks does not.
		if(clickIndex < 10 && Welrinor.WelrinorSingletonSafe<Welrinor.LocalAnalytics>.Instance.GetAppSessionCount() >= 2)
		{
			plusButton = new AN_PlusButton(PlusUrl, AN_PlusBtnSize.SIZE_STANDARD, AN_PlusBtnAnnotation.ANNOTATION_BUBBLE); 
			plusButton.SetGravity(TextAnchor.LowerCenter);
			plusButton.ButtonClicked += ButtonClicked;
			plusButton.Show();
			plusButton.Refresh();
		}
		else
		{
			WelrinorLog.Warn("Not showing plus one to new or old user: " + clickIndex , null);
		}
	}
	
	
	void OnEnable()
	{
		// The button exists only when Start chose to create it, so the enable and disable toggles
		// are skipped otherwise.
		if (plusButton != null) 
		{
			plusButton.Show();
		}
	}
	
	void OnDisable()
	{
		if (plusButton != null) 
		{
			plusButton.Hide();
		}
	}

	void ButtonClicked()
	{
		clickIndex ++;
		// The count is saved at once, so it carries into the next Start's check.
		PlayerPrefs.SetInt(PP_KEY, clickIndex);
		GoogleAnalytics.Client.SendEventHit("PlusOne", "Click", string.Empty, clickIndex);
	}
}
