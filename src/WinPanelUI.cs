/*
 * Runs a pick-one-card lottery. Initialize picks a random winning card and sprites and resets
 * every card. A card click reaches RevealMe, which locks all cards, records a win or loss, and
 * flips the picked card at once and the others after a delay. SelectedCardFlip awards coins,
 * closes the card and presses the close button. OnDisable may then offer a lottery purchase or an
 * interstitial.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Welrinor;
using UnityEngine.UI;

public class WinPanelUI : MonoBehaviour {

    private const float FLIP_OPEN = 1.2f;

    private const float FLIP_CLOSE = 0.8f;

    private const float SHOW_COIN_DELAY = 3f;

    private const float COIN_MOVE_DELAY = 1f;

    private const float HIDE_ACTIVE_CARD = 3f;

    private const float CLOSE_ANIMATION_DELAY = 1f;

    private const float SHOW_DEAD_CARD = 1f;

    private const float HIDE_DEAD_CARD = 2.2f;

    [SerializeField]
    CardUI[] cards;

    [SerializeField]
    Sprite[] cardBackBgSprites;

    [SerializeField]
    Sprite[] hitStarSprite;

    [SerializeField]
    Sprite[] flopStarSprite;

    [SerializeField]
    Button myCloseButton;

    public CoinsUI coinsUIPrefab;

    /// <summary>
    /// Win count posted as the score. Initialize does not reset it, so it grows across rounds.
    /// </summary>
    int sessionQueenCount;

    int hitBonus;

    int missBonus;

    int winningCardIndex;

    bool iWin;

    [SerializeField]
    CoinsUI winCoinUI;

    [SerializeField]
    Image winnerIcon;

    /// <summary>
    /// Set by a pick and cleared when the lottery offer is shown, so the offer is only considered
    /// after a pick.
    /// </summary>
    bool canShowBuyLotteryDialog;

    void PostScore(long score) {
        if (WelrinorSingleton<LoginManager>.Instance.IsConnected) {
            SA_Singleton<UM_GameServiceManager>.instance.SubmitScore("lottery.longestrun", score);
        }
    }

    public void RevealMe(CardUI me) {
        for (int i = 0; i < cards.Length; i++) {
            var card = cards[i];
            card.AnimationStarting();
            if (me == card) {
                canShowBuyLotteryDialog = true;
                // SelectedCardFlip reads iWin again three seconds later to choose between hitBonus
                // and missBonus.
                iWin = i == winningCardIndex;
                if (iWin) {
                    sessionQueenCount++;
                    // Ten or more wins call Aashiq and three to nine call Romeo. For example, the
                    // third win calls Romeo.
                    if (sessionQueenCount >= 10) {
                        WelrinorSingleton<AchievementManager>.Instance.Aashiq();
                    } else if (sessionQueenCount >= 3) {
                        WelrinorSingleton<AchievementManager>.Instance.Romeo();
                    }
                    GoogleAnalytics.Client.SendEventHit("Lottery", "Win", string.Empty, sessionQueenCount);
                } else {
                    GoogleAnalytics.Client.SendEventHit("Lottery", "Lose", string.Empty, sessionQueenCount);
                }
                StartCoroutine(SelectedCardFlip(card));
                me.PlayAnim(iWin);
                PostScore(sessionQueenCount);
            } else {
                StartCoroutine(RejectedCarFlip(card));
            }
        }
        if (iWin) {
            WelrinorSingletonSafe<AudioManager>.Instance.LotteryCardHit();
        } else {
            WelrinorSingletonSafe<AudioManager>.Instance.LotteryCardMiss();
        }
    }

    /// <summary>
    /// Flips the other cards: wait 1 second, open over 1.2 seconds, then begin closing at 3.2
    /// seconds over 0.8 seconds.
    /// </summary>
    IEnumerator RejectedCarFlip(CardUI cardUI) {
        yield return new WaitForSeconds(SHOW_DEAD_CARD);
        cardUI.FlipOpen(FLIP_OPEN);
        yield return new WaitForSeconds(HIDE_DEAD_CARD);
        cardUI.FlipClose(FLIP_CLOSE);
    }

    /// <summary>
    /// The picked card opens at once. Coins are added at 3 seconds, the card closes at 6 seconds
    /// and the close button is invoked at 7 seconds.
    /// </summary>
    IEnumerator SelectedCardFlip(CardUI cardUI) {
        cardUI.FlipOpen(FLIP_OPEN);
        yield return new WaitForSeconds(SHOW_COIN_DELAY);
        int bonus = iWin ? hitBonus : missBonus;
        if (WelrinorSingletonScene<GlobalCoinsUI>.HasInstance) {
            WelrinorSingletonScene<GlobalCoinsUI>.Instance.AddCoins(cardUI.bonusSpawn.position, bonus, WelrinorSingletonScene<SaleManager>.Instance.GetBonusSaleValue(bonus), 0f, 2f, 0f, 1.25f);
        }
        yield return new WaitForSeconds(HIDE_ACTIVE_CARD);
        cardUI.FlipClose(FLIP_CLOSE);
        yield return new WaitForSeconds(CLOSE_ANIMATION_DELAY);
        myCloseButton.onClick.Invoke();
    }

    public void Initialize(int hitBonus, int missBonus) {
        this.gameObject.SetActive(true);
        this.hitBonus = hitBonus;
        this.missBonus = missBonus;
        this.iWin = false;
        winCoinUI.Set(hitBonus);
        Sprite starSprite1 = WelrinorRandom.pickRandom(hitStarSprite);
        Sprite starSprite2 = WelrinorRandom.pickRandom(flopStarSprite);
        Sprite backBgSprite = WelrinorRandom.pickRandom(cardBackBgSprites);
        winnerIcon.sprite = starSprite1;
        // Random.Range with int bounds excludes the maximum, so with three cards the index is 0, 1
        // or 2.
        winningCardIndex = Random.Range(0, cards.Length);
        for (int i = 0; i < cards.Length; i++) {
            // Every card shares one back. Only the winning card gets the hit star, which is also
            // shown as winnerIcon.
            cards[i].Initialize(backBgSprite, i == winningCardIndex ? starSprite1 : starSprite2);
        }
    }

    void OnEnable() {
        if (WelrinorSingletonScene<HelpPanelUI>.HasInstance) {
            WelrinorSingletonScene<HelpPanelUI>.Instance.LotteryPlaneHelp();
        }
    }

    void OnDisable() {
        if (WelrinorSingletonScene<HelpPanelUI>.HasInstance) {
            WelrinorSingletonScene<HelpPanelUI>.Instance.FreeCoinsFinished();
        }
        if (WelrinorSingletonSafe<LocalAnalytics>.HasInstance) {
            // The offer needs a pick this round, a 50 percent roll, more than 5 sessions and a
            // lottery still Locked. Otherwise an interstitial needs the LOTTERY threshold and over
            // 30 seconds of play this session.
            if (canShowBuyLotteryDialog && WelrinorRandom.getRandomWeightageBool(50f) && WelrinorSingletonSafe<LocalAnalytics>.Instance.GetAppSessionCount() > 5 && WelrinorSingleton<DeewanaLotteryManager>.Instance.DeewanaLottery == DeewanaLotteryManager.DeewanaLotteryState.Locked) {
                WelrinorSingleton<BuyDialog>.Instance.AddLotteryDialog(true, null, null);
                canShowBuyLotteryDialog = false;
            } else if (WelrinorSingleton<ConfigDownloader>.HasInstance) {
                if (ConfigDownloader.Config.Advertisements.CanShowInterstitial(ConfigDownloader.Config.Advertisements.INTERSTITIAL_THRESHOLD.LOTTERY)
                    && WelrinorSingletonSafe<LocalAnalytics>.Instance.GetSessionPlayTimeInSeconds() > 30f) {
                    WelrinorSingletonSafe<AdvManager>.Instance.ShowInterstitial(0.5f);
                }
            }
        }
    }
}
