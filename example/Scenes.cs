/*
 * Registers four scene builders in Host.Scenes under the names that Program, Host.Load and
 * Application.LoadLevel look up. Each builder runs inside Host.Load on an emptied scene: it
 * creates GameObjects, adds components and fills their fields, private ones through Set, so a
 * referenced object has to be built before the Set call that stores it. Objects made inactive here
 * (Gun, Bomb, TalkBomb, the choice and dialog texts, the end canvas) get no Awake, Start or Update
 * from Host.Frame and can't be clicked until something activates them. Loop callbacks capture a
 * copy of the index, so each button keeps its own number.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scenes, built in code the way the scene files would hold them: objects, components,
/// serialized fields and the buttons' wiring.
/// </summary>
public static class Scenes {

	public static void Add(){
		// "Scene" has to stay registered under this name, because the Play button's callback below
		// asks the menu to load it; LoadLevel only logs for a name missing from this dictionary.
		Host.Scenes["StartScene"] = StartScene;
		Host.Scenes["Scene"] = Scene;
		Host.Scenes["EbinVictory"] = EbinVictory;
		Host.Scenes["DialogScene"] = DialogScene;
	}

	static void StartScene(){
		MenuController menu = Make("Menu").AddComponent<MenuController>();
		// The lambdas capture menu and run when Host.Click finds the active object named "Play" or
		// "Quit", which Button gives a Button component.
		Button(Label("Play", "Play"), () => menu.LoadScene("Scene"));
		Button(Label("Quit", "Quit"), () => menu.QuitGame());
	}

	static void Scene(){
		GameObject camera = Make("Main Camera", new Vector3(0, 5, -10));
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<ImageEffects>();
		CameraController cameraController = camera.AddComponent<CameraController>();
		Room room = new Room();
		room.m_positions = new[] { new Vector3(3, 2, 0), new Vector3(3, 2, 30), new Vector3(3, 4, 60) };
		room.m_rotations = new[] { new Vector3(0, 270, 0), new Vector3(0, 270, 0), new Vector3(0, 270, 0) };
		room.m_areas = new[] { new Vector2(0, 30), new Vector2(30, 60) };
		cameraController.m_rooms.Add(room);

		GameObject player = Make("Player", new Vector3(0, -1, 0));
		player.AddComponent<Collider>().size = new Vector3(1, 2, 1);
		PlayerController playerController = player.AddComponent<PlayerController>();
		playerController.movementSpeed = 5;
		playerController.player = player.transform;
		// Gun and Bomb start inactive as children of the player, at the player's position; their
		// tags are set after Make, which always leaves the tag "Untagged".
		playerController.Gun = Make("Gun", player.transform.position, player, false);
		playerController.Gun.tag = "Gun";
		playerController.Bomb = Make("Bomb", player.transform.position, player, false);
		playerController.Bomb.tag = "Bomb";
		playerController.items = new[] { playerController.Gun, playerController.Bomb };
		Set(playerController, "m_anim", player.AddComponent<Animator>());
		Set(cameraController, "m_player", player.transform);

		GameObject explosion = Make("Explosion");
		Set(explosion.AddComponent<ExplosionController>(), "m_lights", new[] { Make("BlastLight", default, explosion).AddComponent<Light>(), Make("GlowLight", default, explosion).AddComponent<Light>() });
		// Prefab takes the explosion and its two lights out of the scene's object list, so its
		// behaviours don't run and it stays reachable only through the m_explosion field set
		// below.
		Host.Prefab(explosion);

		GameObject game = Make("GameController");
		game.tag = "GameController";
		game.AddComponent<AudioSource>().Play();
		GameController gameController = game.AddComponent<GameController>();
		CinematicController cinematic = game.AddComponent<CinematicController>();
		// Set reads its arguments as name, value pairs, five pairs here; the intro label is
		// created inside the call, active.
		Set(cinematic, "m_gc", gameController, "m_cc", cameraController, "m_cameraLocations", new[] { new Vector3(0, 5, -10) }, "m_cameraRotations", new[] { new Vector3(20, 0, 0) }, "m_intro", Label("Intro", "Somewhere on the metro, a bomb is ticking.").gameObject);
		Set(game.AddComponent<Replayer>(), "m_player", playerController, "m_gc", gameController, "m_cc", cameraController, "m_as", Make("RewindSound").AddComponent<AudioSource>());

		DialogController dialogs = Make("DialogController").AddComponent<DialogController>();
		GameObject bombDialog = Make("TalkBomb", new Vector3(0, 2, 10), null, false);
		// Button returns the label, so .text sets the shown text. StartDialog(5) refers to the
		// Bomb person, who is appended at index 5 after the five passengers.
		Button(bombDialog.AddComponent<Text>(), () => dialogs.StartDialog(5)).text = "Talk to the bomb";
		Set(gameController, "m_cc", cinematic, "m_camera", cameraController, "m_timerMinutes", 1, "m_timerSeconds", 30f, "m_explosion", explosion, "m_timer", Label("Timer", string.Empty), "m_dialogBomb", bombDialog, "m_objectToRotate", Make("BombLid"));

		string[] names = { "Conductor", "Grandma", "Student", "Busker", "Tourist" };
		List<DialogPerson> persons = new List<DialogPerson>();
		for(int i = 0; i < names.Length; i++){
			// The lambda captures this copy; capturing i would give every button its final value,
			// 5.
			int person = i;
			GameObject talk = Make("Talk" + i, new Vector3(0, 2, 8 + i));
			talk.tag = "GameUI";
			Button(talk.AddComponent<Text>(), () => dialogs.StartDialog(person)).text = "Talk to " + names[i];
			// Each passenger first gets the default pair: an Ask whose one choice leads to dialog
			// 1, and a Line that goes on to 999.
			persons.Add(Person(names[i], i, 0, Ask("Hm?", new[] { "Seen anything odd?" }, 1), Line("Nothing at all.", 999)));
		}
		// The Conductor is replaced with three choices leading to dialogs 1, 2 and 3, and needs
		// progression 2; the mission list must be set after Person, which resets it to empty.
		persons[0] = Person(names[0], 0, 2, Ask("Tickets, please.", new[] { "Seen anything odd?", "Open that bag", "Where is the bomb?" }, 1, 2, 3), Line("Nothing at all.", 999), Line("Don't touch that!", 1000), Line("Under the last seat.", 999));
		persons[0].m_missionDialogs = new[] { 3 };
		DialogData wires = Ask("Red wire or blue wire?", new[] { "Cut the red wire", "Cut the blue wire" }, 1, 2);
		// Ask always sets m_NPCTalk to true, so the bomb's line is turned into a player line
		// afterward.
		wires.m_NPCTalk = false;
		wires.m_playerTalk = true;
		persons.Add(Person("Bomb", 5, 0, wires, Line("Click. The timer stops.", 999), Line("Tick... tick...", 1000)));
		// Three choice buttons, as many as the Conductor's longest choice list; each passes its
		// own captured index to ButtonChoise.
		Button[] choices = new Button[3];
		Text[] choiceTexts = new Text[3];
		for(int i = 0; i < choices.Length; i++){
			int choice = i;
			choiceTexts[i] = Label("Choice" + i, string.Empty, false);
			choices[i] = choiceTexts[i].gameObject.AddComponent<Button>();
			choices[i].onClick.AddListener(() => dialogs.ButtonChoise(choice));
		}
		Set(dialogs, "m_myButtons", choices, "m_myButtonTexts", choiceTexts, "m_dialog", Label("Dialog", string.Empty, false), "m_dialogName", Label("DialogName", string.Empty, false), "m_bg", Make("DialogBG", default, null, false), "m_player", playerController, "m_myPersons", persons.ToArray(), "m_gc", gameController);

		Set(Make("Door", new Vector3(0, 0, 5)).AddComponent<DoorController>(), "m_player", player);
		for(int van = 1; van <= 2; van++){
			// Carriages sit at z 25 and 45 with 4×4×10 trigger boxes. For the player's 1×2×1 box
			// at z 20 against metro_1, Overlaps checks |20 − 25| × 2 = 10 < 10 + 1 = 11, so they
			// touch; the player is inside metro_1 for z strictly between 19.5 and 30.5.
			Collider carriage = Make("metro_" + van, new Vector3(0, 0, 5 + 20 * van)).AddComponent<Collider>();
			carriage.isTrigger = true;
			carriage.size = new Vector3(4, 4, 10);
		}
		Make("Suspect", new Vector3(0, -1, 45)).AddComponent<AiController>();
		GameObject track = Make("Track");
		track.AddComponent<Renderer>();
		track.AddComponent<MaterialController>();
		SpriteManager.GameSprite poster = new SpriteManager.GameSprite();
		poster.sprite = new Sprite();
		poster.spriteTransform = Make("Poster", new Vector3(-2, 1, 30)).transform;
		Make("SpriteManager").AddComponent<SpriteManager>().gameSprites = new List<SpriteManager.GameSprite> { poster };
	}

	static void EbinVictory(){
		EndMenuScript end = Make("EndMenu").AddComponent<EndMenuScript>();
		// The end text is parented to the inactive canvas, so it counts as inactive too and the
		// show command's FindObjectsOfType skips it.
		end.timer = 2;
		end.canvas = Make("Canvas", default, null, false);
		Label("EndText", "The metro is safe. You won!").transform.parent = end.canvas.transform;
	}

	static void DialogScene(){
		GameObject window = Make("DialogWindow");
		DialogManager manager = Make("DialogManager").AddComponent<DialogManager>();
		manager.playerName = "Boss";
		manager.setDialogWindow = window;
		// Label takes active before parent, the reverse of Make's order.
		manager.npcName = Label("NpcName", string.Empty, true, window);
		manager.setNpcResponse = Label("NpcResponse", string.Empty, true, window);
		manager.setPlayerOptions = new List<DialogManager.TextArea>();
		for(int i = 0; i < 2; i++){
			int id = i;
			GameObject slot = Make("Option" + i, default, window);
			slot.AddComponent<Button>().onClick.AddListener(() => manager.SendPlayerMessage(id));
			DialogManager.TextArea area = new DialogManager.TextArea();
			area.id = i;
			area.textArea = Label("Option" + i + "Text", string.Empty, true, slot);
			manager.setPlayerOptions.Add(area);
		}
		DialogManager.Dialog mikko = new DialogManager.Dialog();
		mikko.dialogPersonName = "Mikko";
		mikko.startResponse = "Evening. This train runs late tonight.";
		// Stage 0 leads to 1, and 1 leads to 2; stage 2 has no question and offers only goodbye.
		mikko.stages = new List<DialogManager.DialogStage> {
			Stage(0, "Who are you?", 1, "I am Mikko. I drive this train."),
			Stage(1, "Where are we going?", 2, "To the end of the line."),
			Stage(2, null, 0, null)
		};
		manager.dialogs = new List<DialogManager.Dialog> { mikko };
	}

	/// <summary>
	/// A stage with option 0 (when asked) leading on to the next stage, and option 1 saying goodbye.
	/// </summary>
	static DialogManager.DialogStage Stage(int id, string ask, int next, string answer){
		DialogManager.DialogStage stage = new DialogManager.DialogStage();
		stage.stageId = id;
		stage.playerOptions = new List<DialogManager.PlayerOption>();
		stage.responses = new List<DialogManager.Response>();
		// Without a question the stage holds just option 1, so its option and response ids don't
		// start at 0; each response id matches its option id.
		if(ask != null){
			stage.playerOptions.Add(Option(0, ask));
			stage.responses.Add(Response(0, next, answer));
		}
		stage.playerOptions.Add(Option(1, "Goodbye."));
		// No messages gives an empty params array, not null.
		stage.responses.Add(Response(1, 10));
		return stage;
	}

	static DialogManager.PlayerOption Option(int id, string message){
		DialogManager.PlayerOption option = new DialogManager.PlayerOption();
		option.id = id;
		option.playerMessage = message;
		return option;
	}

	static DialogManager.Response Response(int id, int goToStage, params string[] messages){
		DialogManager.Response response = new DialogManager.Response();
		response.id = id;
		response.goToStage = goToStage;
		response.responseMessages = messages;
		return response;
	}

	static DialogPerson Person(string name, int progressionNumber, int progressionNeeded, params DialogData[] dialogs){
		// Passing true lets CreateInstance use a non-public parameterless constructor.
		// m_missionDialogs starts empty rather than null.
		DialogPerson person = (DialogPerson)Activator.CreateInstance(typeof(DialogPerson), true);
		person.m_name = name;
		person.m_progressionNumber = progressionNumber;
		person.m_progressionNeeded = progressionNeeded;
		person.m_myDialogs = dialogs;
		person.m_missionDialogs = new int[0];
		return person;
	}

	/// <summary>
	/// A person's line that offers the choices, each leading to the dialog of the same place in toIDs.
	/// </summary>
	static DialogData Ask(string text, string[] choices, params int[] toIDs){
		DialogData data = (DialogData)Activator.CreateInstance(typeof(DialogData), true);
		data.m_dialogText = text;
		data.m_NPCTalk = true;
		data.m_choises = choices;
		data.m_choisesToID = toIDs;
		return data;
	}

	/// <summary>
	/// A person's line without choices, going on to the next dialog after a second.
	/// </summary>
	static DialogData Line(string text, int next){
		// The target dialog goes in as the only toID, with no choices; m_doChoises false and
		// m_waitTime 1 make the line move on by itself.
		DialogData data = Ask(text, new string[0], next);
		data.m_doChoises = false;
		data.m_waitTime = 1;
		return data;
	}

	/// <summary>
	/// The position is set before parenting; the parent setter only relinks children, so the
	/// position stays as given.
	/// </summary>
	static GameObject Make(string name, Vector3 position = default, GameObject parent = null, bool active = true){
		GameObject made = new GameObject(name);
		made.transform.position = position;
		made.SetActive(active);
		if(parent != null){
			made.transform.parent = parent.transform;
		}
		return made;
	}

	static Text Label(string name, string text, bool active = true, GameObject parent = null){
		Text label = Make(name, default, parent, active).AddComponent<Text>();
		label.text = text;
		return label;
	}

	static Text Button(Text label, Action onClick){
		// The Button goes on the label's own object, so Host.Click finds it under the label's
		// name.
		label.gameObject.AddComponent<Button>().onClick.AddListener(onClick);
		return label;
	}

	/// <summary>
	/// Sets serialized fields by name, private ones too, as the scene loader does.
	/// </summary>
	static void Set(object target, params object[] namesAndValues){
		// Arguments are read in pairs, so an odd count throws IndexOutOfRangeException at i + 1.
		for(int i = 0; i < namesAndValues.Length; i += 2){
			// GetField searches the target's runtime type; without FlattenHierarchy it won't find
			// a private field declared in a base class, and a missing name gives null, which
			// throws NullReferenceException here.
			target.GetType().GetField((string)namesAndValues[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, namesAndValues[i + 1]);
		}
	}
}
