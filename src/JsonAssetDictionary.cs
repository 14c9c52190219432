/*
 * Names every JSON text asset by its asset path. The static constructor maps each path to the
 * wrapper type that holds its data, producing two maps: SyncJsonDictionary, with most data, and
 * NonSyncJsonDictionary, with only the build data and autobuild settings. Other code, such as
 * ChallengeManager.Init, looks data up in JsonManager.JsonData with these same constants.
 * Dictionary.Add throws on a repeated key, so each path can appear only once per map.
 */
using UnityEngine;
using System.Collections.Generic;

public class JsonAssetDictionary
{
	/// <summary>
	/// String keys compare ordinally, so a lookup must match the path exactly; using these
	/// constants keeps every caller in step.
	/// </summary>
	public const string ANALYTICS_SETTINGS = "assets/template/resources/analytics_settings.json.txt";
	public const string AUTOBUILD_SETTINGS = "assets/template/resources/autobuild_settings.json.txt";
	public const string SYNCHED_BUILD_DATA = "assets/template/resources/synched_build_data.json.txt";
	public const string REVIEW_SETTINGS = "assets/template/resources/review_settings.json.txt";
	public const string BUILD_DATA = "assets/template/resources/build_data.json.txt";
	public const string REAL_CURRENCY_STORE = "assets/template/resources/real_currency_store.json.txt";
	public const string REAL_CURRENCY_STORE_LIST = "assets/template/resources/real_currency_store_list.json.txt";
	public const string IN_GAME_CURRENCY_STORE_LIST = "assets/template/resources/in_game_currency_store_list.json.txt";
	public const string IN_GAME_COUNT_ITEM = "assets/template/resources/in_game_count_item.json.txt";
	public const string IN_GAME_EQUIPPABLE = "assets/template/resources/in_game_equippable.json.txt";
	/// <summary>
	/// The constant's name and its file name differ; lookups go only by the string value.
	/// </summary>
	public const string IN_GAME_UPGRADABLE_ITEM_ENTRIES = "assets/template/resources/in_game_upgradable_item.json.txt";
	public const string EQUIPMENT_SLOTS = "assets/template/resources/equipment.json.txt";
	public const string ITEMS_GENERIC = "assets/template/resources/items.json.txt";
	public const string ITEMS_EQUIPPABLE = "assets/template/resources/items_equippable.json.txt";
	public const string ITEMS_SHIPS = "assets/template/resources/items_ships.json.txt";
	public const string CHALLENGE_DATA = "assets/template/resources/challenge_data.json.txt";
	public const string CHALLENGE_LIST = "assets/template/resources/challenge_list.json.txt";
	public const string LIST_HEADINGS = "assets/template/resources/list_headings.json.txt";
	public const string STATS_LIST = "assets/template/resources/stats_list.json.txt";
	public const string STATS_DATA = "assets/template/resources/stats_data.json.txt";
	public const string TUNING_DATA = "assets/template/resources/tuning_data.json.txt";

	/// <summary>
	/// These three are registered in the sync map like the paths above.
	/// </summary>
	public const string INBOX_MESSAGE_DATA = "assets/template/resources/inbox_messages.json.txt";
	public const string LOCALIZATION_DATA = "assets/template/resources/localization.json.txt";
	public const string PURCHASE_STRINGS_DATA = "assets/template/resources/purchase_strings.json.txt";

	public static Dictionary<string, System.Type> SyncJsonDictionary;
	public static Dictionary<string, System.Type> NonSyncJsonDictionary;

	/// <summary>
	/// Runs once, before the first access to a static field such as SyncJsonDictionary. Reading one
	/// of the const paths alone does not run it, because consts are compiled into the caller.
	/// </summary>
	static JsonAssetDictionary()
	{
		Dictionary<string, System.Type> temp = new Dictionary<string, System.Type>();

		temp.Add(ANALYTICS_SETTINGS, typeof(AnalyticsSettingsDataWrapper));
		temp.Add(SYNCHED_BUILD_DATA, typeof(SynchedBuildSettingsDataWrapper));
		temp.Add(REVIEW_SETTINGS, typeof(ReviewSettingsDataWrapper));

		temp.Add(REAL_CURRENCY_STORE, typeof(RealCurrencyPurchaseDataWrapper));
		// Both store list paths use ListDataWrapper. Wrapper types may repeat across keys; only
		// the paths must be unique.
		temp.Add(REAL_CURRENCY_STORE_LIST, typeof(ListDataWrapper));

		temp.Add(IN_GAME_CURRENCY_STORE_LIST, typeof(ListDataWrapper));
		temp.Add(IN_GAME_COUNT_ITEM, typeof(PurchasableCountEntryDataWrapper));
		temp.Add(IN_GAME_EQUIPPABLE, typeof(EquippableEntryDataWrapper));
		temp.Add(IN_GAME_UPGRADABLE_ITEM_ENTRIES, typeof(UpgradableItemEntryDataWrapper));

		temp.Add(ITEMS_GENERIC, typeof(GenericItemDataWrapper));
		temp.Add(ITEMS_EQUIPPABLE, typeof(EquippableItemDataWrapper));
		temp.Add(ITEMS_SHIPS, typeof(ShipItemDataWrapper));

		temp.Add(EQUIPMENT_SLOTS, typeof(EquipmentDataWrapper));

		temp.Add(LIST_HEADINGS, typeof(ListHeadingDataWrapper));

		temp.Add(STATS_LIST, typeof(StatsListDataWrapper));
		temp.Add(STATS_DATA, typeof(StatsDataWrapper));

		temp.Add(CHALLENGE_LIST, typeof(ChallengesListDataWrapper));
		temp.Add(CHALLENGE_DATA, typeof(ChallengeDataWrapper));

		temp.Add(INBOX_MESSAGE_DATA, typeof(InboxMessageDataWrapper));

		temp.Add(LOCALIZATION_DATA, typeof(LocalizedStringDataWrapper));

		temp.Add(PURCHASE_STRINGS_DATA, typeof(PurchaseStringDataWrapper));

		temp.Add(TUNING_DATA, typeof(TuningDataWrapper));
	
		SyncJsonDictionary = temp;

		// temp is given a new dictionary rather than cleared, so SyncJsonDictionary keeps its
		// entries.
		temp = new Dictionary<string, System.Type>();

		// Only these two paths go into the second map.
		temp.Add(BUILD_DATA, typeof(BuildDataSettingsWrapper));
		temp.Add(AUTOBUILD_SETTINGS, typeof(AutobuildDataWrapper));

		NonSyncJsonDictionary = temp;
	}
}
