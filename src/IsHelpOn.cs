/*
 * Turns its GameObject back off on enable whenever HelpPanelUI's ShowHelp is false.
 */
using UnityEngine;
using Welrinor;

public class IsHelpOn : MonoBehaviour {
	
    void OnEnable ()
    {
        gameObject.SetActive(WelrinorSingletonScene<HelpPanelUI>.Instance.ShowHelp);
    }
    
}
