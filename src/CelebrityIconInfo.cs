/// <summary>
/// Serializable record for one celebrity icon, pairing a string id and image name with a celebrity
/// enum value, a price tier and a display name.
/// </summary>
[System.Serializable]
public class CelebrityIconInfo
{
	public string id;
	public string celebrityImageName;
	public CelebrityDb.CelebrityId celebrityId;
	public PriceCategory price;
	
	public string publicName; // This is the human name
	
	public override string ToString ()
	{
		return string.Format ("[CelebrityIconInfo] Id:{0}, ImageName:{1}, CelebrityId:{2}, Price:{3}, PublicName:{4}", id, celebrityImageName, celebrityId, price, publicName);
	}
	
	public enum PriceCategory
	{
		NONE = 0,
		FREE,
		BRONZE,
		SILVER,
		GOLD
	}
	
	public CelebrityIconInfo()
	{
	}
}
