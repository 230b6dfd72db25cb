// The start program's part of the Unity player: the levels that the Unity project's scenes held,
// built in code, and the player's setup (data folder, preferences file).
using System;
using System.IO;
using UnityEngine;

namespace Host
{
	public static class Levels
	{
		public const string First = "Splash";

		// Finds the folder that holds Assets/ (the repository root) from the working folder up.
		public static string FindDataRoot()
		{
			string sDir = Environment.CurrentDirectory;
			while( sDir != null && !Directory.Exists( Path.Combine( sDir, "Assets", "Resources" ) ) )
				sDir = Path.GetDirectoryName( sDir );
			return sDir ?? Environment.CurrentDirectory;
		}

		// Sets up the player: data folder, the Android preferences file of the game's package, the levels.
		public static void Setup()
		{
			System.Text.Encoding.RegisterProvider( System.Text.CodePagesEncodingProvider.Instance );
			UnityPlayer.DataRoot = FindDataRoot();
			UnityPlayer.PrefsFile = "/data/data/" + PluginManager.sPackageName_ + "/shared_prefs/" + PluginManager.sPackageName_ + ".xml";
			UnityPlayer.RegisterLevel( First, BuildSplash );
			UnityPlayer.RegisterLevel( "CPMW", BuildMain );
			UnityPlayer.RegisterLevel( "kr", BuildFishing );
		}

		static GameObject Add<T>( string sName ) where T : Component
		{
			GameObject pObj = new GameObject( sName );
			pObj.AddComponent<T>();
			return pObj;
		}

		static GameObject Child( GameObject pParent, string sName )
		{
			GameObject pObj = new GameObject( sName );
			pObj.transform.parent = pParent.transform;
			return pObj;
		}

		// A blank picture named after the effect, over the upper screen, so `screen` shows it while it plays.
		static void Effect( GameObject pEffects, string sName )
		{
			TextureAnimation pAni = Child( pEffects, sName ).AddComponent<TextureAnimation>();
			Texture2D pTex = new Texture2D( 1, 1 );
			pTex.name = sName;
			pAni.pTextures_ = new Texture2D[] { pTex };
			pAni.cRect_ = new Rect( 0, 200, 640, 200 );
		}

		static void BuildSplash()
		{
			Add<SplashScreen>( "SplashScreen" );
		}

		// "CPMW": the long-lived managers (DataManager before GUIManager: GUIManager's Awake loads through it).
		static void BuildMain()
		{
			Add<PluginManager>( "PluginManager" );
			Add<DataManager>( "DataManager" );
			Add<XMLManager>( "XMLManager" );
			Add<RecordManager>( "RecordManager" );
			Add<GUIManager>( "GUIManager" );
			Add<SceneManager>( "SceneManager" );
			Add<LoadingManager>( "LoadingManager" );
			Add<RequestManager>( "RequestManager" );
			Add<StatManager>( "StatManager" );
			Add<MailManager>( "MailManager" );
			Add<PlayerManager>( "PlayerManager" );
			Add<FishingManager>( "FishingManager" );
			GameObject pCharacter = new GameObject( "CharacterManager" );
			Child( pCharacter, "CharacterCamera" ).AddComponent<Camera>();
			pCharacter.AddComponent<CharacterManager>();
			new GameObject( "FriendCharacterCamera" ).AddComponent<Camera>();
			new GameObject( "BG" ).AddComponent<Renderer>();
			Add<BGMManager>( "BGMManager" );
			Add<SFXManager>( "SFXManager" );
			Add<ConfigManager>( "ConfigManager" );
			Add<FishbookManager>( "FishbookManager" );
			Add<FriendManager>( "FriendManager" );
			Add<QuestManager>( "QuestManager" );
			Add<RallyManager>( "RallyManager" );
			Add<RankingManager>( "RankingManager" );
		}

		// "kr": the fishing level that every area uses.
		static void BuildFishing()
		{
			new GameObject( "MainLight" ).AddComponent<Light>();
			GameObject pWater = new GameObject( "Water" );
			pWater.AddComponent<Renderer>();
			pWater.AddComponent<Water>();
			Add<LightManager>( "LightManager" );
			// The effects whose end the game waits for (the bite, the tutorial rage warnings): blank
			// one-second texture animations under EffectManager, which collects its children in Awake.
			GameObject pEffects = new GameObject( "EffectManager" );
			foreach( string sBite in new string[] { "new1_", "new2_", "normal_", "big_", "huge_", "giant_" } )
				foreach( string sColor in new string[] { "yellow", "red", "purple" } )
					Effect( pEffects, "bite_" + sBite + sColor );
			foreach( string sRage in new string[] { "rage_warning", "rage2_warning", "rage3_warning", "rage4_warning" } )
				Effect( pEffects, sRage );
			pEffects.AddComponent<EffectManager>();
			GameObject pCamera = new GameObject( "CameraManager" );
			Child( pCamera, "FishCamera" ).AddComponent<Camera>();
			pCamera.AddComponent<Camera>();
			pCamera.AddComponent<CameraManager>();
			Add<CurrRod>( "CurrRod" );
			Add<RodTransformRef>( "RodTransformRef" );
			GameObject pBait = new GameObject( "CurrBait" );
			Child( pBait, "Float" ).AddComponent<Renderer>();
			pBait.AddComponent<CurrBait>();
			GameObject pFishGroup = new GameObject( "FishGroup" );
			Child( pFishGroup, "FishGroup_point_new" ).AddComponent<ParticleSystem>();
			Child( pFishGroup, "FishGourp_point_back" ).AddComponent<ParticleSystem>();
			pFishGroup.AddComponent<ParticleSystem>();
			pFishGroup.AddComponent<FishGroup>();
			GameObject pBoat = new GameObject( "Boat" );
			pBoat.AddComponent<Boat>().pCamera_ = pCamera.transform;
			// Rain and Snow are particle effects.
			GameObject pRain = Add<Renderer>( "Rain" );
			pRain.AddComponent<ParticleSystem>();
			pRain.AddComponent<Rain>();
			GameObject pSnow = Add<Renderer>( "Snow" );
			pSnow.AddComponent<ParticleSystem>();
			pSnow.AddComponent<Snow>();
		}
	}
}
