/*
 * Runs the garage scene. It shows one display copy of the selected car prefab with its driving
 * parts switched off. It loads that car's saved paint, rim and decal into working indices and
 * toggles the menu panels. The choose methods preview an item, then either open the purchase bar
 * or accept at once. AcceptPurchase deducts coins from PlayerPrefs and saves all three indices
 * through CarCustomSettings. CancelPurchase restores the saved look, and StartRace carries the
 * display car into the loaded level.
 */
using UnityEngine;
using UnityEngine.UI;

public class GarageController : MonoBehaviour {

	void Start()
	{
		// Defaults are written only when the key is absent, so a first run starts with sound on
		// and 1000 coins.
		if(!PlayerPrefs.HasKey("sound"))
		{
			PlayerPrefs.SetInt("sound",1);
		}

		if(!PlayerPrefs.HasKey("Coins"))
		{
			PlayerPrefs.SetInt("Coins",1000);
		}
		PlaceSelectedCar();
		ShowMainMenu();
		// AdsControl.Instance is dereferenced directly, so that singleton has to exist before this
		// scene starts.
		AdsControl.Instance.lvl1music.Pause();
		AdsControl.Instance.lvl2music.Pause();
		AdsControl.Instance.lvl3music.Pause();
		AdsControl.Instance.lvl4music.Pause();
	}

	void Update()
	{
		// Coins are read from PlayerPrefs every frame, so a purchase shows in the counter on the
		// next frame.
		CoinsCounterText.text=PlayerPrefs.GetInt("Coins").ToString()+" coins";
	}

	
	public void SelectPrevCar()
	{
		currentCar--;
		// Wraps around: with three prefabs, stepping back from 0 gives 2.
		if (currentCar == -1)
		{
			currentCar = CarPrefabs.Length-1;
		}
		PlaceSelectedCar();
	}

	public void SelectNextCar()
	{
		currentCar++;
		// With three prefabs, stepping on from 2 gives 0.
		if (currentCar == CarPrefabs.Length)
		{
			currentCar = 0;
		}
		PlaceSelectedCar();
	}


	private void PlaceSelectedCar()
	{
		// The previous display car is destroyed so only one copy stays in the scene.
		if(currentCarObj != null)
		{
			Destroy(currentCarObj);
		}
		currentCarObj = Instantiate (CarPrefabs [currentCar],CarSpot.transform.position + Vector3.up * 0.5f,CarSpot.transform.rotation) as GameObject;
		// Input, collision, HUD and audio components are disabled and the Timer child hidden, so
		// the car sits still as a showroom model.
		currentCarObj.GetComponent<UnityStandardAssets.Vehicles.Car.CarUserControl> ().enabled = false;
		currentCarObj.GetComponent<CollisionDetect> ().enabled = false;
		currentCarObj.GetComponent<MotorGUI> ().enabled = false;
		currentCarObj.GetComponent<UnityStandardAssets.Vehicles.Car.CarAudio> ().enabled = false;
		currentCarObj.transform.FindChild ("Timer").gameObject.SetActive (false);
		// LoadCar must come before reading the fields; it also creates the dictionary that SaveCar
		// needs later.
		currentCarObj.GetComponent<CarCustomSettings> ().LoadCar ();
		currentColor = currentCarObj.GetComponent<CarCustomSettings> ().colorInt;
		currentRim = currentCarObj.GetComponent<CarCustomSettings> ().rimInt;
		currentDecal = currentCarObj.GetComponent<CarCustomSettings> ().decalInt;
		// These setters act on every object tagged CarBody or CarRim in the scene, not only on
		// currentCarObj.
		SetCarColor ();
		SetCarRims ();
		SetCarDecal ();
		currentCarObj.GetComponent<UnityStandardAssets.Vehicles.Car.CarController> ().PosTyres ();
	}

	/// <summary>
	/// Each Show method sets all nine panels explicitly, so the previous panel state never carries
	/// over.
	/// </summary>
	public void ShowMenuSelect()
	{
		MainMenu.SetActive(false);
		LevelSelect.SetActive(false);
		CarStats.SetActive(true);
		CarSelect.SetActive(true);
		ColorSelect.SetActive(false);
		DecalSelect.SetActive(false);
		RimsSelect.SetActive(false);
		UpgradesSelect.SetActive(false);
		PurchaseBar.SetActive(false);
		AudioSource.PlayClipAtPoint(clickSound,Camera.main.transform.position);
	}

	public void ShowLevelSelect()
	{
		MainMenu.SetActive(false);
		LevelSelect.SetActive(true);
		CarStats.SetActive(false);
		CarSelect.SetActive(false);
		ColorSelect.SetActive(false);
		DecalSelect.SetActive(false);
		RimsSelect.SetActive(false);
		UpgradesSelect.SetActive(false);
		PurchaseBar.SetActive(false);
		AudioSource.PlayClipAtPoint(clickSound,Camera.main.transform.position);
	}
	
