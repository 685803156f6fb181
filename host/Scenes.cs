using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Placeholders;

/// <summary>
/// The scenes the game loads by name, rebuilt from code: the game's own scripts at each scene's
/// root, blank placeholders for what the scene would have held, and the links between them that
/// the scene would have set. Objects the scene would have kept hidden start inactive.
/// </summary>
public static partial class Scenes
{
	/// <summary>The first scene; the engine starts here, the code never names it.</summary>
	public const string First = "Boot";
	/// <summary>The scenes a start may open: the first, and those outside the game's own flow.</summary>
	public static readonly string[] Openable = { First, "LevelAndScaleMaker", "Prototype" };

	static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>
	{
		{ "Boot", Boot }, { "MainMenu", MainMenu }, { "Loading", Loading }, { "StageSelect", StageSelect }, { "Stage", Stage },
		{ "LevelAndScaleMaker", LevelAndScaleMaker }, { "MapEditor", MapEditor },
		{ "Prototype", Prototype }, { "Stage7", PrototypeStage }, { "Stage8", PrototypeStage }, { "Stage9", PrototypeStage },
	};

	static Scenes()
	{
		foreach (string f in new[] { "episodeRock", "episodeUnRock", "episodeUnRockAni", "episodeCutSceneAni", "rockImage", "episodeMax", "episodeValue" })
			Lengths["EpisodeRockUI." + f] = 4;
		Lengths["EpisodeInfoUI.episodeMax"] = Lengths["EpisodeInfoUI.episodeValue"] = 10;
		Lengths["Ready.TextObjects"] = 8;
		Lengths["InStageMission.missionImageList"] = 6;
		Lengths["InStageMission.missionImage"] = Lengths["InStageMission.missionValue"] = 3;
		Lengths["StageSpotData.hiddenImage"] = 2;
		Lengths["StageSpotData.starsImage"] = 4;
		Lengths["PopupUI.text"] = 4;
		SceneScripts.UnionWith(new[] { typeof(StageSelectManager), typeof(MapScroll), typeof(ScrollBar), typeof(EpisodeInfoUI),
			typeof(EpisodeRockUI), typeof(Profile), typeof(CutScene), typeof(CollectionUIManager), typeof(CostumeUIManager), typeof(StageSpotData) });
	}

	/// <summary>Builds the named scene; false for a scene the game does not have.</summary>
	public static bool Build(string name)
	{
		Action build;
		if (!builders.TryGetValue(name, out build)) return false;
		build();
		FillScene();
		return true;
	}

	static void Hide(params Component[] parts) { foreach (Component c in parts) c.gameObject.SetActive(false); }
	static void Hide(params GameObject[] parts) { foreach (GameObject go in parts) go.SetActive(false); }

	/// <summary>A collected item's detail: the collection-info popup, hidden until the code opens it
	/// on an item; its close button hides it with the closing sound a collection group gives.</summary>
	static void CollectionDetail(PopupUI popup, CollectionGroup group)
	{
		popup.type = 4;
		Button close = Child("closeButton", popup.transform).AddComponent<Button>();
		close.onClick.AddListener(group.CollectionPopupClose);
		close.onClick.AddListener(() => popup.gameObject.SetActive(false));
		Hide(popup);
	}

	static void Boot()
	{
		Root("PlayMovie", typeof(PlayMovie));
		Root("LCPlatform", typeof(LCPlatform));
	}

	static void MainMenu()
	{
		Root("MainMenu", typeof(MainMenu));
		Root("LoadCMS", typeof(LoadCMS));
		Root("BGMManager", typeof(BGMManager));
		MainMenu menu = Get<MainMenu>();
		LoadCMS cms = Get<LoadCMS>();
		// The tap text carries the tap animation; both appear once the title has faded in.
		menu.tap = Child("tap", menu.transform).AddComponent<Text>();
		menu.tapAnimation = menu.tap.gameObject.AddComponent<Animation>();
		menu.tapAnimation.clip = new AnimationClip { name = "tap" };
		Fill(menu, false);
		Fill(cms, false);
		// The music sources loop; all but the title theme start silent and fade in when asked.
		BGMManager music = Get<BGMManager>();
		Fill(music, false);
		music.themeSource.clip = music.themeClip;
		foreach (AudioSource source in new[] { music.themeSource, music.menuSource, music.episodeSource, music.detectSource })
		{
			source.loop = true;
			if (source != music.themeSource) source.volume = 0;
		}
		Hide(menu.effect1, menu.effect3, menu.effect4, menu.copy, menu.tap, menu.fadeImage);
		Hide(menu.stageselect, menu.rainEffect, cms.popupNoNetwork, cms.popupUnstableNetwork, cms.popupNoResponseNetwork);
	}

	static void Loading()
	{
		Root("Loading", typeof(Loading)).GetComponent<Loading>().rotate = 10;
	}

