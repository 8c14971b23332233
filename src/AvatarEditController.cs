/*
 * Shows an AvatarEdit on textured cubes and shirt text meshes, and renders them through two
 * cameras that stay off except during a manual render. Awake registers the instance in
 * God.avatarController; Start picks the user's first team player's avatar and runs
 * EditorAtlas.Init. applyEdit loads each part's texture from Resources and renders both cameras;
 * save then copies those renders to PNG files named by the avatar's cache names, and loadSkin and
 * loadShirt read them back.
 */
using UnityEngine;
using System.IO;

public class AvatarEditController : MonoBehaviour {
	public GameObject skinCube;
	public GameObject hairCube;
	public GameObject shoesCube;
	public GameObject shirtCube;
	public GameObject bandCube;
	public GameObject armCube;
	public GameObject eyesCube;
	public GameObject mouthCube;
	
	public GameObject shirtName;
	public GameObject shirtNumberFront;
	public GameObject shirtNumberBack;
	public GameObject camera;
	
	private Transform cameraTrans;
	
	public GameObject cameraSkin;
	public GameObject cameraShirt;
	
	private int index0;
	private int index1;
	private int index2;
	private int index3;
	private int index4;
	private int index5;
	private int index6;
	private int index66;
	
	/// <summary>
	/// Avatar currently shown; applyEdit replaces it, and save and randomizeAvatar use it, so it
	/// must be set by Start or an earlier applyEdit.
	/// </summary>
	public AvatarEdit avataredit;
	/// <summary>
	/// Scratch texture; save replaces it with a new one the size of each render target it reads.
	/// </summary>
	public Texture2D renderImage1;

	public float speedMod=10f;
	
	public const int TEXTURE_SKIN_WIDTH = 1024;
	public const int TEXTURE_SKIN_HEIGHT = 512;
	public const int TEXTURE_SHIRT_WIDTH = 512;
	public const int TEXTURE_SHIRT_HEIGHT = 512;
	
	/// <summary>
	/// Both cameras start off so they render only when applyEdit or save turns them on for a manual
	/// Render call.
	/// </summary>
	void Awake(){
		God.avatarController = this;
		cameraShirt.GetComponent<Camera>().enabled = false;
		cameraSkin.GetComponent<Camera>().enabled = false;
	}
	
	void Start () {
		// The nested checks skip the assignment when there is no user or team, leaving avataredit
		// unchanged.
		if(God.usuari!=null)
		if(God.usuari.userTeam!=null)
		{	
			avataredit = God.usuari.userTeam.players[0].avatar;
		}
 
		renderImage1 = new Texture2D(256,256);
		// Must run before applyEdit, which reaches EditorAtlas through getMyRace when the avatar
		// has no arm item.
		EditorAtlas.Init();
	}

	void Update(){

	}
	/// <summary>
	/// Order matters: random draws new parts, applyEdit puts their textures on the cubes, and only
	/// then can save render and store them.
	/// </summary>
	public AvatarEdit getRandomCreatedAvatar()
	{
		randomizeAvatar();
		save();
		return 	avataredit;
	}
	
	public void randomizeAvatar()
	{
		avataredit.random();
		applyEdit(avataredit);
	}

	/// <summary>
	/// Drops the texture references from the cube materials so UnloadUnusedAssets can free them.
	/// </summary>
	public  void Release()
	{
		shoesCube.GetComponent<Renderer>().material.mainTexture = null;
		bandCube.GetComponent<Renderer>().material.mainTexture = null;
		eyesCube.GetComponent<Renderer>().material.mainTexture = null;
		mouthCube.GetComponent<Renderer>().material.mainTexture = null;
		skinCube.GetComponent<Renderer>().material.mainTexture = null;
		shoesCube.GetComponent<Renderer>().material.mainTexture = null;
		bandCube.GetComponent<Renderer>().material.mainTexture = null;
		eyesCube.GetComponent<Renderer>().material.mainTexture = null;
		mouthCube.GetComponent<Renderer>().material.mainTexture = null;
		armCube.GetComponent<Renderer>().material.mainTexture = null;
		shirtCube.GetComponent<Renderer>().material.mainTexture = null;
		shoesCube.GetComponent<Renderer>().material.mainTexture = null;
		hairCube.GetComponent<Renderer>().material.mainTexture = null;
		Resources.UnloadUnusedAssets();
		
	}
	
