using UnityEngine;

/// <summary>
/// Singleton holding the weapons: 0 sniper rifle, 1 lightning gun, 2 usual gun. A mode offers some of
/// them, and in a loaded map the number keys switch to the first, second, ... offered weapon.
/// </summary>
public class WeaponsManager : MonoBehaviour
{
	public GameObject[] weapons;
	public int currentWeapon;
	public float recoilDistance = 0.1f;
	public float recoilReturnSpeed = 10f;

	private int[] offeredWeapons = new int[0];
	private Vector3[] restPositions;

	private static WeaponsManager _instance;
	public static WeaponsManager getInstance { get { return _instance; } }

	/// <summary>
	/// The first instance wins, as in GameUI.
	/// </summary>
	void Awake()
	{
		if (_instance != null) {
			DestroyImmediate (gameObject);
			return;
		}
		_instance = this;

		restPositions = new Vector3[weapons.Length];
		for (int i = 0; i < weapons.Length; i++)
			restPositions[i] = weapons[i].transform.localPosition;
	}

	/// <summary>
	/// Keeps the weapons a mode offers and activates offered[index].
	/// </summary>
	public void Initialize(int[] offered, int index)
	{
		offeredWeapons = offered;
		Activate (offered[index]);
	}

	/// <summary>
	/// Makes the weapon current: its object and scripts on, the other weapons off.
	/// </summary>
	public void Activate(int weapon)
	{
		currentWeapon = weapon;
		for (int i = 0; i < weapons.Length; i++)
			weapons[i].SetActive (i == weapon);
		foreach (MonoBehaviour script in weapons[weapon].GetComponents<MonoBehaviour>())
			script.enabled = true;
	}

	/// <summary>
	/// Hides every weapon, as in the menu.
	/// </summary>
	public void Deactivate()
	{
		for (int i = 0; i < weapons.Length; i++)
			weapons[i].SetActive (false);
	}

	/// <summary>
	/// Kicks the current weapon's model back; Update brings it back to rest.
	/// </summary>
	public void Recoil()
	{
		weapons[currentWeapon].transform.localPosition = restPositions[currentWeapon] - new Vector3 (0, 0, recoilDistance);
	}

	/// <summary>
	/// Shows or hides the weapon models by the weapon visibility option.
	/// </summary>
	public void SetVisibility()
	{
		foreach (MeshRenderer model in GetComponentsInChildren<MeshRenderer>(true))
			model.enabled = OptionsManager.getInstance.weaponVisibility;
	}

	void Update()
	{
		if (GameManager.getInstance.sceneLoaded)
		{
			for (int i = 0; i < offeredWeapons.Length; i++)
			{
				if (Input.GetKeyDown (KeyCode.Alpha1 + i))
					Activate (offeredWeapons[i]);
			}
		}

		Transform model = weapons[currentWeapon].transform;
		model.localPosition = Vector3.Lerp (model.localPosition, restPositions[currentWeapon], recoilReturnSpeed * Time.deltaTime);
	}
}
