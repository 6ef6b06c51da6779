using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps the open ends of the track in pPiece, attaches new portions to them as the player
/// advances, and keeps at most a few portions alive.
/// </summary>
public class CreatePath : MonoBehaviour {
    
    private List<Piece> pPiece; //to know if we need to build the next portion(s)
    
    public static CreatePath instance;
    
    [HideInInspector]
    public bool isCalibration = false;
    
    //TO CHOOSE START LVL FOR A SPECIFIC LVL. separate both par for get lvlstep accordly to player p)art
    [Range(1,7)]
    public int startLvl;
    [Range(1,10)]
    public int startLvlStep;

    public static GameObject straightBlock; //Portion where you calibrate your steps

    private GameObject firstPortion; //The first portion in the scene, generating all the others
    public GameObject lastTutoPortionInst;
    public Vector3 lastTutoPortionInstWorldRot;
    public Vector3 lastTutoPortionInstWorldPos;

    public int currentLevel;
    public int currentLvlStep = 0;
    private int pieceCount = 0;
    private int tutoPieceCount;

    private bool isEndTutoPortion;
    
    public List<GameObject> lastSpawnedPortions = new List<GameObject>();
    private int maxPortionsCount = 5;

    public int[] portionsPerLevel = new int[]{2,2,2,2,2,2,2,2};

    private void Awake() {
        tutoPieceCount = 0;

        instance = this;
		pPiece = new List<Piece>();
		firstPortion = GameObject.Find("first");
		// The inactive copy is the template for calibration and reset portions, so it has to be
		// taken before the first portion can be destroyed.
		straightBlock = Instantiate(firstPortion);
        straightBlock.name = "straight";
        straightBlock.SetActive(false);

        // The first portion's attach point is the first child of its second child. Reset uses the
        // first child of the first child instead.
        pPiece.Add(firstPortion.transform.GetChild(1).GetChild(0).gameObject.AddComponent<Piece>()); //We do it this way because we need to destroy then the firstPortion using Destroy, then call 

        lastSpawnedPortions.Add(firstPortion);

        LoadPortionsPerLevel();
	}

    public void AwakeAfterStartTuto() {
        tutoPieceCount = 0;
        lastSpawnedPortions.Clear();
        pPiece.Clear();

        isEndTutoPortion = true;

        GameObject lastPortionTutoGO = Instantiate(lastTutoPortionInst);
        lastPortionTutoGO.transform.localEulerAngles = lastTutoPortionInstWorldRot;
        lastPortionTutoGO.transform.position = lastTutoPortionInstWorldPos;

        lastPortionTutoGO.name = "straightTuto";
        lastPortionTutoGO.SetActive(false);

        pPiece.Add(lastPortionTutoGO.transform.GetChild(1).GetChild(0).gameObject.AddComponent<Piece>()); //We do it this way because we need to destroy then the firstPortion using Destroy, then call 

        lastSpawnedPortions.Add(lastPortionTutoGO);
        
        LoadPortionsPerLevel();

        StartBuild();
    }

    public void SavePortionsPerLevel(int[] a_portionsPerLevel) {
        // Writes one key per level. LoadPortionsPerLevel only checks key 0, so the saved array has
        // to cover every level.
        for (int i = 0; i != a_portionsPerLevel.Length; ++i) {
            PlayerPrefs.SetInt("PortionsPerLevel" + i, a_portionsPerLevel[i]);
        }
        LoadPortionsPerLevel();
    }

    private void LoadPortionsPerLevel() {
        // Only key 0 is checked. A saved array shorter than portionsPerLevel makes GetInt return 0
        // for the missing levels.
        if (PlayerPrefs.HasKey("PortionsPerLevel0")) { //First will mean first Key will exist meaning all exist
            for (int i = 0; i != portionsPerLevel.Length; ++i) {
                portionsPerLevel[i] = PlayerPrefs.GetInt("PortionsPerLevel" + i);
            }
        }
    }
    
