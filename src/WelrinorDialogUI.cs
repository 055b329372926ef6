/*
 * Builds and shows a dialog with a title, text, optional icon and one button per label, and
 * reports the clicked label through Closed. Awake hides the object until Initialize turns it on. A
 * button click raises Closed, fades the dialog out and destroys it after 0.2 s, so each instance
 * is used once. Enabling and disabling tell the AudioManager that a popup opened or closed.
 */
using UnityEngine;
using UnityEngine.UI;
using Welrinor;

[RequireComponent(typeof(CanvasGroup),typeof(Animator))]
public class WelrinorDialogUI : MonoBehaviour
{
	public delegate void ClosedDelegate(string buttonText);
	public event ClosedDelegate Closed;
	
	public GameObject buttonPrefab;
	public Text mainText;
	public Text titleText;
	public Button closeButton;
	public Transform buttonParent;
	public Image icon;
	
	private CanvasGroup canvasGroup;
	
	public void Initialize(string title, string text, bool showCloseButton, bool animate, string[] buttonsTextArr = null, Sprite icon = null)
	{
		gameObject.SetActive(true);
		
		closeButton.gameObject.SetActive(showCloseButton);
		titleText.text = title;
		mainText.text = text;
		
		if (icon != null) 
		{
			// A null icon keeps whatever sprite the Image already has.
			this.icon.sprite = icon;
		}
		
		// Each call appends buttons and doesn't remove earlier ones; empty labels are skipped.
		if(buttonsTextArr!=null && buttonsTextArr.Length>0)
		{
			foreach(string buttonText in buttonsTextArr)
			{
				if (string.IsNullOrEmpty(buttonText))
				    continue;
				
				GameObject instantiatedButton = (GameObject)GameObject.Instantiate(buttonPrefab);
				instantiatedButton.transform.SetParent(buttonParent, false);
				
				Text instantiatedButtonText = instantiatedButton.GetComponentInChildren<Text>();
				instantiatedButtonText.text = buttonText;
				
				// A local per iteration, so each listener reports its own label.
				string buttonTextCopy = buttonText.Clone().ToString();
				instantiatedButton.GetComponent<Button>().onClick.AddListener(() => ButtonClicked(buttonTextCopy));
			}
		}
		
		if(animate)
		{
			GetComponent<Animator>().enabled = true;
			// Animated dialogs fade from 0 to 1 over 0.5 s; otherwise alpha jumps straight to 1.
			LeanTween.value(canvasGroup.gameObject, (v) => canvasGroup.alpha = v, 0, 1, 0.5f);
		}
		else
		{
			GetComponent<Animator>().enabled = false;
			canvasGroup.alpha = 1;
		}
	}
	
	private void ButtonClicked(string text)
	{
        WelrinorLog.Dbg("WelrinorDialogUI. Button clicked:" + text, null);
        if (Closed != null) 
		{
			Closed(text);
		}
		LeanTween.value(canvasGroup.gameObject, (v) => canvasGroup.alpha = v, 1, 0, 0.2f);
		GameObject.Destroy(gameObject, 0.2f);
	}
	
	void Awake()
	{
		this.canvasGroup = GetComponent<CanvasGroup>();
		gameObject.SetActive(false);
	}

	void OnEnable()
	{
		WelrinorSingletonSafe<AudioManager>.Instance.PopupOpen();
	}

	void OnDisable()
	{
		if(WelrinorSingletonSafe<AudioManager>.HasInstance)
			WelrinorSingletonSafe<AudioManager>.Instance.PopupClose();
	}
}
