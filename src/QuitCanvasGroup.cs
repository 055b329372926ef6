/*
 * While enabled, registers with the escape handler and answers an escape by asking whether to
 * quit, with an option to open a store search instead.
 */
using UnityEngine;
using Welrinor;

[RequireComponent(typeof(CanvasGroup))]
public class QuitCanvasGroup : MonoBehaviour, IEscape 
{
    private CanvasGroup cg;

    void IEscape.Escaped()
    {
        Close();
    }
	
	void Awake()
	{
		cg = GetComponent<CanvasGroup>();
	}
	
	void OnEnable()
	{
        WelrinorSingleton<WelrinorEscape>.Instance.Add(this);
	}

	void OnDisable()
	{
		if (WelrinorSingleton<WelrinorEscape>.HasInstance)
		{
			WelrinorSingleton<WelrinorEscape>.Instance.Remove(this);
		}
	}

    void Close()
    {
        // The listener matches on the labels passed here, so renaming a button means changing both
        // places.
        WelrinorSingleton<WelrinorDialog>.Instance.Show("Do you want to exit?", "Bollywood Selfie", new string[] { "Yes", "More" }, true, null, false, cg, false).Closed
            += (buttonText) =>
            {
                if (buttonText == "Yes")
                {
                    Application.Quit();
                }
                else if (buttonText == "More")
                {
                    Application.OpenURL("market://search?q=pub:examplestudio.example");
                }
            };
    }
}