	public void applyEdit(AvatarEdit ae)
	{
		// Returns without change on a null avatar or before the item collection exists, since
		// every texture name comes from findById.
		if(ae==null) return;
		if(God.itemCollection == null) return;
		avataredit = ae;

		shoesCube.GetComponent<Renderer>().material.mainTexture = (Texture2D)Resources.Load("textures chars/shoes/" + God.itemCollection.findById(avataredit.shoes).Name);
		
		bandCube.GetComponent<Renderer>().material.mainTexture = (Texture2D)Resources.Load("textures chars/band/" + God.itemCollection.findById(avataredit.band).Name);
		
		eyesCube.GetComponent<Renderer>().material.mainTexture = (Texture2D) Resources.Load("textures chars/face/" + God.itemCollection.findById(avataredit.eyes).Name);
		mouthCube.GetComponent<Renderer>().material.mainTexture = (Texture2D)Resources.Load("textures chars/face/" +  God.itemCollection.findById(avataredit.mouth).Name);
		
		
		skinCube.GetComponent<Renderer>().material.mainTexture = (Texture2D) Resources.Load("textures chars/skin/" + God.itemCollection.findById(avataredit.skin).Name);
		
		shoesCube.GetComponent<Renderer>().material.mainTexture = (Texture2D) Resources.Load("textures chars/shoes/" + God.itemCollection.findById(avataredit.shoes).Name);
		bandCube.GetComponent<Renderer>().material.mainTexture = (Texture2D) Resources.Load("textures chars/band/" + God.itemCollection.findById(avataredit.band).Name);
		
		eyesCube.GetComponent<Renderer>().material.mainTexture = (Texture2D) Resources.Load("textures chars/face/" + God.itemCollection.findById(avataredit.eyes).Name);
		mouthCube.GetComponent<Renderer>().material.mainTexture = (Texture2D) Resources.Load("textures chars/face/" + God.itemCollection.findById(avataredit.mouth).Name);
		
		if(avataredit.armNumber == -1)
		{
			// Each race's arm list holds one name, so Range(0,1) always picks index 0.
			armCube.GetComponent<Renderer>().material.mainTexture = (Texture2D)Resources.Load("textures chars/arm/" + avataredit.getMyRace().arm[Random.Range(0,avataredit.getMyRace().arm.Length)]);
		}
		else
		{
			armCube.GetComponent<Renderer>().material.mainTexture = (Texture2D)Resources.Load("textures chars/arm/" + God.itemCollection.findById(avataredit.armNumber).Name);	
		}
		
		shirtCube.GetComponent<Renderer>().material.mainTexture = (Texture2D)Resources.Load("textures chars/shirt/" + God.itemCollection.findById(avataredit.shirtNumber).Name);
		
		hairCube.GetComponent<Renderer>().material.mainTexture = (Texture2D)Resources.Load("textures chars/hair/" + God.itemCollection.findById(avataredit.hair).Name);
		
		// The shirt shows at most six characters, e.g. an eight-character name keeps its first
		// six.
		if(avataredit.name.Length > 6)
			shirtName.GetComponent<TextMesh>().text = avataredit.name.Substring(0,6);
		else
			shirtName.GetComponent<TextMesh>().text = avataredit.name;
		
		shirtNumberFront.GetComponent<TextMesh>().text = avataredit.number;
		shirtNumberBack.GetComponent<TextMesh>().text = avataredit.number;
		
		cameraShirt.GetComponent<Camera>().enabled = true;
		cameraSkin.GetComponent<Camera>().enabled = true;
		
		// The active render texture is saved and restored so these manual renders leave other
		// rendering untouched.
		var tempRT = RenderTexture.active;
		
		Camera cam = cameraSkin.GetComponent<Camera>();

		RenderTexture.active = cam.targetTexture;
		cam.Render();
		
		cam = cameraShirt.GetComponent<Camera>();
		RenderTexture.active = cam.targetTexture;

		cam.Render();

		RenderTexture.active = tempRT;
		
		cameraShirt.GetComponent<Camera>().enabled = false;
		cameraSkin.GetComponent<Camera>().enabled = false;
		
		// Frees textures from the previous avatar that no material references any more.
		Resources.UnloadUnusedAssets();
	}


