using System.Collections.Generic;
using UnityEngine;

public static class ProductManager
{
	public struct ProductOptions
	{
		public string ElravoFlowTechnicalID;
		public string DefineSymbol;
		public string ElravoGamedataFile;
		public string ResourcesPath;
		public string VideoPath;
		public string SAVEGAME_ABBREVIATION;
		public string StoryCompletedPlayerPrefsKey;

		public int GamedayCount;
		public long LastGameState;

		public string ProductName;
		public uint AppID;
		public string[] SplashIcons;
	}

	public static readonly ProductOptions KEEPING_AN_EYE = new ProductOptions () 
	{
		DefineSymbol = "",
		ElravoFlowTechnicalID = "GAMECONTENT_FLOWS",
		ElravoGamedataFile = "gamedata",
		ResourcesPath = "Assets/Resources_Eye",
		VideoPath = "Eye",
		SAVEGAME_ABBREVIATION = ".osg",
		StoryCompletedPlayerPrefsKey = "STORY_COMPLETE",
		GamedayCount = 5,
		LastGameState = 3756324982L,
		ProductName = "Orwell",
		AppID = 491950,
		SplashIcons = new []{
			"Orwell_Logo_1024",
			"Orwell_Logo_512",
			"Orwell_Logo_256",
			"Orwell_Logo_128",
			"Orwell_Logo_64",
			"Orwell_Logo_32",
			"Orwell_Logo_16"
		}
	};

	public static readonly ProductOptions IGNORANCE = new ProductOptions () 
	{
		DefineSymbol = "DLC",
		ElravoFlowTechnicalID = "GAMECONTENT_FLOWS_IGNORANCE",
		ElravoGamedataFile = "gamedata_ignorance",
		ResourcesPath = "Assets/Resources_Ignorance",
		VideoPath = "Ignorance",
		SAVEGAME_ABBREVIATION = ".isg",
		StoryCompletedPlayerPrefsKey = "STORY_COMPLETE_IGNORANCE",
		GamedayCount = 3,
		LastGameState = 3888769056L,
		ProductName = "Orwell Ignorance",
		AppID = 633060,
		SplashIcons = new []{
			"Orwell_Logo_Ignorance_1024",
			"Orwell_Logo_Ignorance_512",
			"Orwell_Logo_Ignorance_256",
			"Orwell_Logo_Ignorance_128",
			"Orwell_Logo_Ignorance_64",
			"Orwell_Logo_Ignorance_32",
			"Orwell_Logo_Ignorance_16"
		}
	};

	public static ProductOptions CurrentProduct
	{
		get 
		{ 
			if(IsIgnorance)
			{
				return IGNORANCE;
			}
			return KEEPING_AN_EYE;
		}
	}

	public static ProductOptions[] OtherProducts
	{
		get
		{
			if(IsIgnorance)
			{
				return new ProductOptions[] { KEEPING_AN_EYE };
			}
			return new ProductOptions[] { IGNORANCE };
		}
	}

	public static ProductOptions[] AllProducts
	{
		get 
		{
			List<ProductOptions> result = new List<ProductOptions> ();
			result.Add ( CurrentProduct );
			result.AddRange ( OtherProducts );
			return result.ToArray ();
		}
	}

	public static bool IsIgnorance 
	{
		get 
		{ 
#if DLC
			return true;
#else
			return false;
#endif
		} 
	}

	public static bool IsKeepingAnEye
	{
		get
		{
#if DLC
			return false;
#else
			return true;
#endif
		}
	}
}
