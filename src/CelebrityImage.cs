/*
 * A celebrity cut-out placed on the photo. Initialize fills its image and ids. The delete and flip
 * modes tint the image to show which action is pending, and leaving either mode returns the tint
 * to white.
 */
using UnityEngine;
using Welrinor;
using UnityEngine.UI;

public class CelebrityImage : MonoBehaviour
{
	public Image fullImage;
    public string iconId { get; private set; }

	CelebrityDb.CelebrityId celebrityId;
	/// <summary>
	/// Red tint for delete mode. flipColor below is a greyish blue for flip mode.
	/// </summary>
	Color deleteColor = new UnityEngine.Color(.7058824f, .09803922f, .02745098f, 1);
	Color flipColor = new UnityEngine.Color(.39215687f, .39215687f, .5882353f, 1);
    /// <summary>
    /// On any failure the cut-out's GameObject is destroyed and its fields stay unset.
    /// </summary>
    public void Initialize(CelebrityIconInfo celebrityIconInfo, Sprite fullImageSprite) {
        if(celebrityIconInfo == null) {
            BadError("CelebrityIconInfo is null.");
            return;
        }

       
        if (string.IsNullOrEmpty (celebrityIconInfo.celebrityImageName)) {
            BadError("Image name is empty: " + celebrityIconInfo);
            return;
        }

		if(fullImageSprite == null) {
			BadError("Celeb fullImageSprite is null for " + celebrityIconInfo);
			return;
		}

        if(fullImage == null) {
            BadError(" Internal error: fullImage is null: " + celebrityIconInfo);
            return;
        }

        iconId = celebrityIconInfo.id;
        fullImage.sprite = fullImageSprite;
        celebrityId = celebrityIconInfo.celebrityId;
	}

	/// <summary>
	/// Looks up the celebrity from the id stored by Initialize. Before a successful Initialize, the
	/// field still holds its default value.
	/// </summary>
	public CelebrityDb.CelebrityInfo GetCelebInfo ()
	{
		return CelebrityDb.GetCelebrityInfo(celebrityId);
	}

	/// <summary>
	/// Leaving either mode resets the tint to white, so ending one mode also clears the other's
	/// tint.
	/// </summary>
	public void DeleteMode(bool enter)
	{
		if(enter){
			fullImage.color = deleteColor;
		}else{
			fullImage.color = Color.white;
		}
	}

	public void FlipMode(bool enter)
	{
		if(enter){
			fullImage.color = flipColor;
		}else{
			fullImage.color = Color.white;
		}
	}

    void BadError(string error) {
        WelrinorLog.Error("CelebrityImage.Error:" +  error);
        // Destroys the whole cut-out, so no empty image stays in the photo.
        Destroy(gameObject);
    }
}