	static void StageSelect()
	{
		// The profile marker starts before the manager that sends it walking.
		Root("Profile", typeof(Profile));
		Root("StageSelectManager", typeof(StageSelectManager));
		Root("Map", typeof(MapScroll)).AddComponent<BoxCollider2D>();
		Root("ScrollBar", typeof(ScrollBar));
		Root("EpisodeInfoUI", typeof(EpisodeInfoUI));
		Root("EpisodeRockUI", typeof(EpisodeRockUI));
		Root("CutScene", typeof(CutScene));
		Root("Ready", typeof(Ready));
		Root("StageSelectButtonUI", typeof(StageSelectButtonUI));
		Root("CollectionUIManager", typeof(CollectionUIManager));
		Root("CostumeUIManager", typeof(CostumeUIManager));
		Root("OptionUI", typeof(OptionUI));
		Root("Credit", typeof(Credit));
		Root("ReviewUI", typeof(ReviewUI));

		StageSelectManager select = Get<StageSelectManager>();
		select.Map = Get<MapScroll>().gameObject;
		select.Map.AddComponent<RectTransform>();
		select.option = Get<OptionUI>().gameObject;
		select.reviewPopup = Get<ReviewUI>().gameObject;
		select.credit = Get<Credit>().gameObject;
		// A spot starts locked: the code enables and marks the ones the player has reached.
		StageSpotData spot = Prefab("StageSpot", typeof(RectTransform), typeof(StageSpotData)).GetComponent<StageSpotData>();
		spot.button.interactable = false;
		Hide(spot.clearImage);
		Hide(spot.starsImage);
		select.stageSpotData = spot;
		Fill(select, false);
		Profile profile = Get<Profile>();
		profile.reviewPopup = select.reviewPopup;
		profile.collectionPopup = select.collectionPopup;
		profile.cutScene = Get<CutScene>().gameObject;
		StageSelectButtonUI buttons = Get<StageSelectButtonUI>();
		buttons.collection = Get<CollectionUIManager>().gameObject;
		buttons.option = select.option;
		Fill(buttons, false);
		// The game-service menu starts folded away, left of the screen.
		buttons.extendMenu.transform.localPosition = new Vector3(-800, 0, 0);
		Get<ScrollBar>().target = select.Map;
		// An episode's group shows its lock button until the code opens it; a costume card shows its
		// buttons only in the middle.
		CollectionGroup group = Prefab<CollectionGroup>("CollectionGroup", g =>
		{
			g.rockAnimation = AnimatedButton(g, "rockButton", out g.rockButton);
			g.unRockAnimation = AnimatedButton(g, "unRockButton", out g.unRockButton);
		});
		Hide(group.unRockAnimation.gameObject);
		Hide(group.newImages);
		Get<CollectionUIManager>().collectionGroupPrefab = group;
		Costume costume = Get<CostumeUIManager>().costumePrefab = Prefab<Costume>("Costume", c =>
		{
			c.lockButtonAni = AnimatedButton(c, "lockButton", out c.lockButton);
			c.selectButtonAni = AnimatedButton(c, "selectButton", out c.selectButton);
			Hide(c.lockButtonAni, c.selectButtonAni);
		});
		Hide(costume.selected);
		Fill(profile, false);
		Fill(Get<CollectionUIManager>(), false);
		Fill(Get<CostumeUIManager>(), false);
		// The options' credits button opens the rolling credits; their close button shuts them.
		Credit credit = Get<Credit>();
		Button open = Child("creditButton", select.option.transform).AddComponent<Button>();
		open.onClick.AddListener(Get<OptionUI>().OnCredit);
		open.onClick.AddListener(() => credit.gameObject.SetActive(true));
		Button close = Child("closeButton", credit.transform).AddComponent<Button>();
		close.onClick.AddListener(credit.CloseCredit);
		close.onClick.AddListener(() => credit.gameObject.SetActive(false));

		Hide(Get<Ready>(), Get<CutScene>(), Get<ReviewUI>(), Get<CollectionUIManager>(), Get<CostumeUIManager>(), Get<OptionUI>(), Get<Credit>());
		Fill(Get<EpisodeRockUI>(), false);
		Fill(Get<CutScene>(), false);
		// Shown by the code: the cut scene's Next and Exit buttons, the unlock's backdrop.
		Hide(Get<EpisodeRockUI>().BG, Get<CutScene>().bextButton, Get<CutScene>().exit);
		Hide(select.popup, select.episodeRockPopup, select.rockPopup, select.hiddenRockPopup, select.unRockPopup, select.collectionPopup,
			select.hiddenNonClearPopup, select.thanksPopup, profile.clickBlocker, Get<CollectionUIManager>().clickBlocker);
		CollectionUIManager collection = Get<CollectionUIManager>();
		Hide(collection.popupRock, collection.popupHiddenRock, collection.popupHiddenNonClear, collection.popupUnRock,
			Get<CostumeUIManager>().popupCostumeRock, buttons.requireLoginPopup);
		CollectionDetail(collection.popupUI, group);
	}
}
