/*
 * Maps each celebrity enum value to display text: a name, a hashtag and a Twitter handle. A static
 * dictionary, filled once when the class is first used, holds one CelebrityInfo for every member
 * except NONE, and GetCelebrityInfo reads from it. An id without an entry gets a fresh
 * CelebrityInfo whose three strings are built from the member's own name, so callers always
 * receive a non-null object. Listed entries are shared: each lookup of the same listed id returns
 * the same instance, and its fields are public and writable.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds no instance state; all data lives in the static dictionary and is reached through the
/// static lookup.
/// </summary>
public class CelebrityDb
{
	/// <summary>
	/// Members after NONE take implicit values counting up from 1 in declaration order, so
	/// inserting or reordering members shifts the number of every later one, and anything stored as
	/// the number would then point at a different member.
	/// </summary>
	public enum CelebrityId
	{
		NONE=0,
		DEEPIKAPADUKONE,
		SALMANKHAN,
		SHAHRUKHKHAN,
		PRIYANKACHOPRA,
		HRITHIKROSHAN,
		KATRINAKAIF,
		KAREENAKAPOOR,
		AAMIRKHAN,
		SAIFALIKHAN,
		AISHWARYARAI,
		AKSHAYKUMAR,
		AMITABHBHACHAN,
		DHARMENDRA,
		HEMAMALINI,
		RANBIRKAPOOR,
		RISHIKAPOOR,
		ALIABHATT,
		SHAHIDKAPOOR,
		SUNNYLEONE,
		SONAKSHISINHA,
		ANUSHKASHARMA,
		VARUNDHAWAN,
		RANVEERSINGH,
		ARJUNKAPOOR,
		ALLUARJUN,
		DHANUSH,
		ILEANA,
		KAJALAGGARWAL,
		KAMALHAASAN,
		MAHESHBABU,
		PAWANKALYAN,
		RAJNIKANTH,
		SHRIYASARAN,
		SHRUTIHAASAN,
		TAMANNABHATIA,
		VIAJYCHANDRASHEKHAR,
		ASIN,
		ANUSHKASHETTY,
		GENELIADSOUZA,
		HANSIKAMOTWANI,
		TRISHAKRISHNAN,
		PRABHAS,
		ALIASGAR,
		KAPILSHARMA,
		UPASANASINGH,
		SUNILGROVER,
		BHARTISINGH,
		SUDHESHLEHRI,
		JOHNYLEVER,
		RAJPALYADAV,
		PARESHRAWAL,
		KIKU
	}
	
	/// <summary>
	/// Fields are public and mutable, and no constructor checks its strings, so null or empty
	/// values pass through unchanged.
	/// </summary>
	public class CelebrityInfo
	{
		public CelebrityId id;
		public string celebrityName;
		public string celebrityTwitter;
		public string celebrityHashTag;
		
		public CelebrityInfo(CelebrityId id) : this(id,id.ToString(),"#"+id.ToString(), "@" + id.ToString())
		{
		}
		
		/// <summary>
		/// Argument order is name, hashtag, twitter, while the fields list twitter before hashtag;
		/// the table below follows the argument order.
		/// </summary>
		public CelebrityInfo(CelebrityId id, string name, string hashtag, string twitter)
		{
			this.id = id;
			this.celebrityName = name;
			this.celebrityHashTag = hashtag;
			this.celebrityTwitter = twitter;
		}
	}
	
	/// <summary>
	/// Built by a collection initializer, which calls Add once per entry, so a repeated key throws
	/// while static fields are initialized and the class becomes unusable. Each key should equal
	/// the id passed inside its CelebrityInfo; nothing checks that the two agree.
	/// </summary>
	static Dictionary<CelebrityId,CelebrityInfo> celebInfoDb = new Dictionary<CelebrityId, CelebrityInfo>
	{
		{ CelebrityId.DEEPIKAPADUKONE, new CelebrityInfo(CelebrityId.DEEPIKAPADUKONE,"Deepika Padukone","#DeepikaPadukone","@deepikapadukone") },   		
		{ CelebrityId.SALMANKHAN, new CelebrityInfo(CelebrityId.SALMANKHAN,"Salman Khan","#SalmanKhan","@BeingSalmanKhan") },
		{ CelebrityId.SHAHRUKHKHAN, new CelebrityInfo(CelebrityId.SHAHRUKHKHAN,"Shahrukh Khan","#ShahrukhKhan","@iamsrk") },   		
		{ CelebrityId.PRIYANKACHOPRA, new CelebrityInfo(CelebrityId.PRIYANKACHOPRA,"Priyanka Chopra","#PriyankaChopra","@priyankachopra") },   		
		{ CelebrityId.HRITHIKROSHAN, new CelebrityInfo(CelebrityId.HRITHIKROSHAN,"Hrithik Roshan","#HrithikRoshan","@iHrithik") },   		
		{ CelebrityId.KATRINAKAIF, new CelebrityInfo(CelebrityId.KATRINAKAIF,"Katrina Kaif","#KatrinaKaif","@_KatrinaKaif_") },   		
		{ CelebrityId.KAREENAKAPOOR, new CelebrityInfo(CelebrityId.KAREENAKAPOOR,"Kareena Kapoor","#KareenaKapoor","@KareenaOnline") },   		
		{ CelebrityId.AAMIRKHAN, new CelebrityInfo(CelebrityId.AAMIRKHAN,"Aamir Khan","#AamirKhan","@aamir_khan") },   		
		{ CelebrityId.SAIFALIKHAN, new CelebrityInfo(CelebrityId.SAIFALIKHAN,"Saif Ali Khan","#SaifAliKhan","@SaifOnline") },   		
		{ CelebrityId.AISHWARYARAI, new CelebrityInfo(CelebrityId.AISHWARYARAI,"Aishwarya Rai","#AishwaryaRai","@AishwaryaRaiWeb") },   		
		{ CelebrityId.AKSHAYKUMAR, new CelebrityInfo(CelebrityId.AKSHAYKUMAR,"Akshay Kumar","#AkshayKumar","@akshaykumar") },   		
		{ CelebrityId.AMITABHBHACHAN, new CelebrityInfo(CelebrityId.AMITABHBHACHAN,"Amitabh Bhachan","#AmitabhBhachan","@SrBachchan") },   		
		{ CelebrityId.DHARMENDRA, new CelebrityInfo(CelebrityId.DHARMENDRA,"Dharmendra","#Dharmendra","#Dharmendra") },   		
		{ CelebrityId.HEMAMALINI, new CelebrityInfo(CelebrityId.HEMAMALINI,"Hema Malini","#HemaMalini","@dreamgirlhema") },   		
		{ CelebrityId.RANBIRKAPOOR, new CelebrityInfo(CelebrityId.RANBIRKAPOOR,"Ranbir Kapoor","#RanbirKapoor","@RanbirKapoorFC") },   		
		{ CelebrityId.RISHIKAPOOR, new CelebrityInfo(CelebrityId.RISHIKAPOOR,"Rishi Kapoor","#RishiKapoor","#RishiKapoor") },   		
		{ CelebrityId.ALIABHATT, new CelebrityInfo(CelebrityId.ALIABHATT,"Alia Bhatt","#AliaBhatt","@aliaa08") },   		
		{ CelebrityId.SHAHIDKAPOOR, new CelebrityInfo(CelebrityId.SHAHIDKAPOOR,"Shahid Kapoor","#ShahidKapoor","@shahidkapoor") },   		
		{ CelebrityId.SUNNYLEONE, new CelebrityInfo(CelebrityId.SUNNYLEONE,"Sunny Leone","#SunnyLeone","@SunnyLeone") },   		
		{ CelebrityId.SONAKSHISINHA, new CelebrityInfo(CelebrityId.SONAKSHISINHA,"Sonakshi Sinha","#SonakshiSinha","@sonakshisinha") },   		
		{ CelebrityId.ANUSHKASHARMA, new CelebrityInfo(CelebrityId.ANUSHKASHARMA,"Anushka Sharma","#AnushkaSharma","@AnushkaSharma") },   		
		{ CelebrityId.VARUNDHAWAN, new CelebrityInfo(CelebrityId.VARUNDHAWAN,"Varun Dhawan","#VarunDhawan","@Varun_dvn") },   		
		{ CelebrityId.RANVEERSINGH, new CelebrityInfo(CelebrityId.RANVEERSINGH,"Ranveer Singh","#RanveerSingh","@RanveerOfficial") },   		
		{ CelebrityId.ARJUNKAPOOR, new CelebrityInfo(CelebrityId.ARJUNKAPOOR,"Arjun Kapoor","#ArjunKapoor","@arjunk26") },   		
		{ CelebrityId.ALLUARJUN, new CelebrityInfo(CelebrityId.ALLUARJUN,"Allu Arjun","#AlluArjun","@AlluArjunAdicts") },   		
		{ CelebrityId.DHANUSH, new CelebrityInfo(CelebrityId.DHANUSH,"Dhanush","#DhanushKRaja","@dhanushkraja") },   		
		{ CelebrityId.ILEANA, new CelebrityInfo(CelebrityId.ILEANA,"Ileana","#IAmIleanaDCruzFC","@Ileana_Official") },   		
		{ CelebrityId.KAJALAGGARWAL, new CelebrityInfo(CelebrityId.KAJALAGGARWAL,"Kajal Aggarwal","#KajalAggarwal","@ImKajalAggarwal") },   		
		{ CelebrityId.KAMALHAASAN, new CelebrityInfo(CelebrityId.KAMALHAASAN,"Kamal Haasan","#KamalHasan","@KamalHaasarFC") },   		
		{ CelebrityId.MAHESHBABU, new CelebrityInfo(CelebrityId.MAHESHBABU,"Mahesh Babu","#MaheshBabu","@urstrulyMahesh") },   		
		{ CelebrityId.PAWANKALYAN, new CelebrityInfo(CelebrityId.PAWANKALYAN,"Pawan Kalyan","#PawanKalyan","@PawanKalyan") },   		
		{ CelebrityId.RAJNIKANTH, new CelebrityInfo(CelebrityId.RAJNIKANTH,"Rajnikanth","#Rajinikanth","@SuperStarRajnii") },   		
		{ CelebrityId.SHRIYASARAN, new CelebrityInfo(CelebrityId.SHRIYASARAN,"Shriya Saran","#ShriyaSaran","@shriya1109") },   		
		{ CelebrityId.SHRUTIHAASAN, new CelebrityInfo(CelebrityId.SHRUTIHAASAN,"Shruti Haasan","#ShrutiHaasan","@shrutihaasan") },   		
		{ CelebrityId.TAMANNABHATIA, new CelebrityInfo(CelebrityId.TAMANNABHATIA,"Tamanna Bhatia","#TamannaBhatia","@tamannaahspeaks") },   		
		{ CelebrityId.VIAJYCHANDRASHEKHAR, new CelebrityInfo(CelebrityId.VIAJYCHANDRASHEKHAR,"Vijay Chandrashekhar","#VijayChandrashekhar","@i_am_actorvijay") },   		
		{ CelebrityId.ASIN, new CelebrityInfo(CelebrityId.ASIN,"Asin","#Asin","@AsinThottumkal_") },   		
		{ CelebrityId.ANUSHKASHETTY, new CelebrityInfo(CelebrityId.ANUSHKASHETTY,"Anushka Shetty","#AnushkaShetty","@_anushkashetty") },   		
		{ CelebrityId.GENELIADSOUZA, new CelebrityInfo(CelebrityId.GENELIADSOUZA,"Genelia DSouza","#Genelia","@geneliad") },   		
		{ CelebrityId.HANSIKAMOTWANI, new CelebrityInfo(CelebrityId.HANSIKAMOTWANI,"Hansika Motwani","#HansikaMotwani","@ihansika") },   		
		{ CelebrityId.TRISHAKRISHNAN, new CelebrityInfo(CelebrityId.TRISHAKRISHNAN,"Trisha Krishnan","#TrishaKrishnan","@trishtrashers") },   		
		{ CelebrityId.PRABHAS, new CelebrityInfo(CelebrityId.PRABHAS,"Prabhas","#Prabhas","@prabhasraju") },   		
		{ CelebrityId.ALIASGAR, new CelebrityInfo(CelebrityId.ALIASGAR,"Ali Asgar","#AliAsgar","@kingaliasgar") },   		
		{ CelebrityId.KAPILSHARMA, new CelebrityInfo(CelebrityId.KAPILSHARMA,"Kapil Sharma","#KapilSharma","@KapilSharmaK9") },   		
		{ CelebrityId.UPASANASINGH, new CelebrityInfo(CelebrityId.UPASANASINGH,"Upasana Singh","#UpasanaSingh","@UpasanaJii") },   		
		{ CelebrityId.SUNILGROVER, new CelebrityInfo(CelebrityId.SUNILGROVER,"Sunil Grover","#SunilGrover","@WhoSunilGrover") },   		
		{ CelebrityId.BHARTISINGH, new CelebrityInfo(CelebrityId.BHARTISINGH,"Bharti Singh","#Bharti","@bharti_lalli") },   		
		{ CelebrityId.SUDHESHLEHRI, new CelebrityInfo(CelebrityId.SUDHESHLEHRI,"Sudhesh Lehri","#SudeshLehri","@SudeshLehri_") },   		
		{ CelebrityId.JOHNYLEVER, new CelebrityInfo(CelebrityId.JOHNYLEVER,"Johnny Lever","#JohnnyLever","@JohniLever") },   		
		{ CelebrityId.RAJPALYADAV, new CelebrityInfo(CelebrityId.RAJPALYADAV,"Rajpal Yadav","#RajpalYadav","@rajpalyadav1") },   		
		{ CelebrityId.PARESHRAWAL, new CelebrityInfo(CelebrityId.PARESHRAWAL,"Paresh Rawal","#PareshRawal","@SirPareshRawal") },   		
		{ CelebrityId.KIKU, new CelebrityInfo(CelebrityId.KIKU,"Kiku","#Kiku","@kikusharda") }
	};
	
	/// <summary>
	/// Returns the stored entry when present, otherwise a new object that is not added to the
	/// dictionary, so two lookups of an unlisted id give different instances.
	/// </summary>
	public static CelebrityInfo GetCelebrityInfo(CelebrityId id)
	{
		// Checking first avoids the KeyNotFoundException the indexer throws for a missing key.
		if (celebInfoDb.ContainsKey(id))
		{
			return celebInfoDb[id];
		}
		// Since every member except NONE is listed, only NONE or an integer cast to the enum that
		// names no member reaches this line.
		return new CelebrityInfo(id);
	}
	
}
