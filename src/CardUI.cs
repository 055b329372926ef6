/*
 * Shows one face-down lottery card, passes a click on it to its WinPanelUI, and flips the card
 * open or closed when asked. Initialize puts the card face down with its sprites.
 * WinPanelUI.RevealMe then calls AnimationStarting to lock the card, FlipOpen and FlipClose to
 * turn it, and PlayAnim for the win or lose effect. Which face shows is set by the alpha of two
 * canvas groups, while virtualCardToRotate carries the rotation.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Welrinor;
using System.Collections.Generic;

[RequireComponent(typeof(Button))]
public class CardUI : WelrinorButtonBase {

    public CanvasGroup backImageGroup;

    public CanvasGroup valueImageGroup;

    public Image backImage;

    public Image frontImage;

    public Transform bonusSpawn;

	public PrefabSpawner heartSpawn;
	
    public PrefabSpawner skullSpawn;

    public WinPanelUI winPanelUI;

    public GameObject virtualCardToRotate;

    /// <summary>
    /// Captured in Awake. Initialize restores it so that a card flipped last round starts face down
    /// again, which means Awake must run before Initialize.
    /// </summary>
    Quaternion cardOrigRotation;

    void Awake() {
        base.Awake();
        cardOrigRotation = virtualCardToRotate.transform.rotation;
    }

    protected override void OnClick() {
        winPanelUI.RevealMe(this);
    }

    public void PlayAnim(bool win) {
        if (WelrinorSingleton<Setting>.Instance.userSetting.animationOn) {
            if (win) {
                heartSpawn.Spawn();
            }
            else {
                skullSpawn.Spawn();
            }
        }
    }

    public void Initialize(Sprite backBgSprite, Sprite frontSprite) {
        backImage.sprite = backBgSprite;
        frontImage.sprite = frontSprite;
        button.interactable = true;
        backImageGroup.alpha = 1f;
        valueImageGroup.alpha = 0f;
        virtualCardToRotate.transform.rotation = cardOrigRotation;
    }

    /// <summary>
    /// Cancelling the tweens on virtualCardToRotate stops a half-finished rotation from running on
    /// while the card is hidden.
    /// </summary>
    void OnDisable() {
        base.OnDisable();
        LeanTween.cancel(virtualCardToRotate);
    }

    public void AnimationStarting() {
        button.interactable = false;
    }

    public void FlipOpen(float animationTime) {
        StartCoroutine(FlipOpenCoroutine(animationTime));
    }

    public void FlipClose(float animationTime) {
        StartCoroutine(FlipCloseCoroutine(animationTime));
    }

    /// <summary>
    /// The alphas swap after half the flip time, when the tweened card stands edge-on at 90
    /// degrees, so the face change is not seen. With a flip time of 1.2 the swap comes at 0.6
    /// seconds.
    /// </summary>
    IEnumerator FlipOpenCoroutine(float animationTime) {
        if (WelrinorSingleton<Setting>.Instance.userSetting.animationOn) {
            LeanTween.rotateY(virtualCardToRotate, 180f, animationTime).setEase(LeanTweenType.linear);
            yield return new WaitForSeconds(0.5f * animationTime);
        }
        else {
            yield return new WaitForSeconds(0.5f * animationTime);
            virtualCardToRotate.transform.rotation = Quaternion.Euler(new Vector3(virtualCardToRotate.transform.rotation.eulerAngles.x, 180f, virtualCardToRotate.transform.rotation.eulerAngles.z));
        }
        backImageGroup.alpha = 0f;
        valueImageGroup.alpha = 1f;
    }

    IEnumerator FlipCloseCoroutine(float animationTime) {
        if (WelrinorSingleton<Setting>.Instance.userSetting.animationOn) {
            LeanTween.rotateY(virtualCardToRotate, 0f, animationTime).setEase(LeanTweenType.linear);
            yield return new WaitForSeconds(0.5f * animationTime);
        }
        else {
            yield return new WaitForSeconds(0.5f * animationTime);
            virtualCardToRotate.transform.rotation = Quaternion.Euler(new Vector3(virtualCardToRotate.transform.rotation.eulerAngles.x, 0f, virtualCardToRotate.transform.rotation.eulerAngles.z));
        }
        backImageGroup.alpha = 1f;
        valueImageGroup.alpha = 0f;
    }
}
