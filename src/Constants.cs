/*
 * Holds the game's shared read-only settings: ad unit ids, analytics names, promotion URLs, layer
 * indices and masks, track file paths, the short codes that stand for prefab names in track data,
 * per-world prefab paths and character id tables. Prefab names and their codes convert both ways
 * through PREFAB_TO_CODE and CODE_TO_PREFAB. A world kit key such as "!6:10" joins a category code
 * with a kit number and is then looked up in the map for one world. Static fields are built when
 * the class is first touched, and that includes the LayerMask.NameToLayer calls.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public static class Constants
{
	/** Streaming Assets
	 */
	public static readonly byte[] ENC_SALT = System.Text.Encoding.UTF8.GetBytes("PLACEHOLDER_SALT");

	/** 
	 * Ads
	 */ 
	public static readonly string AD_APP_ID				= "ca-app-pub-0000000000000000~0000000000";
	/// <summary>
	/// The three ad unit ids below name separate placements (banner, interstitial and rewarded
	/// video) under the app id that G.InitUnitySetting passes to AdsControl.Init.
	/// </summary>
	public static readonly string AD_UNIT_BANNER1			= "ca-app-pub-0000000000000000/0000000001";
	public static readonly string AD_UNIT_INTERSTITIAL1	= "ca-app-pub-0000000000000000/0000000002";
	public static readonly string AD_UNIT_VIDEO1			= "ca-app-pub-0000000000000000/0000000003";
	
	/** Game Services
	 */
	
	// leaderboard
	public static readonly string LEADERBOARD_DISTANCE_BEST = "LEADERBOARD_ID_PLACEHOLDER";
	
	/** Analytics
	 */ 
	public static readonly string ANALYTIC_EVENT_FREE_REWARD_GET		= "FREE_REWARD_GET";
	public static readonly string ANALYTIC_EVENT_CLICK_REVIEW		= "CLICK_REVIEW";
	
	/// <summary>
	/// The lowercase view, product and ad names below are separate groups from the uppercase event
	/// names above; product names share the p_ prefix and ad placements the ad_ prefix.
	/// </summary>
	public static readonly string ANALYTIC_VIEW_TITLE		= "title";
	public static readonly string ANALYTIC_VIEW_RESULT		= "result";
	public static readonly string ANALYTIC_VIEW_RESULT_SLOT	= "result_slot";
	
	public static readonly string ANALYTIC_PRODUCT_GATCHA	= "p_gatcha";
	public static readonly string ANALYTIC_PRODUCT_CONTINUE	= "p_continue";
	
	public static readonly string ANALYTIC_ADS_INTERSTITIAL		= "ad_interstitial";
	public static readonly string ANALYTIC_ADS_VIDEO_REWARD		= "ad_reward";
	public static readonly string ANALYTIC_ADS_VIDEO_MORE_REWARD	= "ad_more_reward";
	public static readonly string ANALYTIC_ADS_VIDEO_CONTINUE	= "ad_continue";

	/** Promotion
	 */
	public static readonly string PROMOTION_DATA_URI			= "https://promo.example/cj-m{0}.json";
	/// <summary>
	/// Unlike PROMOTION_DATA_URI, which G.GetPromotionURL fills through its {0} slot, this link has
	/// no format slot.
	/// </summary>
	public static readonly string PROMOTION_DEFAULT_LINK		= "http://promo-link.example/app";

	/// <summary>
	/// G.CalcDistance uses ROT45_NEG to turn a position -45 degrees about Y, which lines the
	/// direction (-1, 0, 1) up with negative X as (-1.414, 0, 0).
	/// </summary>
	public static readonly Quaternion ROT45		= Quaternion.Euler(0, 45, 0);
	public static readonly Quaternion ROT45_NEG	= Quaternion.Euler(0, -45, 0);

	/*
	 * Track Map Info
	 */
	public static readonly Vector3[] DIRECTIONS =
	{
		new Vector3(0, 0, -1),
		new Vector3(-1, 0, 0),
		new Vector3(0, 0, 1),
		new Vector3(1, 0, 0)
	};
	
	/// <summary>
	/// Index i pairs with DIRECTIONS[i], because each direction is ROTATIONS[i] applied to
	/// Vector3.back; for example, 90 degrees turns (0, 0, -1) into (-1, 0, 0). Keep both arrays in
	/// the same order.
	/// </summary>
	public static readonly Quaternion[] ROTATIONS =
	{
		Quaternion.Euler(0, 0, 0f),
		Quaternion.Euler(0, 90, 0f),
		Quaternion.Euler(0, 180, 0f),
		Quaternion.Euler(0, 270, 0f)
	};

	/*
	 * Layer Information
	 */
	public static readonly int LAYER_UI = LayerMask.NameToLayer("UI" );
	/// <summary>
	/// These are plain layer indices of the kind GameObject.layer takes, unlike the masks below.
	/// </summary>
	public static readonly int LAYER_CHAR = LayerMask.NameToLayer("Character");
	public static readonly int LAYER_IGNORE_RENDER = LayerMask.NameToLayer("IgnoreRender");
	/// <summary>
	/// A mask is 1 shifted left by the layer index, the form that physics queries take, so a layer
	/// at index 9 gives 512; combine several masks with |.
	/// </summary>
	public static readonly int LAYER_MASK_CHAR = 1 << LayerMask.NameToLayer("Character");
	public static readonly int LAYER_MASK_ROAD = 1 << LayerMask.NameToLayer("RoadAndCollider");
	public static readonly int LAYER_MASK_SIGN = 1 << LayerMask.NameToLayer("Sign");

	/*
	 * Stage Information
	 */
	public static readonly string TUTORIAL_TRACK_ID = "tutorial";
	public static readonly string TUTORIAL_INFO_FILEPATH = "tutorialInfo";
	public static readonly string TUTORIAL_TRACK_FILEPATH = "tutorialTrack";
	public static readonly string TRACK_INFO_FILEPATH = "tracks";
	/// <summary>
	/// G.InitUnitySetting creates this folder through StreamingAssetUtil.CreateDirectory before the
	/// tracks are initialized.
	/// </summary>
	public static readonly string TRACK_ROOTPATH = "map";

	/*
	 * World Kit Object Information
	 */
	public static readonly Regex WORLD_KIT = new Regex("^P_G(\\d+)_(Block|GBlock|Object|Road|Tree|Group)_(\\d+)$", RegexOptions.IgnoreCase);
	/// <summary>
	/// There is one world number for each WORLDn_PREFAB_NAME_TO_PATH map below; WORLD_KIT captures
	/// the world as digits such as 001, which parse to these values.
	/// </summary>
	public static readonly int[] WORLDS = { 1, 2, 3, 4 };
	
	/// <summary>
	/// Maps a kit category (the second WORLD_KIT group) or a common prefab name to its short code;
	/// kit categories get a code starting with "!" so they never clash with the single-letter
	/// codes. CODE_TO_PREFAB is its exact inverse, so an entry added here must be added there too,
	/// and a repeated key in either initializer throws when the class loads.
	/// </summary>
	public static readonly Dictionary<string, string> PREFAB_TO_CODE = new Dictionary<string, string>
	{
		{ "Block", "!1" },
		{ "GBlock", "!2" },
		{ "Object", "!3" },
		{ "Road", "!4" },
		{ "Tree", "!5" },
		{ "Group", "!6" },
		
		{ "P_Cloud_01", "a" },
		{ "P_Cloud_02", "b" },
		{ "P_Cloud_03", "c" },
		{ "P_Hurdle_01", "d" },
		{ "P_Hurdle_02", "e" },
		{ "P_Hurdle_03", "f" },
		{ "P_Item_Coin_01", "g" },
		{ "P_Item_Speed_01", "h" },
		{ "P_Item_Speed_02", "i" },
		{ "P_Item_Speed_03", "j" },
		{ "P_Sign_DoorL", "k" },
		{ "P_Sign_DoorR", "l" },
		{ "P_Sign_Jump", "m" },
		{ "P_Sign_Turn", "n" },
		{ "P_Sign_Wall", "o" },
		{ "P_Sign_Gizmo", "p" },
		{ "P_Sign_Tutorial", "q" },
		{ "P_Sign_TutorialGuide", "r" },
	};
	/// <summary>
	/// Reverses PREFAB_TO_CODE entry for entry: "g" decodes to P_Item_Coin_01, and "!6" decodes to
	/// Group, which still needs a kit number to pick a prefab in a world map.
	/// </summary>
	public static readonly Dictionary<string, string> CODE_TO_PREFAB = new Dictionary<string, string>
	{
		{ "!1", "Block" },
		{ "!2", "GBlock" },
		{ "!3", "Object" },
		{ "!4", "Road" },
		{ "!5", "Tree" },
		{ "!6", "Group" },
		
		{ "a", "P_Cloud_01" },
		{ "b", "P_Cloud_02" },
		{ "c", "P_Cloud_03" },
		{ "d", "P_Hurdle_01" },
		{ "e", "P_Hurdle_02" },
		{ "f", "P_Hurdle_03" },
		{ "g", "P_Item_Coin_01" },
		{ "h", "P_Item_Speed_01" },
		{ "i", "P_Item_Speed_02" },
		{ "j", "P_Item_Speed_03" },
		{ "k", "P_Sign_DoorL" },
		{ "l", "P_Sign_DoorR" },
		{ "m", "P_Sign_Jump" },
		{ "n", "P_Sign_Turn" },
		{ "o", "P_Sign_Wall" },
		{ "p", "P_Sign_Gizmo" },
		{ "q", "P_Sign_Tutorial" },
		{ "r", "P_Sign_TutorialGuide" },
	};
	
	/// <summary>
	/// Gives paths for the 18 prefabs that have single-letter codes, keyed by full name rather than
	/// by code, each under WorldCommons; unlike the world maps, these paths do not depend on the
	/// world number.
	/// </summary>
	public static Dictionary<string, string> COMMON_PREFAB_NAME_TO_PATH = new Dictionary<string, string>
	{
		{ "P_Cloud_01", "WorldCommons/P_Cloud_01" },
		{ "P_Cloud_02", "WorldCommons/P_Cloud_02" },
		{ "P_Cloud_03", "WorldCommons/P_Cloud_03" },
		{ "P_Hurdle_01", "WorldCommons/P_Hurdle_01" },
		{ "P_Hurdle_02", "WorldCommons/P_Hurdle_02" },
		{ "P_Hurdle_03", "WorldCommons/P_Hurdle_03" },
		{ "P_Item_Coin_01", "WorldCommons/P_Item_Coin_01" },
		{ "P_Item_Speed_01", "WorldCommons/P_Item_Speed_01" },
		{ "P_Item_Speed_02", "WorldCommons/P_Item_Speed_02" },
		{ "P_Item_Speed_03", "WorldCommons/P_Item_Speed_03" },
		{ "P_Sign_DoorL", "WorldCommons/P_Sign_DoorL" },
		{ "P_Sign_DoorR", "WorldCommons/P_Sign_DoorR" },
		{ "P_Sign_Jump", "WorldCommons/P_Sign_Jump" },
		{ "P_Sign_Turn", "WorldCommons/P_Sign_Turn" },
		{ "P_Sign_Wall", "WorldCommons/P_Sign_Wall" },
		{ "P_Sign_Gizmo", "WorldCommons/P_Sign_Gizmo" },
		{ "P_Sign_Tutorial", "WorldCommons/P_Sign_Tutorial" },
		{ "P_Sign_TutorialGuide", "WorldCommons/P_Sign_TutorialGuide" },
	};
	/// <summary>
	/// A key is a category code, then ':' and then the kit number without leading zeros, so
	/// P_G001_Block_02 becomes !1:2 and P_G001_Group_10 becomes !6:10. Lookups are case-sensitive
	/// even though WORLD_KIT ignores case. Each world lists 2 Block, 2 GBlock, 1 Object, 1 Road, 1
	/// Tree and 10 Group kits.
	/// </summary>
	public static Dictionary<string, string> WORLD1_PREFAB_NAME_TO_PATH = new Dictionary<string, string>
	{
		{ "!1:1", "World1/P_G001_Block_01" },
		{ "!1:2", "World1/P_G001_Block_02" },
		{ "!2:1", "World1/P_G001_GBlock_01" },
		{ "!2:2", "World1/P_G001_GBlock_02" },
		{ "!3:1", "World1/P_G001_Object_01" },
		{ "!4:1", "World1/P_G001_Road_01" },
		{ "!5:1", "World1/P_G001_Tree_01" },
		{ "!6:1", "World1/P_G001_Group_01" },
		{ "!6:2", "World1/P_G001_Group_02" },
		{ "!6:3", "World1/P_G001_Group_03" },
		{ "!6:4", "World1/P_G001_Group_04" },
		{ "!6:5", "World1/P_G001_Group_05" },
		{ "!6:6", "World1/P_G001_Group_06" },
		{ "!6:7", "World1/P_G001_Group_07" },
		{ "!6:8", "World1/P_G001_Group_08" },
		{ "!6:9", "World1/P_G001_Group_09" },
		{ "!6:10", "World1/P_G001_Group_10" }
	};
	/// <summary>
	/// Uses the same keys as WORLD1_PREFAB_NAME_TO_PATH but points at World2 prefabs, so one key
	/// resolves in whichever world map is chosen.
	/// </summary>
	public static Dictionary<string, string> WORLD2_PREFAB_NAME_TO_PATH = new Dictionary<string, string>
	{
		{ "!1:1", "World2/P_G002_Block_01" },
	    { "!1:2", "World2/P_G002_Block_02" },
	    { "!2:1", "World2/P_G002_GBlock_01" },
	    { "!2:2", "World2/P_G002_GBlock_02" },
	    { "!3:1", "World2/P_G002_Object_01" },
	    { "!4:1", "World2/P_G002_Road_01" },
	    { "!5:1", "World2/P_G002_Tree_01" },
	    { "!6:1", "World2/P_G002_Group_01" },
	    { "!6:2", "World2/P_G002_Group_02" },
	    { "!6:3", "World2/P_G002_Group_03" },
	    { "!6:4", "World2/P_G002_Group_04" },
	    { "!6:5", "World2/P_G002_Group_05" },
	    { "!6:6", "World2/P_G002_Group_06" },
	    { "!6:7", "World2/P_G002_Group_07" },
	    { "!6:8", "World2/P_G002_Group_08" },
	    { "!6:9", "World2/P_G002_Group_09" },
	    { "!6:10", "World2/P_G002_Group_10" }
	};
	/// <summary>
	/// Uses the same key set as the other world maps, with paths under World3.
	/// </summary>
	public static Dictionary<string, string> WORLD3_PREFAB_NAME_TO_PATH = new Dictionary<string, string>
	{
		{ "!1:1", "World3/P_G003_Block_01" },
		{ "!1:2", "World3/P_G003_Block_02" },
		{ "!2:1", "World3/P_G003_GBlock_01" },
		{ "!2:2", "World3/P_G003_GBlock_02" },
		{ "!3:1", "World3/P_G003_Object_01" },
		{ "!4:1", "World3/P_G003_Road_01" },
		{ "!5:1", "World3/P_G003_Tree_01" },
		{ "!6:1", "World3/P_G003_Group_01" },
		{ "!6:2", "World3/P_G003_Group_02" },
		{ "!6:3", "World3/P_G003_Group_03" },
		{ "!6:4", "World3/P_G003_Group_04" },
		{ "!6:5", "World3/P_G003_Group_05" },
		{ "!6:6", "World3/P_G003_Group_06" },
		{ "!6:7", "World3/P_G003_Group_07" },
		{ "!6:8", "World3/P_G003_Group_08" },
		{ "!6:9", "World3/P_G003_Group_09" },
		{ "!6:10", "World3/P_G003_Group_10" }
	};
	/// <summary>
	/// Uses the same key set as the other world maps, with paths under World4.
	/// </summary>
	public static Dictionary<string, string> WORLD4_PREFAB_NAME_TO_PATH = new Dictionary<string, string>
	{
		{ "!1:1", "World4/P_G004_Block_01" },
	    { "!1:2", "World4/P_G004_Block_02" },
	    { "!2:1", "World4/P_G004_GBlock_01" },
	    { "!2:2", "World4/P_G004_GBlock_02" },
	    { "!3:1", "World4/P_G004_Object_01" },
	    { "!4:1", "World4/P_G004_Road_01" },
	    { "!5:1", "World4/P_G004_Tree_01" },
	    { "!6:1", "World4/P_G004_Group_01" },
	    { "!6:2", "World4/P_G004_Group_02" },
	    { "!6:3", "World4/P_G004_Group_03" },
	    { "!6:4", "World4/P_G004_Group_04" },
	    { "!6:5", "World4/P_G004_Group_05" },
	    { "!6:6", "World4/P_G004_Group_06" },
	    { "!6:7", "World4/P_G004_Group_07" },
	    { "!6:8", "World4/P_G004_Group_08" },
	    { "!6:9", "World4/P_G004_Group_09" },
	    { "!6:10", "World4/P_G004_Group_10" }
	};

	/*
	 * Character Information
	 */
	public static readonly string RANDOM = "Random";
	/// <summary>
	/// Maps numeric ids to character names; the ids are not consecutive (36 to 46 are absent) and
	/// are written out of numeric order, so look them up by key rather than by position.
	/// </summary>
	public static readonly Dictionary<int, string> CUBIES = new Dictionary<int, string>()
	{
		{ 16, "Lulu" },
		{ 17, "Huntress Lulu" },
		{ 18, "Agent Lulu" },
		{ 19, "Marshal Lulu" },
		{ 20, "Tomboy Lulu" },
		{ 1, "Danny" },
		{ 2, "Mechanic Danny" },
		{ 3, "Pirate Danny" },
		{ 4, "Pioneer Danny" },
		{ 5, "Spaceman Danny" },
		{ 6, "Randy" },
		{ 7, "Fightin'Randy" },
		{ 8, "Rock'n'Randy" },
		{ 9, "Bro'Randy" },
		{ 10, "GammaRandy" },
		{ 11, "Bruno" },
		{ 12, "VolcaBruno" },
		{ 13, "LumBruno" },
		{ 14, "SteelBruno" },
		{ 15, "GlacieBruno" },
		{ 21, "Tabby" },
		{ 22, "Angel Tabby" },
		{ 23, "Devil Tabby" },
		{ 24, "DJ Tabby" },
		{ 25, "Tycoon Tabby" },
		{ 26, "Rico" },
		{ 27, "DealeRico" },
		{ 28, "SafaRico" },
		{ 29, "Water-PaRico" },
		{ 30, "DonoRico" },
		{ 31, "Lucy" },
		{ 32, "Witch Lucy" },
		{ 33, "Sleepy Lucy" },
		{ 34, "Maid Lucy" },
		{ 35, "Bridal Lucy" },
		{ 47, "Momo" },
		{ 48, "Painter Momo" },
		{ 49, "Flute Momo" },
		{ 50, "Conductor Momo" },
		{ 51, "Musketeer Momo" }
	};
	/// <summary>
	/// Holds 30 pet names keyed by sparse ids from 1 to 183; the indexer throws
	/// KeyNotFoundException for an id that is not listed, so TryGetValue suits ids from elsewhere.
	/// </summary>
	public static readonly Dictionary<int, string> CUPETS = new Dictionary<int, string>()
	{
		{ 1, "Spot" },
		{ 6, "Lamb" },
		{ 9, "Tama-Egg" },
		{ 13, "Fresh Milk" },
		{ 19, "Leaf Frog" },
		{ 20, "Rabbit" },
		{ 23, "Walking fish" },
		{ 25, "Green Musha" },
		{ 26, "Baby Monkey" },
		{ 30, "Ribbon Pig" },
		{ 32, "Duckling" },
		{ 48, "Bald Eagle" },
		{ 53, "Neon C-Rex" },
		{ 61, "Fashion Hound" },
		{ 63, "Captain Musha" },
		{ 65, "DJ Parrot" },
		{ 70, "Forest Fox" },
		{ 72, "Diver Fox" },
		{ 75, "Shepherd Wolf" },
		{ 113, "Carrot Rabbit" },
		{ 131, "Sis' C-Rex" },
		{ 138, "Panda Bros." },
		{ 148, "Duck-the-Artist" },
		{ 149, "Orange Parrot" },
		{ 159, "Wild Hog" },
		{ 167, "Mister Hippo" },
		{ 171, "Angry Penguin" },
		{ 172, "Penguin King" },
		{ 176, "Wizard Ghost" },
		{ 183, "Takoyaki Master" }
	};
}