	public void ShowMainMenu()
	{
		MainMenu.SetActive(true);
		LevelSelect.SetActive(false);
		CarStats.SetActive(false);
		CarSelect.SetActive(false);
		ColorSelect.SetActive(false);
		DecalSelect.SetActive(false);
		RimsSelect.SetActive(false);
		UpgradesSelect.SetActive(false);
		PurchaseBar.SetActive(false);
		AudioSource.PlayClipAtPoint(clickSound,Camera.main.transform.position);
	}
	
	public void ShowColorMenu()
	{
		MainMenu.SetActive(false);
		LevelSelect.SetActive(false);
		CarStats.SetActive(true);
		CarSelect.SetActive(true);
		ColorSelect.SetActive(true);
		DecalSelect.SetActive(false);
		RimsSelect.SetActive(false);
		UpgradesSelect.SetActive(false);
		PurchaseBar.SetActive(false);

		int color=0;
		// Swatch i gets colors[i], so Sliding Area needs at least as many children as colors has
		// entries.
		foreach (PaintColor col in colors)
		{
			GameObject swatch =ColorSelect.transform.FindChild("ColorBar/Sliding Area").GetChild(color).gameObject;
			swatch.GetComponent<Image>().color= col.color;
			color++;
		}
		AudioSource.PlayClipAtPoint(clickSound,Camera.main.transform.position);
	}

	public void ShowRimsMenu()
	{
		MainMenu.SetActive(false);
		LevelSelect.SetActive(false);
		CarStats.SetActive(true);
		CarSelect.SetActive(true);
		ColorSelect.SetActive(false);
		DecalSelect.SetActive(false);
		RimsSelect.SetActive(true);
		UpgradesSelect.SetActive(false);
		PurchaseBar.SetActive(false);
		AudioSource.PlayClipAtPoint(clickSound,Camera.main.transform.position);
	}
	
	public void ShowDecalMenu()
	{
		MainMenu.SetActive(false);
		LevelSelect.SetActive(false);
		CarStats.SetActive(true);
		CarSelect.SetActive(true);
		ColorSelect.SetActive(false);
		DecalSelect.SetActive(true);
		RimsSelect.SetActive(false);
		UpgradesSelect.SetActive(false);
		PurchaseBar.SetActive(false);
		AudioSource.PlayClipAtPoint(clickSound,Camera.main.transform.position);
	}

	public void ShowUpgradesMenu()
	{
		MainMenu.SetActive(false);
		LevelSelect.SetActive(false);
		CarStats.SetActive(true);
		CarSelect.SetActive(true);
		ColorSelect.SetActive(false);
		DecalSelect.SetActive(false);
		RimsSelect.SetActive(false);
		UpgradesSelect.SetActive(true);
		PurchaseBar.SetActive(false);
		AudioSource.PlayClipAtPoint(clickSound,Camera.main.transform.position);
	}
	
	public void chooseColor(int color)
	{
		// The choice is previewed at once. A priced item opens the purchase bar in place of the
		// car selector. A free one goes straight to AcceptPurchase with cost 0.
		currentColor = color;
		SetCarColor();
		if(colors[color].cost>0)
		{
			PurchaseBar.SetActive(true);
			CarSelect.SetActive(false);
			PurchaseBar.transform.FindChild("PriceText").GetComponent<Text>().text=colors[color].cost.ToString();
		}
		else
		{
			this.AcceptPurchase();
		}
		AudioSource.PlayClipAtPoint(colorSound,Camera.main.transform.position);
	}
	
	private void SetCarColor()
	{
		foreach(GameObject body in GameObject.FindGameObjectsWithTag("CarBody")){
			// Reading Renderer.material gives each renderer its own material instance, so shared
			// materials are not altered.
			body.GetComponent<Renderer>().material.color = colors[currentColor].color;
		}
	}
	
	public void CancelPurchase()
	{
		// All three indices go back to the saved values, whichever item was being previewed.
		currentColor = currentCarObj.GetComponent<CarCustomSettings> ().colorInt;
		SetCarColor ();
		currentRim = currentCarObj.GetComponent<CarCustomSettings> ().rimInt;
		SetCarRims ();
		currentDecal = currentCarObj.GetComponent<CarCustomSettings> ().decalInt;
		SetCarDecal ();
		PurchaseBar.SetActive(false);
		CarSelect.SetActive(true);
		AudioSource.PlayClipAtPoint(clickSound,Camera.main.transform.position);
	}
	
