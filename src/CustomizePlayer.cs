using UnityEngine;

/// <summary>
/// Dresses a 3D player model as a Player (items, skin, number) and gives the skills of that player.
/// The model is loaded from Resources (MODELS_PATH + the avatar's model, the generic one by
/// gender) under this object, and loaded again when a caller has destroyed it or another model is
/// needed. A generic model wears the avatar's skin and shirt textures, baked by
/// AvatarEditController and cached as files.
/// </summary>
public class CustomizePlayer : MonoBehaviour
{
	public PlayerModel Model;

	const string MODELS_PATH = "Prefabs/Players/";
	const string MODEL_GENERIC_MALE = "GenericMale";
	const string MODEL_GENERIC_FEMALE = "GenericFemale";

	/// <summary>
	/// Skill of a bronze player at level 0; each rank adds RANK_SKILL and each level LEVEL_SKILL, up
	/// to 100.
	/// </summary>
	const int BASE_SKILL = 10;
	const int RANK_SKILL = 20;
	const int LEVEL_SKILL = 2;

	/// <summary>
	/// Skills of an empty slot or of a match without player data.
	/// </summary>
	const int DEFAULT_SKILL = 50;

	/// <summary>
	/// Dresses the model as player; null (an empty team slot, a match without data) shows the
	/// generic male model as it comes.
	/// </summary>
	public void Customize(Player player)
	{
		string modelName = GetModelName(player);

		// A model destroyed by a caller compares equal to null, as Unity objects do.
		if (Model == null || Model.gameObject.name != modelName)
		{
			if (Model != null)
				Destroy(Model.gameObject);

			GameObject prefab = Resources.Load(MODELS_PATH + modelName) as GameObject;
			GameObject model = (GameObject)Instantiate(prefab, transform.position, transform.rotation);
			model.name = modelName;
			model.transform.SetParent(transform);
			Model = model.GetComponent<PlayerModel>();
		}

		if (player == null || player.avatar.model != AvatarEdit.MODEL.GENERIC)
			return;

		// Textures not baked yet leave the model as it is.
		Texture2D skin = player.avatar.getTextureSkin();
		if (skin != null)
			Model.renderer.material.mainTexture = skin;

		Texture2D shirt = player.avatar.getTextureShirt();
		if (shirt != null && Model.shirtRenderer != null)
			Model.shirtRenderer.material.mainTexture = shirt;
	}

	/// <summary>
	/// Velocity and defense from 0 to 100, by rank and level, raised by the percent of the Speed
	/// and Defense items the avatar wears; factor 1 is normal precision.
	/// </summary>
	public Skills GetSkills(Player player)
	{
		Skills skills = new Skills();
		skills.factor = 1.0f;

		if (player == null)
		{
			skills.velocity = DEFAULT_SKILL;
			skills.defense = DEFAULT_SKILL;
			return skills;
		}

		// A bronze player at level 10 has 30, a silver one at 20 has 70, a gold one at 30 has 100.
		int value = Mathf.Clamp(BASE_SKILL + RANK_SKILL * (int)player.rank + LEVEL_SKILL * player.level, 0, 100);
		float velocity = value;
		float defense = value;

		if (player.avatar != null && God.itemCollection != null)
		{
			int[] items = { player.avatar.skin, player.avatar.hair, player.avatar.eyes, player.avatar.mouth, player.avatar.band,
				player.avatar.shoes, player.avatar.armNumber, player.avatar.shirtNumber, player.avatar.ball };

			for (int i = 0; i < items.Length; i++)
			{
				ItemClothing item = God.itemCollection.findById(items[i]);
				if (item == null)
					continue;

				if (item.skill == ItemClothing.Skill.Speed)
					velocity += value * item.skillIncrement / 100.0f;
				else if (item.skill == ItemClothing.Skill.Defense)
					defense += value * item.skillIncrement / 100.0f;
			}
		}

		skills.velocity = Mathf.Clamp(Mathf.RoundToInt(velocity), 0, 100);
		skills.defense = Mathf.Clamp(Mathf.RoundToInt(defense), 0, 100);
		return skills;
	}

	/// <summary>
	/// The bone the ball is held by; a model without a hand bone holds it at its root.
	/// </summary>
	public Transform GetBallBone()
	{
		if (Model.ballBone != null)
			return Model.ballBone;
		return Model.transform;
	}

	/// <summary>
	/// Shows the textures AvatarEditController has just rendered, before they are saved: the model
	/// wears its capture cameras' render targets.
	/// </summary>
	public void setRenderTextures()
	{
		Model.renderer.material.mainTexture = God.avatarController.cameraSkin.GetComponent<Camera>().targetTexture;
		if (Model.shirtRenderer != null)
			Model.shirtRenderer.material.mainTexture = God.avatarController.cameraShirt.GetComponent<Camera>().targetTexture;
	}

	/// <summary>
	/// Lets go of the model's textures, so that Resources.UnloadUnusedAssets can free them.
	/// </summary>
	public void Release()
	{
		Model.renderer.material.mainTexture = null;
		if (Model.shirtRenderer != null)
			Model.shirtRenderer.material.mainTexture = null;
	}

	string GetModelName(Player player)
	{
		if (player == null || player.avatar == null)
			return MODEL_GENERIC_MALE;

		if (player.avatar.model != AvatarEdit.MODEL.GENERIC)
			return player.avatar.model.ToString();

		return player.avatar.isMale ? MODEL_GENERIC_MALE : MODEL_GENERIC_FEMALE;
	}
}
