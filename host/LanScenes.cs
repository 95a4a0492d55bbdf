using UnityEngine;

namespace Host
{
	/// <summary>
	/// The LAN duel: the lobby that the main menu holds, the networkRoot prefab (the NETWORKVIEW object), the found
	/// games' rows, the LAN end screen and the LAN duel scene 7.
	/// </summary>
	public static partial class Game
	{
		public const int LanScene = 7;

		/// <summary>
		/// The lobby panel: name and portrait, host (with its loading bar), search with the list of found games, manual join.
		/// Buttons: LanLobby LoadNetworkControls / StartNetworkServerOTC / SearchServerOTC / RemoveNetworkControlsAndClose,
		/// ManualJoin EnterGame; a found game's row is named by its address.
		/// </summary>
		public static NetworkConnectionManager BuildLanLobby(GameObject parent)
		{
			GameObject lobby = Build.Obj("LanLobby", parent);
			UIPlayTween tween = Tweened(lobby);
			GameObject grid = Build.Obj("ServiceGrid", lobby);
			grid.Add<UIGrid>();
			GameObject loading = Build.Obj("ServerLoadingBar", lobby);
			Tweened(loading);
			loading.Add<serverLoadingBar>(b =>
			{
				b._mySlider = loading.Child<UISlider>("Slider", s => s.value = 0f);
				b.loadingLabel = Label(loading, "LoadingLabel");
				b.loadingDoneTweener = Tweened(Build.Obj("LoadingDone", loading));
				b.cancelButton = loading.Child<UIButton>("CancelButton");
				b.serverInformationLabel = Label(loading, "ServerInformation");
			});
			GameObject manual = Build.Obj("ManualJoin", lobby);
			NetworkManualJoinManager join = manual.Add<NetworkManualJoinManager>(m =>
			{
				m.firstOctet = LanInput(manual, "FirstOctet", 3, m.GenerateServiceInfo); m.secondOctet = LanInput(manual, "SecondOctet", 3, m.GenerateServiceInfo);
				m.thirdOctet = LanInput(manual, "ThirdOctet", 3, m.GenerateServiceInfo); m.fourthOctet = LanInput(manual, "FourthOctet", 3, m.GenerateServiceInfo);
				m.port = LanInput(manual, "Port", 5, m.GenerateServiceInfo);
				m.enterGameButton = manual.Child<UIButton>("EnterGameButton");
			});
			return lobby.Add<NetworkConnectionManager>(n =>
			{
				n.networkRoot = Resources.Load("networkRoot") as GameObject;
				n._myTweener = tween;
				n.playerNameInput = LanInput(lobby, "PlayerNameInput", 0, n.ChangePlayerNameAndSave);
				n.serviceEntryPrefab = Resources.Load("LanServiceEntry") as GameObject;
				n.serviceEntryGrid = grid;
				n.StartServerButton = lobby.Child<UIButton>("StartServerButton").gameObject;
				n.searchingNotificationLabel = Label(lobby, "SearchingLabel").gameObject;
				n.searchRefreshButton = lobby.Child<UIButton>("SearchButton");
				n.manualJoinController = join;
				n.playerPortraitButton = lobby.Child<UITexture>("PortraitButton");
				n.CustomizationScreen = Resources.Load("PlayerCustomization") as GameObject;
			});
		}

		/// <summary>A typed field: a tap gives it the keyboard; it takes up to limit characters (0: any) and calls submit when typed into.</summary>
		static UIInput LanInput(GameObject parent, string name, int limit, System.Action submit)
		{
			GameObject go = Build.Obj(name, parent);
			go.Add<BoxCollider>();
			UILabel label = Label(go, "Label");
			return go.Add<UIInput>(i => { i.label = label; i.characterLimit = limit; i.onSubmit = submit; });
		}

		static partial void RegisterLanPrefabs()
		{
			Engine.RegisterAsset("networkRoot", NetworkRoot);
			Engine.RegisterAsset("LanServiceEntry", () =>
			{
				GameObject row = Build.Obj("LanServiceEntry");
				row.Add<BoxCollider>();
				row.Add<UIButton>();
				row.Add<UDP_ServiceEntry>(e => e.buttonLabel = Label(row, "Label"));
				return row;
			});
			Engine.RegisterAsset("GAME_END_LAN", () =>
			{
				GameObject end = Build.Obj("GAME_END_LAN");
				end.Add<EndGameVisualManager>(e =>
				{
					e.wonVisual = Build.Obj("Won", end); e.lostVisual = Build.Obj("Lost", end); e.drawVisual = Build.Obj("Draw", end);
					e.flickTimeLabel = Label(end, "FlickTime"); e.hitLabel = Label(end, "Hit");
					e.moneyLabel = Label(end, "Money"); e.prestigeLabel = Label(end, "Prestige");
				});
				return end;
			});
		}