	/// <summary>
	/// Returns null when no PNG exists for the avatar's skin key; LoadImage resizes the texture to
	/// the stored image.
	/// </summary>
	public Texture2D loadSkin(AvatarEdit avatar)
	{
		if(File.Exists(Application.persistentDataPath + "/" + avatar.getCacheNameSkin()))
		{
			byte[] m_imgData = File.ReadAllBytes(Application.persistentDataPath + "/" + avatar.getCacheNameSkin());
			
			Texture2D img = new Texture2D(TEXTURE_SKIN_WIDTH, TEXTURE_SKIN_HEIGHT);
			img.LoadImage(m_imgData);
			return img;
		}
		
		return null;
	}
	
	public Texture2D loadShirt(AvatarEdit avatar)
	{
		if(File.Exists(Application.persistentDataPath + "/" + avatar.getCacheNameShirt()))
		{
			byte[] m_imgData = File.ReadAllBytes(Application.persistentDataPath + "/" + avatar.getCacheNameShirt());
			
			Texture2D img = new Texture2D(TEXTURE_SHIRT_WIDTH, TEXTURE_SHIRT_HEIGHT);
			img.LoadImage(m_imgData);
			return img;
		}
		
		return null;
	}
	
	
	/// <summary>
	/// Renders and writes each image only when its cache file is missing, so already-cached keys
	/// cost no render; it relies on applyEdit having textured the cubes first.
	/// </summary>
	public void save()
	{
		cameraShirt.GetComponent<Camera>().enabled = true;
		cameraSkin.GetComponent<Camera>().enabled = true;
		
		
		var tempRT = RenderTexture.active;
		if(!File.Exists(Application.persistentDataPath + "/" + avataredit.getCacheNameSkin()))  
		{
			Camera cam = cameraSkin.GetComponent<Camera>();
			
			// ReadPixels copies from RenderTexture.active, so the camera's target must be active
			// when it is called.
			RenderTexture.active = cam.targetTexture;
			cam.Render();
			
			 renderImage1 = new Texture2D(RenderTexture.active.width,RenderTexture.active.height);
			renderImage1.ReadPixels(new Rect(0f, 0f,RenderTexture.active.width,RenderTexture.active.height), 0, 0);
			renderImage1.Apply();
			
			// Apply has uploaded the read pixels; EncodeToPNG turns them into the bytes written
			// under the skin cache name.
			byte[] file = renderImage1.EncodeToPNG();
			
			// A failed write is ignored and leaves no file, so the next save tries again.
			try
			{
				System.IO.File.WriteAllBytes(Application.persistentDataPath+"/" + avataredit.getCacheNameSkin(), file);
			}
			catch(System.Exception)
			{
				
			}
		
		}
		
		if(!File.Exists(Application.persistentDataPath + "/" + avataredit.getCacheNameShirt())) 
		{
			Camera cam = cameraShirt.GetComponent<Camera>();
			
			RenderTexture.active = cam.targetTexture;
			cam.Render();

			
			 renderImage1 = new Texture2D(RenderTexture.active.width,RenderTexture.active.height);
			renderImage1.ReadPixels(new Rect(0f, 0f,RenderTexture.active.width,RenderTexture.active.height), 0, 0);
			renderImage1.Apply();
			
			byte[] file = renderImage1.EncodeToPNG();
			
			try
			{
				System.IO.File.WriteAllBytes(Application.persistentDataPath+"/" + avataredit.getCacheNameShirt(), file);
			}
			catch(System.Exception)
			{
				
			}
		}
		
		// Restores the earlier render target and switches the cameras off again, as applyEdit
		// does.
		RenderTexture.active = tempRT;
		
		cameraShirt.GetComponent<Camera>().enabled = false;
		cameraSkin.GetComponent<Camera>().enabled = false;
	}
}