	public void AcceptPurchase()
	{		
		int cost=0;

		// The price comes from whichever customization panel is active; with none active, for
		// example on the upgrades panel, cost stays 0.
		if (ColorSelect.activeInHierarchy) {
			cost=colors[currentColor].cost;
		}
		
		if (RimsSelect.activeInHierarchy) {
			cost=rims[currentRim].cost;
		}
		
		if (DecalSelect.activeInHierarchy) {
			cost=decals[currentDecal].cost;
		}

		if(cost<=PlayerPrefs.GetInt("Coins"))
		{
			// All three current indices are saved, not only the one just bought.
			currentCarObj.GetComponent<CarCustomSettings>().colorInt=currentColor;
			currentCarObj.GetComponent<CarCustomSettings>().rimInt=currentRim;
			currentCarObj.GetComponent<CarCustomSettings>().decalInt=currentDecal;
			currentCarObj.GetComponent<CarCustomSettings>().SaveCar();
			PurchaseBar.SetActive(false);
			CarSelect.SetActive(true);
			AudioSource.PlayClipAtPoint(buySound,Camera.main.transform.position);
			// Coins drop by the cost after saving, for example 1000 minus 250 leaves 750.
			PlayerPrefs.SetInt("Coins",PlayerPrefs.GetInt("Coins")-cost);
			PlayerPrefs.Save();
		}
		else
		{
			// With too few coins only the error sound plays, and the purchase bar stays open with
			// the preview still shown.
			AudioSource.PlayClipAtPoint(errorSound,Camera.main.transform.position);
		}
	}

	//Rims
	public void chooseRim(int rim)
	{
		currentRim = rim;
		SetCarRims();
		if(rims[rim].cost>0)
		{
			PurchaseBar.SetActive(true);
			CarSelect.SetActive(false);
			PurchaseBar.transform.FindChild("PriceText").GetComponent<Text>().text=rims[rim].cost.ToString();
		}
		else
		{
			this.AcceptPurchase();
		}
		AudioSource.PlayClipAtPoint(rimSound,Camera.main.transform.position);
	}
	
	private void SetCarRims()
	{
		foreach(GameObject wheel in GameObject.FindGameObjectsWithTag("CarRim")){
			// The previous rim, held as the wheel's first child, is removed and the wheel's own
			// mesh hidden before a fresh copy of the chosen rim is parented to it.
			if(wheel.transform.childCount>0){
				Destroy(wheel.transform.GetChild(0).gameObject);
			}
			wheel.GetComponent<MeshRenderer>().enabled = false;
			
			GameObject newRim;
			newRim = Instantiate(rims[currentRim].gameObject,wheel.transform.position,wheel.transform.rotation) as GameObject;
			newRim.transform.parent = wheel.transform;
			// On the two wheels with these names, the new rim's first child is turned half a turn
			// about Y.
			if(wheel.name == "Bullet350Wheel_LF" || wheel.name == "Bullet350Wheel_LB"){
				newRim.transform.GetChild(0).transform.Rotate(0,180,0);
			}
		}
	}

	//Decals
	public void chooseDecal(int decal)
	{
		currentDecal = decal;
		SetCarDecal();
		if(decals[decal].cost>0)
		{
			PurchaseBar.SetActive(true);
			CarSelect.SetActive(false);
			PurchaseBar.transform.FindChild("PriceText").GetComponent<Text>().text=decals[decal].cost.ToString();
		}
		else
		{
			this.AcceptPurchase();
		}
		AudioSource.PlayClipAtPoint(decalSound,Camera.main.transform.position);
	}
	
	private void SetCarDecal()
	{
		foreach(GameObject body in GameObject.FindGameObjectsWithTag("CarBody")){
			// The decal is applied through the shader texture property _DecalMap on each tagged
			// body.
			body.GetComponent<Renderer>().material.SetTexture ("_DecalMap",decals [currentDecal].texture);
		}
	}

	public void StartRace(int level)
	{
		Debug.Log ("Loading Race" + level);
		// DontDestroyOnLoad keeps the display car alive through the scene change; the level is
		// loaded by build index.
		DontDestroyOnLoad (currentCarObj);
		Application.LoadLevel(level);
	}

	//sounds
	public AudioClip colorSound;
	public AudioClip rimSound;
	public AudioClip decalSound;
	public AudioClip clickSound;
	public AudioClip buySound;
	public AudioClip errorSound;

	public GameObject[] CarPrefabs;
	public GameObject CarSpot;
	
	public GameObject MainMenu;
	public GameObject LevelSelect;
	public GameObject CarStats;
	public GameObject CarSelect;
	public GameObject ColorSelect;
	public GameObject DecalSelect;
	public GameObject RimsSelect;
	public GameObject UpgradesSelect;
	public GameObject PurchaseBar;
	
	public Text CoinsCounterText;
		
	private GameObject currentCarObj;
	
	/// <summary>
	/// Index into CarPrefabs, starting at 0 and kept in range by the wrap in SelectPrevCar and
	/// SelectNextCar.
	/// </summary>
	private int currentCar;
	
	/// <summary>
	/// These arrays are indexed by currentColor, currentRim and currentDecal and by the UI's choose
	/// arguments.
	/// </summary>
	public PaintColor[] colors;
	public RimWheel[] rims;
	public CarDecal[] decals;
	
	//CustomSettings
	private int currentColor, currentRim, currentDecal;
}
