/*
 * Builds a hexagon-grid map of the clan-war island from stored map data, places city buildings on
 * its hexes, and recolours those buildings whenever clan war data changes. On the first enable,
 * BuildMap lays out hexes in HexMatrix. LoadCities then reads HexMatrix to place buildings and
 * records them by city ID in BuildingObjects. UpdateBuildings hides every building and re-shows
 * some as enemy, captured or under attack, based on region counts. Each frame, Update clamps the
 * scrolled map root inside fixed bounds, and the static Instance points to the most recently
 * awakened component.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;



public class ClanWarIsland : MonoBehaviour
{
	public static ClanWarIsland Instance;
	public static System.Action OnMapLoaded;

	/// <summary>
	/// BuildMap overwrites Width and Height with the stored map's size, so these starting values
	/// only matter before the first build.
	/// </summary>
	public static float Scale = 0.55f;
	public static int Width = 5;
	public static int Height = 5;
	public static int IslandID = 1;

	private float width = 15;
	private float height = 8;

	public ScrollRect MapScroll;

	public GameObject ScrollObject;
	private float MoveTimeSpeed = 1;
	private Vector3 StartPosition = new Vector3(0, 0, 0);
	public float BottomOffset = 50;

	/// <summary>
	/// BuildMap replaces this with the distance between the first and last hex centres, not the
	/// full sprite extent.
	/// </summary>
	private Vector2 MapSize = new Vector2(3994, 2577);

	public Color HiddenColor;
	public Color CapturedColor;
	public Color EnemyColor;

	public Color AttackColor;

	public bool MapLoaded;

	private float LastMove;

	/// <summary>
	/// Keyed by city ID. UpdateBuildings reads IDs 1 upward, 8 upward and 2 through the indexer, so
	/// each of those IDs must have been loaded or a KeyNotFoundException is thrown.
	/// </summary>
	Dictionary<int, ClanBuilding> BuildingObjects = new Dictionary<int, ClanBuilding>();

	public List<GameObject> HexesList = new List<GameObject>();
	public Dictionary<int, GameObject> HexesDictionary = new Dictionary<int, GameObject>();
	List<GameObject> RowsList = new List<GameObject>();

	GameObject[,] HexMatrix;

	private const float HexagonR = 108;
	private const float HexagonD = 216;

	private const float Sqrt3 = 1.7320508f;
	/// <summary>
	/// Horizontal step between hex columns: Sqrt3 × HexagonR = 1.7320508 × 108 ≈ 187.06. HexagonY
	/// is the vertical step between rows.
	/// </summary>
	private const float HexagonX = 187.06148f;
	private const float HexagonY = 127;

	public Transform MapRootObject;
	public GameObject WarFire;

	GameObject IslandParent;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{

		ClanWarController.OnDataUpdate += UpdateBuildings;
	}

	void OnDestroy()
	{
		ClanWarController.OnDataUpdate -= UpdateBuildings;
	}

	bool AllowPress = true;

	//------------------------------------load hexes-------------------------

	public void LoadHexes()
	{
	}

	//------------------------------------update buildings-------------------------

	int FireBuildingID = 0;
	/// <summary>
	/// Created once during a war and kept while non-null. It is parented to building 2, so it is
	/// hidden whenever that building is deactivated.
	/// </summary>
	GameObject FireParticles;

	/// <summary>
	/// Runs from OnEnable and on every ClanWarController.OnDataUpdate. It needs BuildingObjects
	/// filled, so LoadCities must have run first.
	/// </summary>
	public void UpdateBuildings()
	{
		BalanceController.Instance.UpdateClanIncome();

		//allbuildings hide
		int OpponentRegionCount = 0;
		int OwnRegionCount = 0;

		// Everything starts hidden so that any building not re-marked below stays off.
		foreach (KeyValuePair<int, ClanBuilding> Pair in BuildingObjects)
		{
			ClanBuilding clanbuilding = Pair.Value;
			clanbuilding.SetStatus(CastleStatus.Hidden);
			clanbuilding.gameObject.SetActive(false);
		}

		if (ClanWarController.Instance.IsHasClanWarNow())
		{
			// When the player's clan is not ClanID1, Clan1's regions go into OpponentRegionCount; only
			// the side that was null-checked is tested, the other is read directly.
			if (ClanController.Instance.ClanID != ClanWarController.Instance.ClanID1)
			{
				if (ClanWarController.Instance.Clan1 != null)
				{
					OpponentRegionCount = ClanWarController.Instance.Clan1.Regions;
					OwnRegionCount = ClanWarController.Instance.Clan2.Regions;
				}
			}
			else
			{
				if (ClanWarController.Instance.Clan2 != null)
				{
					OpponentRegionCount = ClanWarController.Instance.Clan2.Regions;
					OwnRegionCount = ClanWarController.Instance.Clan1.Regions;
				}
			}
		}
		// Zero own regions falls back to the clan's region count, and to 1 when that is also
		// zero, so at least castles 1 and 2 are always marked captured.
		if (OwnRegionCount == 0)
		{
			if (ClanController.Instance.RegionsCount > 0)
			{
				OwnRegionCount = ClanController.Instance.RegionsCount;
			}
			else
			{
				OwnRegionCount = 1;
			}
		}

		int ind = 1;

		// Enemy buildings use consecutive IDs from 8. A count of 3 marks IDs 8, 9 and 10, while a
		// count of exactly 7 stops at 6 and marks IDs 8 to 13.
		if (OpponentRegionCount > 0)
		{
			int enemyid = 8;
			while ((OpponentRegionCount == 7) ? (ind < OpponentRegionCount) : (ind <= OpponentRegionCount))
			{
				// The null check covers only null entries stored in the dictionary; an absent ID
				// throws here.
				ClanBuilding clanbuilding = BuildingObjects[enemyid];
				if (clanbuilding != null)
				{
					clanbuilding.SetStatus(CastleStatus.Enemy);
					clanbuilding.gameObject.SetActive(true);
				}
				ind++;
				enemyid++;
			}
		}
		if (OwnRegionCount > 0)
		{

			int castleID = 1;
			// Marks one more castle than OwnRegionCount, except at 7. OwnRegionCount 1 marks IDs 1
			// and 2, 3 marks IDs 1 to 4, and 7 marks IDs 1 to 7.
			while ((OwnRegionCount == 7) ? (castleID < OwnRegionCount + 1) : (castleID <= OwnRegionCount + 1))
			{
				ClanBuilding clanbuilding = BuildingObjects[castleID];
				if (clanbuilding != null)
				{
					clanbuilding.SetStatus(CastleStatus.Captured);
					clanbuilding.gameObject.SetActive(true);
				}
                Debug.Log("BuildingObjects - " + BuildingObjects[castleID]);
				castleID++;
			}
		}

		// Building 2 gets a final override. During a war it becomes UnderAttack; otherwise it ends
		// hidden even though the own-castle loop just marked it captured.
		ClanBuilding clanbuildingMain = BuildingObjects[2];
		if (ClanWarController.Instance.IsHasClanWarNow())
		{
			clanbuildingMain.SetStatus(CastleStatus.UnderAttack);
			if (FireParticles == null)
			{
				FireBuildingID = clanbuildingMain.CityID;

				// The fire spawns at the building's world position, then its local position and
				// scale are reset to the prefab's own values after parenting, so it sits relative
				// to the building.
				FireParticles = MonoBehaviour.Instantiate(WarFire, clanbuildingMain.transform.position, Quaternion.identity);
				FireParticles.transform.SetParent(clanbuildingMain.transform);
				FireParticles.transform.localPosition = WarFire.transform.localPosition;
				FireParticles.transform.localScale = WarFire.transform.localScale;
			}
			clanbuildingMain.gameObject.SetActive(true);
		}
		else
		{

			clanbuildingMain.SetStatus(CastleStatus.Hidden);
			clanbuildingMain.gameObject.SetActive(false);
		}
	}

	Vector3 RootPos;
	void Update()
	{

		// Clamps the map root to x in [-290, 124] and y in [-130, -13]. For example, x = 150
		// becomes 124, and StopMovement cancels the scroll's inertia so it does not push back out.
		if (gameObject.activeInHierarchy)
		{
			RootPos = MapRootObject.transform.localPosition;

			bool NeedStop = true;
			if (RootPos.x > 124)
			{
				RootPos.x = 124;
				NeedStop = false;
			}
			if (RootPos.x < -290)
			{
				RootPos.x = -290;
				NeedStop = false;
			}

			if (RootPos.y > -13)
			{
				RootPos.y = -13;
				NeedStop = false;
			}
			if (RootPos.y < -130)
			{
				RootPos.y = -130;
				NeedStop = false;
			}
			if (NeedStop == false)
			{
				MapScroll.StopMovement();

				MapRootObject.transform.localPosition = RootPos;
			}
		}
	}

	void OnEnable()
	{
		// Both steps run on this instance's first enable only; LoadCities needs HexMatrix from
		// BuildMap.
		if (!MapLoaded)
		{
			BuildMap();
		}
		if (!MapLoaded)
		{
			LoadCities();
		}
		UpdateBuildings();
		// This start position lies inside the clamp bounds Update enforces, and it is reapplied on
		// every enable.
		MapRootObject.transform.localPosition = new Vector2(-85, -45);

	}

	/// <summary>
	/// Hexes run left to right in HexagonX steps and top to bottom in HexagonY steps, starting from
	/// the top-left so the grid is centred. With Width 5, w = 4 × 187.06 ≈ 748.25, so the first
	/// column sits at x ≈ -374.12.
	/// </summary>
	public void BuildMap()
	{
		MapStructure structure = Storage.Instance.ClanWarMap;

		Width = structure.Width; Height = structure.Height;

		float w = (Width - 1) * HexagonX;
		float h = (Height - 1) * HexagonY;
		MapSize = new Vector2(w, h);

		StartPosition = new Vector3(-w * 0.5f, h * 0.5f, 0);

		Vector3 hexPos = new Vector3(StartPosition.x, StartPosition.y, StartPosition.z);

		ScrollObject.transform.localPosition = Vector3.zero;

		bool IsOddrow = true;

		int extraY = 0;

		HexMatrix = new GameObject[Width, Height + extraY];

		float hexagonR = HexagonR;
		float hexagonD = hexagonR * 2f;
		float hexagonX = Sqrt3 * hexagonR;

		int hexnameid = 0;

		int rownameid = 0;

		// Each call adds a fresh parent under MapRootObject to hold this build's row objects.
		IslandParent = new GameObject();
		IslandParent.name = "Island" + WorldController.IslandID;
		IslandParent.transform.SetParent(MapRootObject);
		IslandParent.transform.localScale = Vector3.one;

		Vector3 targetScale = new Vector3(1, 1, 1);

		for (int currentRow = 0; currentRow < Height + extraY; currentRow++)
		{
			GameObject row = new GameObject();
			row.transform.SetParent(IslandParent.transform);
			row.transform.localScale = Vector3.one;
			row.name = "row" + rownameid;

			GameObject row2 = new GameObject();
			row2.transform.SetParent(IslandParent.transform);
			row2.transform.localScale = Vector3.one;
			row2.name = "row" + rownameid;


			for (int currentCells = 0; currentCells < Width; currentCells++)
			{
				GameObject CurrentHexSample;
				HexInfo currentHex;

				// Rows past Height exist only when extraY is positive; those rows get a random hex
				// type from 0 to 19.
				if (currentRow < Height)
				{
					currentHex = Storage.Instance.GetClanMapHex(currentCells, currentRow);
				}
				else
				{
					currentHex = new HexInfo();
					currentHex.HexType = UnityEngine.Random.Range(0, 20);
				}

				CurrentHexSample = MapController.Instance.GetClanMapHex(currentHex.HexType);

				GameObject hex = Instantiate(CurrentHexSample, hexPos, CurrentHexSample.transform.rotation);
				Vector3 localpos = hexPos;
				// Even columns are raised by 63.5, half a row step, to form the staggered hex
				// layout. Even and odd columns go to separate row objects, so their draw order is
				// kept apart.
				if (currentCells % 2 == 0)
				{
					localpos.y += 63.5f;

					hex.transform.SetParent(row.transform);
				}
				else
				{
					hex.transform.SetParent(row2.transform);
				}

				Image im = hex.GetComponent<Image>();
				// Shifts each hex so its sprite's visual centre lands on the grid point, whatever
				// its pivot. For a sprite 200 tall with pivot y 40, the offset is 100 − 40 = +60.
				float pivotOffset = im.sprite.rect.height * 0.5f - im.sprite.pivot.y;


				localpos.y += pivotOffset;

				hex.transform.localScale = targetScale;
				hex.transform.SetAsLastSibling();
				hex.transform.localPosition = localpos;
				hex.name = "Hex_" + hexnameid;
				// Indexed as [column, row], matching the city X and Y used by LoadCities.
				HexMatrix[currentCells, currentRow] = hex;




				hexPos.Set(hexPos.x + HexagonX, hexPos.y, hexPos.z);

				hexnameid++;

			}
			// After a row, x returns to the left edge and y moves down one row step.
			hexPos.Set(StartPosition.x, hexPos.y - HexagonY, hexPos.z);
			rownameid += 2;
		}
	}
	/// <summary>
	/// For each city with a known building prefab and an existing hex, it places the building just
	/// below that hex's world position and registers it by city ID. City coordinates outside
	/// HexMatrix throw.
	/// </summary>
	public void LoadCities()
	{


		MapStructure structure = Storage.Instance.ClanWarMap;

		for (int i = 0; i < structure.GetCityCount(); i++)
		{
			CityInfo city = structure.GetCityWithIndex(i);
			if (city != null)
			{
				GameObject building = Storage.Instance.GetClanBuilding(city.CityType);
				if (building != null)
				{

					GameObject HexSample = HexMatrix[city.X, city.Y];
					if (HexSample != null)
					{
						Vector3 pos = new Vector3(HexSample.transform.position.x, HexSample.transform.position.y - 0.38f);
						GameObject currentbuilding = Instantiate(building, pos, Quaternion.identity);
						currentbuilding.transform.SetParent(MapRootObject.transform);
						currentbuilding.transform.localScale = Vector3.one;
						ClanBuilding cb = currentbuilding.GetComponent<ClanBuilding>();

						cb.CityID = city.CityID;

						// With duplicate city IDs the first building stays registered, but the
						// later one is still instantiated on the map.
						if (!BuildingObjects.ContainsKey(city.CityID))
						{
							BuildingObjects.Add(city.CityID, cb);
						}
					}
				}

			}

		}
		// Set even when no city was placed, so neither BuildMap nor LoadCities runs again for this
		// instance.
		MapLoaded = true;

	}
	public void OnPress()
	{
	}


	public void OnScroll()
	{
	}
}
