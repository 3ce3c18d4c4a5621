// The host's part: the six scenes and the prefabs, built in code as the Unity scenes would hold them.
// Art is blank placeholders: sprites, textures and clips with a name and nothing else.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Each builder fills the current scene with objects made in code, and Prefabs fills the static
/// fields below. Prefabs must run before LevelSelect, Game, PuzzleData or Editor, since until then
/// those fields are null and those managers would receive null prefabs.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Set only by Prefabs and read only by the scene builders. Each holds the component on a
	/// prefab root, which a scene's manager receives as its prefab.
	/// </summary>
	static Power power;
	static Node node;
	static Line line;
	static LevelSelectButton levelSelectButton;
	static DataPuzzleButton dataPuzzleButton;
	static DataLockNumber dataLockNumber;
	static PreviewNode previewNode;
	static EditorNode editorNode;
	static EditorPower editorPower;
	static EditorFailNode editorFailNode;
	static EditorLine editorLine;

	/// <summary>
	/// Keep in step with the array in Builder: the name at index i is built by builders[i], so
	/// index 3, "Game", is built by Game.
	/// </summary>
	public static readonly string[] Names = { "Splash", "Title", "LevelSelect", "Game", "PuzzleData", "Editor" };

	public static System.Action Builder (int index)
	{
		// An index outside 0 to 5 throws an IndexOutOfRangeException.
		System.Action[] builders = { Splash, Title, LevelSelect, Game, PuzzleData, Editor };
		return builders [index];
	}

	// Helpers: an object under a parent, UI pieces and blank art.
	static GameObject Make (string name, Transform parent = null, int layer = 0)
	{
		// The layer is set on this object alone; children made under it later keep their own
		// layer, which is 0 unless one is passed.
		GameObject g = new GameObject (name);
		g.layer = layer;
		g.transform.SetParent (parent, false);
		return g;
	}

	static T Add<T> (string name, Transform parent = null, int layer = 0) where T : Component
	{
		return Make (name, parent, layer).AddComponent<T> ();
	}

	/// <summary>
	/// The RectTransform goes on first and takes the place of the plain Transform, so the component
	/// added after it sits on a UI object.
	/// </summary>
	static T Ui<T> (string name, Transform parent) where T : Component
	{
		GameObject g = Make (name, parent);
		g.AddComponent<RectTransform> ();
		return g.AddComponent<T> ();
	}

	static Text Label (string name, Transform parent, string text)
	{
		Text label = Ui<Text> (name, parent);
		label.text = text;
		return label;
	}

	static Button Button (string name, Transform parent, UnityAction onClick, string text = null)
	{
		// The Image and the Button share one object, which is the clickable area. A null onClick
		// adds no listener, as with the lock number buttons.
		Image image = Ui<Image> (name, parent);
		Button button = image.gameObject.AddComponent<Button> ();
		if (onClick != null)
		{
			button.onClick.AddListener (onClick);
		}
		// The child label shows the given text, or else the lowered name. "Play" shows "play",
		// while ResetData passes "reset data" so that it does not show "resetdata".
		Label ("Text", button.transform, text ?? name.ToLower ());
		return button;
	}

	static InputField Field (string name, Transform parent, UnityAction onEndEdit)
	{
		InputField field = Ui<InputField> (name, parent);
		field.onEndEdit.AddListener (onEndEdit);
		return field;
	}

	static Canvas Canvas (string name, Transform parent = null)
	{
		return Ui<Canvas> (name, parent);
	}

	/// <summary>
	/// The object carries only its name, so all art here is empty and can be told apart by name
	/// alone.
	/// </summary>
	static T Blank<T> (string name) where T : Object, new()
	{
		return new T { name = name };
	}

	/// <summary>
	/// MakePrefab runs before AddComponent because the stub's AddComponent sends Awake only outside
	/// prefabs. This order keeps every component added to a prefab from waking while it is being
	/// built.
	/// </summary>
	static T Prefab<T> (string name, int layer = 0) where T : Component
	{
		GameObject g = Make (name, null, layer);
		g.MakePrefab ();
		return g.AddComponent<T> ();
	}

	/// <summary>
	/// Every sprite gets a blank "circle". A CircleCollider2D is added only for a radius above 0,
	/// so the default radius gives no collider.
	/// </summary>
	static SpriteRenderer Sprite (string name, Transform parent, int layer = 0, float radius = 0)
	{
		SpriteRenderer sprite = Add<SpriteRenderer> (name, parent, layer);
		sprite.sprite = Blank<Sprite> ("circle");
		if (radius > 0)
		{
			sprite.gameObject.AddComponent<CircleCollider2D> ().radius = radius;
		}
		return sprite;
	}

	static void Camera ()
	{
		Camera camera = Add<Camera> ("Main Camera");
		camera.transform.position = new Vector3 (0, 0, -10);
	}

	/// <summary>
	/// Both LevelSelect and Game use this. The CanvasGroup gives the whole set one alpha.
	/// </summary>
	static StarCounter Stars (Transform parent)
	{
		StarCounter stars = Ui<StarCounter> ("Stars", parent);
		stars.gameObject.AddComponent<CanvasGroup> ();
		// Range (1, 5) yields 1 to 5, which gives five images named "Star 1" to "Star 5" in list
		// order.
		stars.stars = Enumerable.Range (1, 5).Select (i => Ui<Image> ("Star " + i, stars.transform)).ToList ();
		stars.fullSprite = Blank<Sprite> ("full star");
		stars.emptySprite = Blank<Sprite> ("empty star");
		stars.currentCounter = Label ("Counter", stars.transform, string.Empty);
		return stars;
	}

	// Made once a run; prefabs outlive scene loads.
	public static void Prefabs ()
	{
		// The four textures are made once here and shared. Solid goes to every node circle, the
		// line and the editor line.
		Texture solid = Blank<Texture> ("solid"), dotted = Blank<Texture> ("dotted"), blocked = Blank<Texture> ("blocked"), powered = Blank<Texture> ("powered");

		// Layer 8 is set on the Power and Node roots only; their children made by Sprite and Label
		// stay on layer 0.
		power = Prefab<Power> ("Power", 8);
		power.gameObject.AddComponent<CircleCollider2D> ().radius = 0.6f;
		PowerDot powerDot = Sprite ("PowerDot", power.transform).gameObject.AddComponent<PowerDot> ();
		powerDot.newText = Label ("New", powerDot.transform, "new");

		node = Prefab<Node> ("Node", 8);
		node.gameObject.AddComponent<CircleCollider2D> ().radius = 0.6f;
		node.number = Label ("Number", node.transform, string.Empty);
		node.dot = Sprite ("Dot", node.transform).gameObject.AddComponent<Dot> ();
		node.circlesList = new List<Circle> ();
		// Eight rings whose list position equals their circleIndex, 0 to 7. Each is a LineRenderer
		// with a Circle on the same object, form and break times of 0.25 and the solid ring
		// texture.
		for (int i = 0; i < 8; i++)
		{
			Circle circle = Add<LineRenderer> ("Circle " + i, node.transform).gameObject.AddComponent<Circle> ();
			circle.circleIndex = i;
			circle.f_linkFormTime = 0.25f;
			circle.f_linkBreakTime = 0.25f;
			circle.ringTexture = solid;
			node.circlesList.Add (circle);
		}

		// The Line root stays on layer 0; only its Collision child, a BoxCollider2D, is on layer
		// 9.
		line = Prefab<Line> ("Line");
		line.line1 = Add<LineRenderer> ("Line1", line.transform);
		line.line2 = Add<LineRenderer> ("Line2", line.transform);
		line.collision = Add<BoxCollider2D> ("Collision", line.transform, 9);
		line.f_lineDotsSpeed = 1;
		line.f_cancelSpeed = 0.5f;
		line.f_breakSpeed = 0.25f;
		line.f_solidSpeed = 0.5f;
		line.f_powerSpeed = 0.25f;
		line.solidTexture = solid;
		line.dottedTexture = dotted;
		line.blockedTexture = blocked;
		line.poweredTexture = powered;
		// Solid, dotted and blocked lines are all 0.1 wide; only the powered line is wider, at
		// 0.15.
		line.f_solidLineWidth = 0.1f;
		line.f_dotLineWidth = 0.1f;
		line.f_blockedLineWidth = 0.1f;
		line.f_poweredLineWidth = 0.15f;

		levelSelectButton = Prefab<Image> ("LevelSelectButton").gameObject.AddComponent<LevelSelectButton> ();
		// The click listener is SelectPuzzle of the prefab's own LevelSelectButton, which is added
		// just before it.
		levelSelectButton.gameObject.AddComponent<Button> ().onClick.AddListener (levelSelectButton.SelectPuzzle);
		levelSelectButton.innerDot = Ui<Image> ("InnerDot", levelSelectButton.transform);
		levelSelectButton.selection = Ui<Image> ("Selection", levelSelectButton.transform);
		levelSelectButton.numberText = Label ("Number", levelSelectButton.transform, string.Empty);

		dataPuzzleButton = Prefab<Image> ("Puzzle").gameObject.AddComponent<DataPuzzleButton> ();
		dataPuzzleButton.gameObject.AddComponent<Button> ();
		dataPuzzleButton.buttonText = Label ("Text", dataPuzzleButton.transform, string.Empty);

		dataLockNumber = Prefab<RectTransform> ("Lock").gameObject.AddComponent<DataLockNumber> ();
		dataLockNumber.downButton = Button ("LockDown", dataLockNumber.transform, null, "-");
		dataLockNumber.upButton = Button ("LockUp", dataLockNumber.transform, null, "+");
		dataLockNumber.numberText = Label ("Number", dataLockNumber.transform, string.Empty);

		// Both children start inactive, so a fresh preview node shows neither the power image nor
		// a number.
		previewNode = Prefab<RectTransform> ("PreviewNode").gameObject.AddComponent<PreviewNode> ();
		previewNode.image = Ui<Image> ("Power", previewNode.transform);
		previewNode.image.gameObject.SetActive (false);
		previewNode.number = Label ("Number", previewNode.transform, string.Empty);
		previewNode.number.gameObject.SetActive (false);

		editorNode = Prefab<EditorNode> ("EditorNode");
		// The large dot is on layer 12 with a collider of radius 1.45 but a disabled renderer, so
		// it can be hit without being seen. The small dot is on layer 11 with a 0.6 collider, and
		// Selection has no collider.
		editorNode.largeDot = Sprite ("EditorLargeDot", editorNode.transform, 12, 1.45f).gameObject;
		editorNode.largeDot.GetComponent<SpriteRenderer> ().enabled = false;
		editorNode.smallDot = Sprite ("EditorDot", editorNode.transform, 11, 0.6f).gameObject;
		editorNode.selection = Sprite ("Selection", editorNode.transform).gameObject;
		editorNode.number = Label ("Number", editorNode.transform, string.Empty);

		editorPower = Prefab<EditorPower> ("EditorPower");
		editorPower.largeDot = Sprite ("PowerLargeDot", editorPower.transform, 12, 1.45f).gameObject;
		editorPower.largeDot.GetComponent<SpriteRenderer> ().enabled = false;
		editorPower.smallDot = Sprite ("PowerDot", editorPower.transform, 11, 0.6f).gameObject;
		editorPower.selection = Sprite ("Selection", editorPower.transform).gameObject;

		// The fail node has only a small dot, with no collider because no radius is given.
		editorFailNode = Prefab<EditorFailNode> ("EditorFailNode");
		editorFailNode.smallDot = Sprite ("Dot", editorFailNode.transform).gameObject;

		editorLine = Prefab<EditorLine> ("EditorLine");
		editorLine.line = editorLine.gameObject.AddComponent<LineRenderer> ();
		editorLine.solidLine = solid;
	}

	/// <summary>
	/// Makes the objects that other scenes rely on: GameManager, Palette, the music source with its
	/// AudioManager, and the SFXManager. Title finds AudioManager by name, so that object must
	/// still be live when Title is built.
	/// </summary>
	static void Splash ()
	{
		Camera ();
		Add<GameManager> ("GameManager");
		Palette palette = Add<Palette> ("Palette");
		palette.backgroundColor = new Color (0.95f, 0.94f, 0.9f);
		palette.neutralColor = new Color (0.35f, 0.35f, 0.4f);
		palette.positiveColor = new Color (0.2f, 0.7f, 0.45f);
		palette.negativeColor = new Color (0.85f, 0.3f, 0.3f);
		AudioSource music = Add<AudioSource> ("AudioManager");
		music.clip = Blank<AudioClip> ("music");
		AudioManager audioManager = music.gameObject.AddComponent<AudioManager> ();
		// The effects use an AudioSource separate from the music, and SFXManager is handed the
		// AudioManager directly rather than looking it up.
		SFXManager sfx = Add<AudioSource> ("SFXManager").gameObject.AddComponent<SFXManager> ();
		sfx.clickSFX = Blank<AudioClip> ("click");
		sfx.completeSFX = Blank<AudioClip> ("complete");
		sfx.audioManager = audioManager;
		SplashScreen splash = Ui<Image> ("Splash", Canvas ("SplashUI").transform).gameObject.AddComponent<SplashScreen> ();
		// Three blank splash images, "splash 1" to "splash 3", in order.
		splash.images = Enumerable.Range (1, 3).Select (i => Blank<Sprite> ("splash " + i)).ToList ();
	}

	static void Title ()
	{
		Camera ();
		TitleScreen title = Add<TitleScreen> ("TitleScreen");
		// The title has three canvases: the main menu, credits and shop. Of the menu buttons, only
		// Editor, Quit and ResetData are stored on the TitleScreen.
		title.titleUI = Canvas ("TitleUI");
		title.creditsUI = Canvas ("CreditsUI");
		title.shopUI = Canvas ("ShopUI");
		Transform main = title.titleUI.transform, credits = title.creditsUI.transform, shop = title.shopUI.transform;
		Label ("Name", main, "Program");
		Button ("Play", main, title.PlayButton);
		title.editorButton = Button ("Editor", main, title.EditorButton);
		Button ("Credits", main, title.CreditsButton);
		Button ("Shop", main, title.ShopButton);
		title.quitButton = Button ("Quit", main, title.QuitButton);
		title.resetData = Button ("ResetData", main, title.ResetData, "reset data");
		// GameObject.Find returns null when no live object is named AudioManager, and GetComponent
		// on that null then throws a NullReferenceException.
		Button ("Sound", main, GameObject.Find ("AudioManager").GetComponent<AudioManager> ().AudioButton);
		Label ("Credits", credits, "made by Example Studio");
		Button ("Facebook", credits, title.FacebookButton);
		Button ("Twitter", credits, title.TwitterButton);
		Button ("Back", credits, title.BackButton);
		Label ("Shop", shop, "more games");
		Button ("Cupix", shop, title.CupixShopButton);
		Button ("Revolve", shop, title.RevolveShopButton);
		Button ("Back", shop, title.BackButton);
	}

	static void LevelSelect ()
	{
		Camera ();
		Transform ui = Canvas ("LevelSelectUI").transform;
		LevelSelectManager manager = Add<LevelSelectManager> ("LevelSelectManager");
		manager.button = levelSelectButton;
		manager.buttonHolder = Ui<RectTransform> ("ButtonHolder", ui).gameObject;
		manager.scrollbar = Ui<Scrollbar> ("Scrollbar", ui);
		manager.stars = Stars (ui);
		manager.playButton = Button ("Play", ui, manager.PlayButton);
		manager.needText = Label ("Need", ui, "need");
		// Each count label is a child of its caption label, not of the canvas.
		manager.needCount = Label ("NeedCount", manager.needText.transform, string.Empty);
		manager.haveText = Label ("Have", ui, "have");
		manager.haveCount = Label ("HaveCount", manager.haveText.transform, string.Empty);
		manager.backButton = Button ("Back", ui, manager.BackButton);
		manager.debugAll = Button ("UnlockAll", ui, manager.UnlockAllPuzzles, "unlock all");
		// The wipe, scroll up and scroll down buttons are not stored on the manager, unlike
		// UnlockAll, which is kept as debugAll.
		Button ("WipeAll", ui, manager.WipeAll, "wipe all");
		Button ("ScrollUp", ui, manager.ScrollUp, "up");
		Button ("ScrollDown", ui, manager.ScrollDown, "down");
	}

	static void Game ()
	{
		Camera ();
		PuzzleManager manager = Add<PuzzleManager> ("PuzzleManager");
		// Game is the only builder that uses the power, node and line prefabs, so Prefabs must
		// have run before it.
		manager.powerPrefab = power;
		manager.nodePrefab = node;
		manager.linePrefab = line;
		manager.inGameCanvas = Canvas ("InGame");
		// The in-game and game-over canvases each get a CanvasGroup, stored on the manager next to
		// its canvas.
		manager.inGameGroup = manager.inGameCanvas.gameObject.AddComponent<CanvasGroup> ();
		manager.puzzleNumberText = Label ("PuzzleNumber", manager.inGameCanvas.transform, string.Empty);
		manager.tutorial = Canvas ("Tutorial");
		Transform tutorial = manager.tutorial.transform;
		// Seven tutorial labels sit on their own canvas: five named L1_ and two named L2_.
		manager.L1_Connect = Label ("L1_Connect", tutorial, "connect the nodes");
		manager.L1_From = Label ("L1_From", tutorial, "drag from a node");
		manager.L1_To = Label ("L1_To", tutorial, "to another node");
		manager.L1_Tap = Label ("L1_Tap", tutorial, "tap the power node");
		manager.L1_Break = Label ("L1_Break", tutorial, "tap a line to break it");
		manager.L2_Connect = Label ("L2_Connect", tutorial, "join every node to the power");
		manager.L2_Number = Label ("L2_Number", tutorial, "the number is how many links a node needs");
		manager.gameOverCanvas = Canvas ("GameOver");
		manager.gameOverGroup = manager.gameOverCanvas.gameObject.AddComponent<CanvasGroup> ();
		Transform over = manager.gameOverCanvas.transform;
		// The game-over screen gets its own star counter from Stars, separate from the one in
		// LevelSelect.
		manager.starCounter = Stars (over);
		manager.newSolutionText = Label ("NewSolution", over, "new solution!");
		manager.oldSolutionText = Label ("OldSolution", over, "solution already found");
		manager.yourSolutionsText = Label ("YourSolutions", over, string.Empty);
		manager.targetSolutionsText = Label ("TargetSolutions", over, string.Empty);
		manager.unlockedText = Label ("Unlocked", over, "new puzzles unlocked!");
		manager.oneStarText = Label ("OneStar", over, "every puzzle solved once!");
		manager.fullStarText = Label ("FullStar", over, "every target found!");
		manager.nextButton = Button ("Next", over, manager.NextButton);
		Button ("Restart", over, manager.RestartButton);
		Button ("Exit", over, manager.ExitButton);
	}

	static void PuzzleData ()
	{
		Camera ();
		Transform ui = Canvas ("PuzzleDataUI").transform;
		// These three UI objects are only named children of the canvas; DataManager is given no
		// reference to them here.
		Ui<RectTransform> ("PuzzleButtonList", ui);
		Ui<Scrollbar> ("PuzzleButtonScroll", ui);
		Ui<RectTransform> ("PreviewPane", ui);
		DataManager manager = Add<DataManager> ("DataManager");
		manager.puzzleButton = dataPuzzleButton;
		manager.lockNumber = dataLockNumber;
		manager.previewNode = previewNode;
		Button ("New", ui, manager.ButtonNew);
		manager.editButton = Button ("Edit", ui, manager.ButtonEdit);
		manager.copyButton = Button ("Copy", ui, manager.ButtonCopy);
		manager.deleteButton = Button ("Delete", ui, manager.ButtonDelete);
		// Each move button passes a step to ButtonMove: ±1 and ±10 for the single and ten-step
		// buttons, and ±10000 for the start and end buttons.
		manager.moveStartButton = Button ("MoveStart", ui, () => manager.ButtonMove (-10000), "|<");
		manager.moveBackTenButton = Button ("MoveBack10", ui, () => manager.ButtonMove (-10), "<<");
		manager.moveBackButton = Button ("MoveBack", ui, () => manager.ButtonMove (-1), "<");
		manager.moveForwardButton = Button ("MoveForward", ui, () => manager.ButtonMove (1), ">");
		manager.moveForwardTenButton = Button ("MoveForward10", ui, () => manager.ButtonMove (10), ">>");
		manager.moveEndButton = Button ("MoveEnd", ui, () => manager.ButtonMove (10000), ">|");
	}

	static void Editor ()
	{
		Camera ();
		Transform ui = Canvas ("EditorUI").transform;
		EditorManager manager = Add<EditorManager> ("EditorManager");
		manager.editorNode = editorNode;
		manager.editorPower = editorPower;
		manager.editorFailNode = editorFailNode;
		manager.editorLine = editorLine;
		manager.puzzleNumber = Label ("PuzzleNumber", ui, string.Empty);
		manager.puzzleID = Label ("PuzzleID", ui, string.Empty);
		manager.saveButton = Button ("Save", ui, manager.Save);
		// The field calls SetSolutionNumber when editing ends. The - and + buttons beside it call
		// SolutionNumberDown and SolutionNumberUp.
		manager.targetNumber = Field ("TargetNumber", ui, manager.SetSolutionNumber);
		Button ("TargetDown", ui, manager.SolutionNumberDown, "-");
		Button ("TargetUp", ui, manager.SolutionNumberUp, "+");
		Button ("Back", ui, manager.BackButton);
		// EditorNodeControl gets the manager and the fail node prefab. The fields and buttons
		// under Holder send position edits, moves and mirrors to it.
		EditorNodeControl control = Add<EditorNodeControl> ("EditorNodeControl");
		control.editorManager = manager;
		control.editorFailNode = editorFailNode;
		Transform holder = Ui<RectTransform> ("Holder", ui).transform;
		Field ("XPosition", holder, control.CheckSubmitX);
		Field ("YPosition", holder, control.CheckSubmitY);
		Button ("Left", holder, control.MoveLeft, "<");
		Button ("Right", holder, control.MoveRight, ">");
		Button ("Up", holder, control.MoveUp, "^");
		Button ("Down", holder, control.MoveDown, "v");
		Button ("MirrorLR", holder, control.ReflectLR, "mirror LR");
		Button ("MirrorUD", holder, control.ReflectUD, "mirror UD");
	}
}