    public void StartAfterMakingFirstBasket()
    {
        // Subscribes on each call, so calling this twice makes Reset run twice per reset event.
        EventGame.ResetEvent += Reset;
    }

	void Reset()
    {
        pPiece.Clear();

        straightBlock.SetActive(true);
        firstPortion = Instantiate(straightBlock);
        BugTracker.ReceivePortionInstantiation();
        straightBlock.SetActive(false);
		firstPortion.transform.position = Vector3.zero;

		pPiece.Add( firstPortion.transform.GetChild(0).GetChild(0).gameObject.AddComponent<Piece>() ); //We do it this way because we need to destroy then the firstPortion using Destroy, then call 

        lastSpawnedPortions.Clear();
        lastSpawnedPortions.Add(firstPortion);

        currentLevel = 0;
        currentLvlStep = 0;
        pieceCount = 0;
    }
	
    public void StartBuild() {

        if(TutorialManager.isTutoPlaying())
        {
            firstPortion.SetActive(false);
        }
		isCalibration = true;
		BuildPath();
	}

	public void RemovePiece(Piece remPiece){
		pPiece.Remove(remPiece);
	}

    void BuildEndTutoPath(int _tutoPieceCount) {
		// The end of the tutorial builds five portions by recursion, one per call, and then goes
		// back to normal building.
		if (_tutoPieceCount < 5) {
			BuildPath();
		} else { //meant to when we are at last tuto portion we don't checkPReviousCondition to avoid errors
            isEndTutoPortion = false;
        }		
    }
	
    public void BuildPath()
    {
        //Destroy first GO if max is superior
        if (lastSpawnedPortions.Count > maxPortionsCount) {
            Destroy(lastSpawnedPortions[0]);
            lastSpawnedPortions.RemoveAt(0);
        }
        //Build the basket
        List<Object> genBasket = BasketPicker.BuildDynamicBasket(currentLevel + 1, currentLvlStep);
        
        //Generate a path (portions and branches) based on the algo
        for (int i = pPiece.Count - 1; i >= 0; i--) {
			if (pPiece[i].nextPiece == null) {

				//Chose a random pattern in the list generated by the algorithm
				GameObject nPieceGO;
				int rndPortion = 0;

				if (!isCalibration) {
					rndPortion = Random.Range(0, genBasket.Count);

					// With two or fewer candidates the retry loop is skipped, since it might never
					// find a different piece.
					if (genBasket.Count > 2) {
						// The loop re-rolls while the candidate has the same name as the previous
						// portion, or turns the same way (e_L_ or e_R_).
						while (pPiece[i].cachePieceGO != null && //It is possible to have the same portion twice but highly unlikely would be if we don't check for previous name.
                            (pPiece[i].cachePieceGO.name.Replace("(Clone)", "") == ((GameObject)genBasket[rndPortion]).name ||
                            (pPiece[i].cachePieceGO.name.Contains("e_L_") && ((GameObject)genBasket[rndPortion]).name.Contains("e_L_")) ||
                            (pPiece[i].cachePieceGO.name.Contains("e_R_") && ((GameObject)genBasket[rndPortion]).name.Contains("e_R_")))) {

							rndPortion = Random.Range(0, genBasket.Count);

						}
					}
				}

                //Create portion
                if (isEndTutoPortion) {
                    nPieceGO = Instantiate((GameObject)genBasket[rndPortion]);
                    BugTracker.ReceivePortionInstantiation();
                    tutoPieceCount++;
                    CreatePiece(nPieceGO, pPiece[i]);
                    lastSpawnedPortions.Add(nPieceGO);
                    // Returns after the first open end, so each tutorial call extends only one
                    // branch.
                    pPiece.Remove (pPiece [i]);
                    nPieceGO.AddComponent<ItemGeneration>().Generate(true);
                    BuildEndTutoPath(tutoPieceCount);
                    return;
                } else {
                    if (!isCalibration) {
                        if (!DynamicPortionManager.instance.CheckIfDynamicPortionIsNeeded(pieceCount)) {
                            nPieceGO = Instantiate((GameObject)genBasket[rndPortion]);
                        } else {
                            nPieceGO = Instantiate(DynamicPortionManager.instance.ChooseDynamicPortion());
                        }
                        BugTracker.ReceivePortionInstantiation();
                    } else {
                        straightBlock.SetActive(true);
                        nPieceGO = Instantiate(straightBlock);
                        BugTracker.ReceivePortionInstantiation();
                        straightBlock.SetActive(false);
                    }
                    CreatePiece(nPieceGO, pPiece[i]);
                    // Dynamic portions are named "Dynamique" and get no ItemGeneration.
                    if (!isCalibration && !nPieceGO.name.Contains("Dynamique")) {
                        nPieceGO.AddComponent<ItemGeneration>().Generate(true);
                    }
                    lastSpawnedPortions.Add(nPieceGO);
                }
            }
            // An end that already had a next piece is also dropped from the list.
            pPiece.Remove (pPiece [i]);
		}

        // Update iterators mesuring the process
        if (!isCalibration) {
            pieceCount++;
            if (currentLevel < 7) {
                if (pieceCount >= portionsPerLevel[currentLevel]) {
                    pieceCount = 0;
                    currentLevel++;
                    DynamicPortionManager.instance.CalculFrequency();
                }
                // Maps progress through the level onto steps 0 to 9. For example, with 2 portions
                // per level and pieceCount 1, Ceil(Lerp(0,9,0.5)) = Ceil(4.5) = 5.
                currentLvlStep = (int)Mathf.Ceil(Mathf.Lerp(0, 9, (float)pieceCount / portionsPerLevel[currentLevel]));
            }
        }
    }

