/*
 * Keeps the achievement ids of five worlds as public string fields, grouped by a two-letter world
 * prefix. unlockAchievement reports any id it is given at 100 percent progress through Social, and
 * the result of the report is not used.
 */
using UnityEngine;

/// <summary>
/// The achievement ids of the first five worlds; unlocking one reports it complete through Social.
/// </summary>
public class AchievementsScript {

	/// <summary>
	/// These are instance fields, not constants, so a caller needs an AchievementsScript object to
	/// read an id.
	/// </summary>
	public string SF_allSunRays = "achievement_sf_all_sun_rays";
	public string SF_allBuildings = "achievement_sf_all_buildings";
	public string SF_allClouds = "achievement_sf_all_clouds";
	public string SF_allRainbows = "achievement_sf_all_rainbows";

	public string AU_allSunRays = "achievement_au_all_sun_rays";
	public string AU_continent = "achievement_au_continent";
	public string AU_allRainbows = "achievement_au_all_rainbows";
	public string AU_skydivers = "achievement_au_skydivers";
	public string AU_unlocked = "achievement_au_unlocked";

	public string GO_bagaBeach = "achievement_go_baga_beach";
	public string GO_aswemBeach = "achievement_go_aswem_beach";
	public string GO_palolemBeach = "achievement_go_palolem_beach";
	public string GO_allSunRays = "achievement_go_all_sun_rays";
	public string GO_unlocked = "achievement_go_unlocked";

	public string PA_treeHouse = "achievement_pa_tree_house";
	public string PA_plains = "achievement_pa_plains";
	public string PA_mountainLayers = "achievement_pa_mountain_layers";
	public string PA_allCrows = "achievement_pa_all_crows";
	public string PA_unlocked = "achievement_pa_unlocked";

	public string SP_mars = "achievement_sp_mars";
	public string SP_moon = "achievement_sp_moon";
	public string SP_milkyWay = "achievement_sp_milky_way";
	public string SP_settlement = "achievement_sp_settlement";
	public string SP_unlocked = "achievement_sp_unlocked";

	public void unlockAchievement(string achievementId) {
		// The callback ignores its success flag, so nothing here reacts to whether the report went
		// through.
		Social.ReportProgress(achievementId, 100.0f, (bool success) => {
		});
	}
}
