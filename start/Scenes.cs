using UnityEngine;
using UnityEngine.UI;

// The host's part of the scenes (what Unity's scene files hold): the root objects that the
// game's scripts look up. The game's own scripts do the rest.
public static partial class Scenes
{
	// Every scene the scripts load, by the name they load it under.
	public static void Register()
	{
		Host.Scenes["LoadingScreen"] = LoadingScreen;
		Host.Scenes["CreateCharScene"] = () => CreateCharScene();
		Host.Scenes["main_menu"] = () => MainMenu();
		RegisterGameScenes();
	}

	// The first scene: the persistent God object and the managers that keep themselves alive
	// across scenes (interstitials, rewarded videos, device integration, cross-promotion).
	public static God BuildFirstScene()
	{
		new GameObject("InterstialManager").AddComponent<InterstialManager>();
		AdVideos();
		new GameObject("mobileIntegration").AddComponent<mobileIntegration>();
		Crosspromo();
		return BuildGod();
	}

	// The rewarded videos, through the ad platforms.
	public static AdVideoManager AdVideos()
	{
		return new GameObject("AdVideoManager").AddComponent<AdVideoManager>();
	}

	// The cross-promotion banner: its panel, hidden, with the banner image.
	public static RenmeTraCrosspromo Crosspromo()
	{
		GameObject go = new GameObject("CrossPromo");
		go.SetActive(false);
		RenmeTraCrosspromo promo = go.AddComponent<RenmeTraCrosspromo>();
		promo.gameID = int.Parse(mobileIntegration.PRODUCT_ID);
		promo.promoPanel = new GameObject("PromoPanel");
		promo.promoPanel.transform.SetParent(go.transform);
		promo.promoPanel.SetActive(false);
		promo.promoImage = new GameObject("PromoImage").AddComponent<Image>();
		promo.promoImage.transform.SetParent(promo.promoPanel.transform);
		UiButton(promo.promoPanel, "ButtonOk", promo.buttonOKClicked);
		UiButton(promo.promoPanel, "ButtonCancel", promo.buttonCancelClicked);
		go.SetActive(true);
		return promo;
	}

	// The persistent God object, as the first scene holds it: its child "connection", the object
	// "Social", the avatar editor that bakes the player textures, and God's inspector fields.
	public static God BuildGod()
	{
		GameObject godObject = new GameObject("God");
		godObject.SetActive(false);
		GameObject connection = new GameObject("connection");
		connection.AddComponent<Connection>();
		connection.transform.SetParent(godObject.transform);
		GameObject social = new GameObject("Social");
		social.AddComponent<FacebookSwipe>();
		social.transform.SetParent(godObject.transform);
		BuildAvatarEditor().transform.SetParent(godObject.transform);
		God god = godObject.AddComponent<God>();
		god.campaignCreator = godObject.AddComponent<CampaignCreator>();
		god.eventsCreator = godObject.AddComponent<EventsCreator>();
		god.iaValues = godObject.AddComponent<BaseIaValues>();
		godObject.SetActive(true);
		return god;
	}

	static GameObject BuildAvatarEditor()
	{
		GameObject editor = new GameObject("AvatarEditor");
		editor.SetActive(false);
		AvatarEditController controller = editor.AddComponent<AvatarEditController>();
		controller.skinCube = Cube(editor, "skin");
		controller.hairCube = Cube(editor, "hair");
		controller.shoesCube = Cube(editor, "shoes");
		controller.shirtCube = Cube(editor, "shirt");
		controller.bandCube = Cube(editor, "band");
		controller.armCube = Cube(editor, "arm");
		controller.eyesCube = Cube(editor, "eyes");
		controller.mouthCube = Cube(editor, "mouth");
		controller.shirtName = Label(editor, "shirtName");
		controller.shirtNumberFront = Label(editor, "shirtNumberFront");
		controller.shirtNumberBack = Label(editor, "shirtNumberBack");
		controller.camera = new GameObject("camera");
		controller.camera.transform.SetParent(editor.transform);
		controller.cameraSkin = CaptureCamera(editor, "cameraSkin", AvatarEditController.TEXTURE_SKIN_WIDTH, AvatarEditController.TEXTURE_SKIN_HEIGHT);
		controller.cameraShirt = CaptureCamera(editor, "cameraShirt", AvatarEditController.TEXTURE_SHIRT_WIDTH, AvatarEditController.TEXTURE_SHIRT_HEIGHT);
		editor.SetActive(true);
		return editor;
	}

	static GameObject Cube(GameObject parent, string name)
	{
		GameObject cube = new GameObject(name);
		cube.AddComponent<Renderer>().material = new Material();
		cube.transform.SetParent(parent.transform);
		return cube;
	}

	static GameObject Label(GameObject parent, string name)
	{
		GameObject label = new GameObject(name);
		label.AddComponent<TextMesh>();
		label.transform.SetParent(parent.transform);
		return label;
	}

	static GameObject CaptureCamera(GameObject parent, string name, int width, int height)
	{
		GameObject cam = new GameObject(name);
		cam.AddComponent<Camera>().targetTexture = new RenderTexture(width, height, 24);
		cam.transform.SetParent(parent.transform);
		return cam;
	}

	public static void LoadingScreen()
	{
		new GameObject("LoadingController").AddComponent<LoadingController>();
	}
}