    //Recreate a new list of portions each time we add a new portion
    void CreatePiece(GameObject nPieceGO, Piece prevPiece, bool tuto = false)
    {
        nPieceGO.transform.position = prevPiece.transform.position;
        // The new portion is placed at the previous end and turned so its up direction matches
        // that end's up.
        nPieceGO.transform.rotation = Quaternion.LookRotation(nPieceGO.transform.forward, prevPiece.transform.up);

        Piece nPiece;
        // Branch prefabs (_L_R_ or _U_D_) get a YPiece. Every other prefab gets a plain Piece.
        if (nPieceGO.name.Contains("_L_R_") || nPieceGO.name.Contains("_U_D_")) //L_R stand for left right and is the name of a baseprimitive (branch)
        {
            Transform newPieceT = nPieceGO.transform.GetChild(0);
            // If no child named LOD0 has children, the attach point falls back to the first child.
            for (int i = 0; i < nPieceGO.transform.childCount; i++) { //We search for the first portion with a collider component inside, which is always named LOD0m portion
                if (nPieceGO.transform.GetChild(i).childCount > 0 && nPieceGO.transform.GetChild(i).gameObject.name.Contains("LOD0")) {
                    newPieceT = nPieceGO.transform.GetChild(i).GetChild(0);
                    break;
                }
            }

            nPiece = newPieceT.gameObject.AddComponent<YPiece>(); //We set it to Ypiece type

          } else {
            Transform newPieceT = nPieceGO.transform.GetChild(0);
            for (int i = 0; i < nPieceGO.transform.childCount; i++) { //We search for the first portion with a collider component inside, which is always named LOD0 portion
                if (nPieceGO.transform.GetChild(i).childCount > 0 && nPieceGO.transform.GetChild(i).gameObject.name.Contains("LOD0")) {
                    newPieceT = nPieceGO.transform.GetChild(i).GetChild(0);
                    break;
                }
            }

            nPiece = newPieceT.gameObject.AddComponent<Piece>();
          }	
		
		prevPiece.nextPiece = nPiece;
		pPiece.Add (nPiece);
		nPiece.prevPiece = prevPiece;
    }
    
    public void RemovePortionsToList(GameObject GO) {
        if (lastSpawnedPortions.Contains(GO)) {
            lastSpawnedPortions.Remove(GO);
        }
    }
}
