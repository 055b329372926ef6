/*
 * Plays show and close animations by setting an Animator trigger, scaling the animator speed to
 * the requested duration and firing the completion events after that duration through a delayed
 * action. With effect None, the start and complete events fire at once. Show runs on enable unless
 * autoTriggerOnEnable is off.
 */
using UnityEngine;
using Welrinor;

[RequireComponent(typeof(Animator))]
public class ShowAnimation : MonoBehaviour 
{
	const float ANIMATION_TIME = 1f;
	public RuntimeAnimatorController controller;
	Animator anim;

	public ShowEffect showEffect = ShowEffect.None;
	public UnityEngine.Events.UnityEvent showStart;
	public UnityEngine.Events.UnityEvent showComplete;
	
	public ShowEffect closeEffect = ShowEffect.None;
	public UnityEngine.Events.UnityEvent closeStart;
	public UnityEngine.Events.UnityEvent closeComplete;

	float onCompleteDelayRelative = 1f;

	public bool autoTriggerOnEnable = true;

	public float showTimeRel = ANIMATION_TIME;
	public float closeTimeRel = ANIMATION_TIME;

	public enum ShowEffect
	{
		None,
		Scale0to1,
		Scale1to0,
		EnterFromLeft,
		EnterFromRight
	}

	public void Show()
	{
		if (showEffect != ShowEffect.None)
		{
			showStart.Invoke();

			anim.SetTrigger(GetTriggerName(showEffect));

			// Speed and wait are tied: with showTimeRel 2, speed is 0.5 and completion waits 1 × 2
			// × 1 = 2 seconds; a time of zero gives infinite speed.
			anim.speed = (1 / showTimeRel);

			if (showComplete != null)
			{
				WelrinorSingleton<WelrinorQuick>.Instance.DelayAction(onCompleteDelayRelative * showTimeRel * ANIMATION_TIME, () => showComplete.Invoke());
			}
		}
		else
		{
			showStart.Invoke();
			showComplete.Invoke();
		}
	}

	/// <summary>
	/// Optional callbacks run after the matching inspector event: the start ones before the
	/// trigger, the complete ones inside the delayed action.
	/// </summary>
	public void Close(System.Action closeStartAction = null, System.Action closeCompleteAction = null)
	{
		if (closeEffect != ShowEffect.None)
		{
			if (closeStart != null)
			{
				closeStart.Invoke();
			}

			if (closeStartAction != null)
			{
				closeStartAction();
			}
			
			anim.SetTrigger(GetTriggerName(closeEffect));
			anim.speed = (1 / closeTimeRel);

			WelrinorSingleton<WelrinorQuick>.Instance.DelayAction(onCompleteDelayRelative * closeTimeRel * ANIMATION_TIME, 
                () => 
				{
					if (closeComplete != null)
					{
						closeComplete.Invoke();
					}

					if (closeCompleteAction != null)
					{
						closeCompleteAction();	
					}
				});
		}
		else
		{
			closeStart.Invoke();
			if (closeStartAction != null)
			{
				closeStartAction();
			}
			closeComplete.Invoke();
			if (closeCompleteAction != null)
			{
				closeCompleteAction();
			}
		}
	}

	public void Close()
	{
		Close(null, null);
	}
	
	void Awake()
	{
		anim = GetComponent<Animator>();
		
		// With no controller assigned, the Animator keeps the one already set on it.
		if (controller != null)
		{
			anim.runtimeAnimatorController = controller;	
		}
	}

	void OnEnable()
	{
		if (autoTriggerOnEnable)
		{
			Show();
		}
	}
	
	string GetTriggerName(ShowEffect effect)
	{
		switch (effect)
		{
			case ShowEffect.EnterFromLeft:
				return "EnterLeft";
			case ShowEffect.EnterFromRight:
				return "EnterRight";
			case ShowEffect.Scale0to1:
				return "ScaleShow";
			case ShowEffect.Scale1to0:
				return "ScaleHide";
			// None maps to an empty name; Show and Close never pass it here.
			default:
				return string.Empty;
		}
	}
}
