using UnityEngine;

public class CostumeManager : MonoBehaviour 
{
	public static CostumeManager instance;
	public Material playerMaterial;				// 기본 플레이어복
	public Material playerDieByWatcherMaterial;	// 위쳐죽는복
	public Material playerDieByRunnerMaterial;	// 러너죽는복
	public Material playerDieByTankerMaterial;	// 탱커죽는복
	public Texture[] playerTexture;				// 플레이어 의상 전부
	public Material citizenDogMomMaterial;		// 강아지 아줌마 의상
	public Texture[] citizenDogMomTexture;		// 강아지 아줌마 의상 전부
	public Material citizenDogMaterial;			// 강아지 의상
	public Texture[] citizenDogTexture;			// 강아지 의상 전부
	public Material citizenFatMaterial;			// 뚱뚱한 점원 의상
	public Texture[] citizenFatTexture;			// 뚱뚱한 점원 의상 전부
	public Material citizenKidMomMaterial;		// 어린아이의 엄마 의상
	public Texture[] citizenKidMomTexture;		// 어린아이의 엄마 의상 전부
	public Material citizenKidMaterial;			// 어린아이 의상
	public Texture[] citizenKidTexture;			// 어린아이 의상 전부
	public tk2dSprite weaponSprite;				// 플레이어가 들고있는 무기 스프라이트

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// UserData.costumeNum indexes every texture array, so each array needs more than costumeNum
	/// entries. These are shared material assets, so every renderer that uses them changes at once.
	/// </summary>
	public void SetCostume()
	{
		int costumeNum = UserData.costumeNum;

		playerMaterial.mainTexture = playerTexture[costumeNum];
		// Death materials get the same texture so the costume stays the same when the player dies.
		playerDieByWatcherMaterial.mainTexture = playerTexture[costumeNum];
		playerDieByRunnerMaterial.mainTexture = playerTexture[costumeNum];
		playerDieByTankerMaterial.mainTexture = playerTexture[costumeNum];
		citizenDogMaterial.mainTexture = citizenDogTexture[costumeNum];
		citizenDogMomMaterial.mainTexture = citizenDogMomTexture[costumeNum];
		citizenFatMaterial.mainTexture = citizenFatTexture[costumeNum];
		citizenKidMomMaterial.mainTexture = citizenKidMomTexture[costumeNum];
		citizenKidMaterial.mainTexture = citizenKidTexture[costumeNum];
		switch(costumeNum)
		{
		// The default costume uses the axe in episode 4 and the plain knife everywhere else.
		case 0:
			if(StageManager.instance.stageData._episodeID == 4) { weaponSprite.SetSprite("ingame_common_weapon_axe"); } 
			else { weaponSprite.SetSprite("ingame_common_weapon_knife"); };
			break;
		case 1:
			weaponSprite.SetSprite("ingame_common_weapon_knife1");
			break;
		case 2:
			weaponSprite.SetSprite("ingame_common_weapon_knife2");
			break;
		case 3:
			weaponSprite.SetSprite("ingame_common_weapon_knife3");
			break;
		// Any costume number above 4 leaves the weapon sprite unchanged.
		case 4:
			weaponSprite.SetSprite("ingame_common_weapon_knife4");
			break;
		}
	}

	void OnDestroy()
	{
		instance = null;
	}
}
