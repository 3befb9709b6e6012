/*
 * Builds each scene in code, by build index or by a name looked up in NAMES. Every load first
 * clears pendingLevel and all scene objects; index 0 is the three-button menu, 1 the stage list,
 * and any other index, including −1 for an unknown name, the game scene. Host.RunFrame calls
 * objects in list order, so the order of the Add calls here is the order their Start and Update
 * run. Game objects made with new GameObject are kept out of Host.objects and are later copied
 * into the scene by Instantiate.
 */
using System;
using UnityEngine;

// The scenes as the engine loads them, by build index or by name.
public static class Scenes
{
	static readonly string[] NAMES = { "setup", "stage", "game" };

	public static void Load(object level)
	{
		// level must be a string or a boxed int; any other type makes the cast throw.
		int nIndex = level is string ? Array.IndexOf(NAMES, (string)level) : (int)level;
		Application.pendingLevel = null;
		Host.objects.Clear();

		if (nIndex == 0) {
			// Each index field holds the build index the behaviour loads: NewGame 1, StageSelect
			// 2, BackButton 0.
			NewGame pNewGame = Host.Add("NewGame", typeof(NewGame)).GetComponent<NewGame>();
			pNewGame.title = "New Game";
			pNewGame.index = 1;
			Host.Add("Option", typeof(Option)).GetComponent<Option>().title = "Option";
			Host.Add("EndGame", typeof(EndGame)).GetComponent<EndGame>().title = "End Game";
		}
		else if (nIndex == 1) {
			Host.Add("StageSelect", typeof(StageSelect)).GetComponent<StageSelect>().index = 2;
			BackButton pBack = Host.Add("BackButton", typeof(BackButton)).GetComponent<BackButton>();
			pBack.title = "Back";
			pBack.index = 0;
		}
		else {
			// A 20×20 background with a camera size of 10 fills the 640-pixel height, at 32 pixels
			// per world unit.
			PackedSprite pBackground = Host.Add("Background", typeof(PackedSprite)).GetComponent<PackedSprite>();
			pBackground.width = 20;
			pBackground.height = 20;
			Host.Add("signboard1", typeof(SpriteText), typeof(SignTopController));
			Host.Add("CursorSquare");
			GameObject pCamera = Host.Add("Main Camera", typeof(Camera));
			pCamera.camera.orthographicSize = 10;
			pCamera.transform.position = new Vector3(0, 0, -1001);
			Host.Add("TimeController", typeof(TimerManager));
			Host.Add("TimeCheck", typeof(SpriteText));
			Host.Add("WinerLooser", typeof(SpriteText));
			Host.Add("BackCount", typeof(SpriteText));
			Host.Add("DataModel", typeof(DataTable));
			GameController pGame = Host.Add("GameController", typeof(GameController), typeof(AudioSource)).GetComponent<GameController>();
			// Made with new GameObject, so these are not in the scene until copied.
			pGame.stoneBlack = new GameObject("StoneBlack");
			pGame.stoneWhite = new GameObject("StoneWhite");
			pGame.blackFlare = new GameObject("BlackFlare");
			pGame.whiteFlare = new GameObject("WhiteFlare");
			pGame.buttonBack = Host.Add("ButtonBack");
			pGame.buttonNew = Host.Add("ButtonNew");
			Host.Add("EventManager", typeof(EventManager));
			Host.Add("Intro", typeof(CameraMove));
		}
	}
}
