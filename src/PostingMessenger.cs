/*
 * Composes the text for sharing a selfie, built from the celebrities whose CelebrityImage
 * components sit under celebrityPanel. Start creates the list, RefreshActiveCelebInfoList refills
 * it and sends analytics, and GetMessage then picks a random template by how many distinct
 * celebrities are present, unlocking achievements on the way, and appends the game link from the
 * downloaded config. The message mode decides whether each celebrity appears by Twitter handle,
 * hashtag or plain name.
 */
using UnityEngine;
using System.Collections.Generic;
using Welrinor;

public class PostingMessenger : WelrinorSingletonScene<PostingMessenger>
{

    const string GAME_TAG = "#BollywoodSelfie";
    public enum MessageMode
    {
        FACEBOOK,
        TWITTER,
        GENERAL,
    }

    public GameObject celebrityPanel;
	/// <summary>
	/// Created in Start, so RefreshActiveCelebInfoList and GetMessage depend on Start having run.
	/// </summary>
	private List<CelebrityDb.CelebrityInfo> activeCelebList;

	public void RefreshActiveCelebInfoList()
	{
		// Refilled from scratch each call, so celebrities no longer on the panel drop out.
		activeCelebList.Clear();

		CelebrityImage[] celebArray = celebrityPanel.gameObject.GetComponentsInChildren<CelebrityImage>();
        foreach (var c in celebArray)
		{
			// Each celebrity is listed once, but the analytics below fire for every image, so two
			// images of one celebrity send two events.
			if (!activeCelebList.Contains(c.GetCelebInfo()))
			{
				activeCelebList.Add(c.GetCelebInfo());
			}

			GoogleAnalytics.Client.SendEventHit("CelebIcon", "Selfie", c.iconId);
			Welrinor.WelrinorSingleton<RemoteAnalytics>.Instance.TrackCelebrity(RemoteAnalytics.CelebrityAction.SELFIE,c);
		}
	}
	
	public string GetMessage(PostingMessenger.MessageMode mode)
	{
        return string.Format("{0} . Download - {1}", GetMessageNoLink(mode), Welrinor.ConfigDownloader.Config.GameUrl);
    }

    string GetMessageNoLink(PostingMessenger.MessageMode mode)
    {
		//Remove duplicates
		List<CelebrityDb.CelebrityInfo> actualCelebList = new List<CelebrityDb.CelebrityInfo>();
		// Repeats the duplicate filter, so the count below counts distinct celebrities.
		foreach (var c in activeCelebList)
		{
			if (!actualCelebList.Contains(c))
			{
				actualCelebList.Add(c);
			}
		}

		// Achievements are granted as a side effect every time a message is built: one of four
		// specific celebrities alone unlocks its own, two or more unlock MultiStarrer, and none
		// unlocks nothing.
		if (actualCelebList.Count == 1)
		{
            if(actualCelebList[0].id == CelebrityDb.CelebrityId.PRIYANKACHOPRA)
            {
                Welrinor.WelrinorSingleton<AchievementManager>.Instance.PriyankaChopra();
            }

            else if(actualCelebList[0].id == CelebrityDb.CelebrityId.DEEPIKAPADUKONE)
            {
                Welrinor.WelrinorSingleton<AchievementManager>.Instance.DeepikaPadukone();
            }

            else if(actualCelebList[0].id == CelebrityDb.CelebrityId.SHAHRUKHKHAN)
            {
                Welrinor.WelrinorSingleton<AchievementManager>.Instance.ShahrukhKhan();
            }

            else if(actualCelebList[0].id == CelebrityDb.CelebrityId.SALMANKHAN)
            {
                Welrinor.WelrinorSingleton<AchievementManager>.Instance.SalmanKhan();
            }

			return SingleCelebMovie(mode, actualCelebList[0]);
		}
		else if (actualCelebList.Count >= 2)
		{

            Welrinor.WelrinorSingleton<AchievementManager>.Instance.MultiStarrer();

			return MultiCelebMovie(mode, actualCelebList);
		}
		// An empty list gets one of four generic lines with no names.
		return CelebLessMovie();
	}

	string CelebLessMovie()
	{
		return Welrinor.WelrinorRandom.pickRandom<string>
		(
			string.Format("I love {0}.. ", GAME_TAG),
			string.Format("I am going crazy about {0}", GAME_TAG),
			string.Format("My dream come true in {0}", GAME_TAG),
			string.Format("I am going to meet all my favourite stars in {0}", GAME_TAG)
		);
	}
	//celebstring depends on the message mode
	string SingleCelebMovie(PostingMessenger.MessageMode mode, CelebrityDb.CelebrityInfo celeb)
	{
		// GetCelebName runs for every template before one is picked.
		return Welrinor.WelrinorRandom.pickRandom<string>
		(
			string.Format("When I met {0} in {1}, it was so much fun.. ",  GetCelebName(mode, celeb), GAME_TAG),
			string.Format("{0}, we look so good together {1}", GetCelebName(mode, celeb), GAME_TAG),
			string.Format("Had a blast with {0} yesterday, loving it {1}", GetCelebName(mode, celeb), GAME_TAG),
			string.Format("I love you {0} {1}", GetCelebName(mode, celeb), GAME_TAG),
			string.Format("Oh my god, {0} have asked me for a date tonight {1}", GetCelebName(mode, celeb), GAME_TAG)
		);
	}

	string MultiCelebMovie(PostingMessenger.MessageMode mode, List<CelebrityDb.CelebrityInfo> celebList)
	{
		return Welrinor.WelrinorRandom.pickRandom<string>
		(
			string.Format("Blockbuster with {0} in {1} ..", GetCelebNames(mode, celebList), GAME_TAG),
			string.Format("This is how we party with {0} in {1}", GetCelebNames(mode, celebList), GAME_TAG),
			string.Format("I'll miss you all {0} in {1}", GetCelebNames(mode, celebList), GAME_TAG),
			string.Format("We had a blast together {0} in {1}", GetCelebNames(mode, celebList), GAME_TAG),
			string.Format("My multi starrer movie with {0} in {1}", GetCelebNames(mode, celebList), GAME_TAG)
		);
	}

	string GetCelebNames(PostingMessenger.MessageMode mode, List<CelebrityDb.CelebrityInfo> celebList)
	{
		string result = string.Empty;
		foreach (var c in celebList)
		{
			// Every name, including the last, is followed by a space, so names A and B give "A B "
			// and the template reads "with A B  in".
			result +=  GetCelebName(mode, c) + " ";
		}
		return result;
	}

	string GetCelebName(PostingMessenger.MessageMode mode, CelebrityDb.CelebrityInfo celeb)
	{
		var celebName = celeb.celebrityName;
			
		// Twitter prefers the handle, while Facebook and general posts prefer the hashtag; an
		// empty value falls back to the plain name.
		switch(mode)
		{
			case PostingMessenger.MessageMode.TWITTER:

				if (!string.IsNullOrEmpty(celeb.celebrityTwitter))
				{
					celebName = celeb.celebrityTwitter;
				}	
			
			break;

			case PostingMessenger.MessageMode.FACEBOOK:
			case PostingMessenger.MessageMode.GENERAL:
				
				if (!string.IsNullOrEmpty(celeb.celebrityHashTag))
				{
					celebName = celeb.celebrityHashTag;
				}	
			
			break;
		}
		return celebName;
	}

	// Use this for initialization
    void Start()
	{
		activeCelebList = new List<CelebrityDb.CelebrityInfo>();
	}
}
