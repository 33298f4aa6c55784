namespace DataBaseLib
{
	/// <summary>
	/// The numbers are not in declaration order: RuIos is 3 while EnBigfish is 2, and each language
	/// has two values, 2n-1 for Bigfish and 2n for Ios, except Ru and En. Stored values depend on
	/// these exact numbers, so members must not be renumbered.
	/// </summary>
	public enum Language
	{
		RuBigfish = 1,//using bigfish api	
		RuIos = 3, //Russion language	
		EnBigfish = 2,//using bigfish api	
		EnIos = 4,//English language	
		JpBigfish = 5,//using bigfish api	
		JpIos = 6,//Japanese language	
		DeBigfish = 7,//using bigfish api	
		DeIos = 8,//Deutsche language	
		EsBigfish = 9,//using bigfish api
		EsIos = 10,//Spanish language
		FrBigfish = 11,//using bigfish api	
		FrIos = 12,//Français language	
		ItBigfish = 13,//using bigfish api	
		ItIos = 14,//Italiano language	
		NlBigfish = 15,//using bigfish api	
		NlIos = 16,//nederlands language	
		PtBrBigfish = 17,//using bigfish api	
		PtBrIos = 18,//Portuguese(Brasil) language	
	}
}