		/// <summary>The NETWORKVIEW object, kept across scene loads: discovery, connection, messages, the LAN game state and the synced clock.</summary>
		static GameObject NetworkRoot()
		{
			GameObject n = Build.Obj("networkRoot", null, "NETWORKVIEW");
			n.Add<musicDontDestroy>();
			NetworkView view = n.Add<NetworkView>();
			view.observed = n.Add<synchronizedData>();
			int o = LanPortOffset();
			UDP_BroadcastService udp = n.Add<UDP_BroadcastService>(u =>
			{
				u.gamePortMinNumber += o; u.gamePortMaxNumber += o; u.broadcastPortMinNumber += o; u.broadcastPortMaxNumber += o;
				u.listenerPortMin += o; u.listenerPortMax += o;
			});
			n.Add<networkStartAndFindController>(c => { c.netView = view; c._myUdpBroadcaster = udp; });
			n.Add<LAN_GameManager>();
			n.Add<LAN_Messages>();
			return n;
		}

		/// <summary>$GAME_LAN_PORT_OFFSET moves every LAN port range (game, broadcast, listener) by that much, so that
		/// copies started together (e.g. by a test) meet only each other; 0 by default.</summary>
		static int LanPortOffset()
		{
			int o;
			return int.TryParse(System.Environment.GetEnvironmentVariable("GAME_LAN_PORT_OFFSET"), out o) ? o : 0;
		}

		static partial void RegisterLanScenes()
		{
			Engine.RegisterScene(LanScene, "Lan_MultiplayerSceneMainOTC", BuildLanDuel);
		}

		/// <summary>
		/// The LAN duel: the duel's player, pistols, HUD and weather; the object tagged mainController with the LAN level
		/// manager, the score and the clock (the host starts it: mainController CountStartActual); the start screens with
		/// both players' portraits, names and tally. Leaving: networkRoot(Clone) CloseTheServerAndBroadcast.
		/// </summary>
		static void BuildLanDuel()
		{
			Transform right, left;
			Camera cam = BuildPlayerCamera(out right, out left);
			cam.gameObject.Add<Animation>();
			BuildPlayerManager();
			GameObject place = BuildPlace("BountyPlace", new Vector3(0f, 0f, 10f));
			Build.Obj("Terrain", null, "terrain");
			Build.Obj("BountyLight", null, "bountyLight").Add<Light>();
			BuildDuelHud();
			BuildEnvironment();

			GameObject main = Build.Obj("mainController", null, "mainController");
			GameObject eyes = Build.Obj("StartEyesScreen", main);
			GameObject start = Build.Obj("StartScreen", main);
			Texture2D[] bountyEyes = new Texture2D[12];
			string[] outlaws = new string[12];
			for (int i = 0; i < 12; i++) { bountyEyes[i] = new Texture2D(2, 2); outlaws[i] = OutlawNames[i % OutlawNames.Length]; }
			Build.Obj("EyeTextures", main).Add<EyeTextureHolderTemporary>(e => e.bountyEyes = bountyEyes);
			main.Add<LevelScoreManager>(s => s.multiplayerLevel = true);
			main.Add<mainShootClock>(c =>
			{
				c.MultiplayerLevel = true;
				c.mainCountdownClock = 5f;
				c.serverSideStartScreen = Build.Obj("ServerStartScreen", start);
				c.clientSideStartScreen = Build.Obj("ClientStartScreen", start);
			});
			main.Add<levelManager_Lan_OTC>(l =>
			{
				l.bountyPlace = place;
				l.bountyPrefabId = outlaws;
				l.bountyPistol = Resources.Load("BountyPistol") as GameObject;
				l.rightPistolRoot = right;
				l.leftPistolRoot = left;
				l.sceneryPrefab = new[] { Resources.Load("scenery01") as GameObject };
				l.mainCam = cam;
				l.startEyesScreenRoot = eyes.Add<UIPanel>();
				l.mainStartScreenRoot = start.Add<UIPanel>();
				l.ServerEyesTexture = new[] { eyes.Child<UITexture>("ServerEyes") };
				l.ClientEyesTexture = new[] { eyes.Child<UITexture>("ClientEyes") };
				l.ServerNameLabel = new[] { Label(start, "ServerName") };
				l.ClientNameLabel = new[] { Label(start, "ClientName") };
				l.ServerScoreLabel = new[] { Label(start, "ServerScore") };
				l.ClientScoreLabel = new[] { Label(start, "ClientScore") };
			});
		}
	}
}
