/*
 * Hit-tests touches against the GUIElements under this object and sends the receiver a named
 * message when a touch starts or ends on one of them.
 */
using UnityEngine;

namespace Welrinor
{
	public class HitGuiElement : MonoBehaviour 
	{
		public GameObject reciever;
		public string methodName = null;
        public string methodNameDown = null;

		private GUIElement[] guiElements;
		
		void Start()
		{
			// Collected once, so elements added later aren't tested.
			guiElements = gameObject.GetComponentsInChildren<GUIElement>();
		}
		
		void Update()
		{
			// Touch handling is skipped unless a receiver and at least one method name are set.
			if(guiElements!=null 
			   && reciever != null
			   && (!string.IsNullOrEmpty(methodName) || !string.IsNullOrEmpty(methodNameDown)))
			{
				foreach(Touch touch in Input.touches)
				{
					if (touch.phase.Equals(TouchPhase.Began))
					{
						SomeGuiElementPressed(touch.position, true);
					}

					if (touch.phase.Equals(TouchPhase.Ended))
					{
						SomeGuiElementPressed(touch.position);
					}
				}
			}
		}
		
		void SomeGuiElementPressed(Vector2 position, bool down = false)
		{
			foreach(GUIElement guiElement in guiElements)
			{
				if(guiElement.HitTest(position))
				{
					if(down && !string.IsNullOrEmpty(methodNameDown))
						reciever.SendMessage(methodNameDown);
					
					if(!down && !string.IsNullOrEmpty(methodName))
						reciever.SendMessage(methodName);
					
					// Only the first element hit sends a message, so overlapping elements produce
					// one message per touch phase.
					break;
				}
			}
		}
	}
}
