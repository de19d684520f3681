/*
 * Builds the stage-select grid for one level. StageViewBuild loads the level's CSV from
 * Resources/Stage into levelDatas and destroys old StageCell children. It then instantiates one
 * cell per stage, registers each in GameMain.BeginningCells, and marks it CLEAR, UNLOCK or LOCK
 * against the saved complete-stage count. OnEnable refreshes the turn count text and re-applies
 * states and move counts to the cells already built. Both paths end by scrolling the content by
 * whole rows to the row of the completed count.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StageViewController : MonoBehaviour {

   
	[SerializeField]
	private GameObject sInitMain;

	[SerializeField]
	private GameObject sStageViewContent;

	[SerializeField]
	private GameObject sGameMain;
      
    [SerializeField]
	private GameObject sLevelView;
	[SerializeField]
	private GameObject sStageCell;

	[SerializeField]
	private Text sTurnCountText;

	/// <summary>
	/// One Level per CSV line, indexed from zero. BuildStageCell reads mode and rotateCount from it
	/// at the same index as the cell it creates.
	/// </summary>
	private List<Level> levelDatas = new List<Level>();

	private int totalStageCount;
	private int currentPlayStage;
	private int prevPlayStage;
	private string currentFileName = string.Empty;
	private Vector2 currentColumnRow;
	private LevelNavCell currentCell;
	private int currentLevel;

	public List<Level> LevelDatas {
		get { return levelDatas; }
		set {
			Debug.Log(string.Format("Set levelDatas = {0}]", value));
			levelDatas = value; }
	}

	public int TotalStageCount {
		get { return totalStageCount; }
		set { totalStageCount = value; }
	}

	public int CurrentPlayStage {
		get { return currentPlayStage; }
		set { currentPlayStage = value; }
	}

	public int PrevPlayStage {
		get { return prevPlayStage; }
		set { prevPlayStage = value; }
	}

	public Vector2 CurrentColumnRow {
		get { return currentColumnRow; }
		set { currentColumnRow = value; }
	}

	public LevelNavCell CurrentCell {
		get { return currentCell; }
		set { currentCell = value; }
	}

	public int CurrentLevel {
		get { return currentLevel; }
		set { currentLevel = value; }
	}

	public string CurrentFileName{
		get{ return currentFileName; }
		set{ currentFileName = value; }
	}

	// Use this for initialization
	void Awake () {
	}

	private void OnEnable(){

		int TurnCount = Singleton<GameDataPlayControl>.Instance.TurnCount;

		sTurnCountText.text = TurnCount.ToString();

		ReBuildStage();

	}

	void Start () {
		
	}

	public void SetStageViewCellPosition(int levelNum){

		// Stops scroll inertia first so the ScrollRect does not carry on moving away from the
		// position set below.
		sStageViewContent.gameObject.transform.parent.GetComponent<ScrollRect>().StopMovement();

		int completeStage = Singleton<GameDataPlayControl>.Instance.GetCompleteStage(levelNum);
		float cellSizeY = sStageViewContent.GetComponent<GridLayoutGroup>().cellSize.y;
		float constraintCount = sStageViewContent.GetComponent<GridLayoutGroup> ().constraintCount;
		float spacngY = sStageViewContent.GetComponent<GridLayoutGroup>().spacing.y;
		int stageCount = sLevelView.GetComponent <LevelViewController> ().GetLevelStageCount (levelNum);

		int row =(int) (stageCount / constraintCount);
		// Dividing by the grid's column constraint picks the row: with 4 columns and 9 completed
		// stages, 9 / 4 = 2.25 truncates to row 2.
		int moveRow = (int)(completeStage / constraintCount);

		float cellSize = cellSizeY + spacngY;

		// A row step is cell height plus vertical spacing; for example, 2 rows of 100 + 20 give
		// posY 240.
		float posY = moveRow * cellSize;
		Vector2 contentPos = sStageViewContent.GetComponent<RectTransform> ().anchoredPosition;
		sStageViewContent.GetComponent<RectTransform> ().anchoredPosition = new Vector2(contentPos.x,posY);

	}

	public void InitStageViewContentPosition(){
		Vector3 contentPos = sStageViewContent.GetComponent<RectTransform> ().position;
		// Only the world-space y is reset, to 0; x and z are kept.
		sStageViewContent.GetComponent<RectTransform> ().position = new Vector3 (contentPos.x, 0.0f, contentPos.z);
	}

	public void PrevBtnOnClick(){

		SoundManager.Instance.Play_ButtonClick_Effect_Sound ();
		this.gameObject.SetActive (false);
		sLevelView.SetActive (true);
	}

	/// <summary>
	/// CurrentLevel must be set before BuildStageCell, because the final scroll there uses
	/// CurrentLevel rather than its argument.
	/// </summary>
	public void StageViewBuild(LevelNavCell cell){
		CurrentCell = cell;
		CurrentFileName = cell.sFileName;

		LoadLevelData( CurrentCell.sFileName);

		StageViewContentInit ();
		CurrentLevel = cell.LevelNum;

		BuildStageCell (cell.LevelNum);
	}

	public void StageViewBuild(string FileName, int LevelNum){

		LoadLevelData( FileName);

		StageViewContentInit ();
		CurrentLevel = LevelNum;
		CurrentFileName = FileName;

		BuildStageCell ( LevelNum);

	}

	private void StageViewContentInit(){

		// Passing true includes inactive children, so hidden cells from the previous level are
		// removed too.
		StageCell[] stageCell = sStageViewContent.GetComponentsInChildren<StageCell>(true);
		foreach(StageCell cell in stageCell)
		{
			Destroy(cell.gameObject);
		}
	}
		
	private void ReBuildStage()
	{
		// Returns early when no cells have been built yet, since the loop below indexes
		// BeginningCells.
		if (sGameMain.GetComponent<GameMain> ().BeginningCells.Count <= 0)
			return;
		int completeStage = Singleton<GameDataPlayControl>.Instance.GetCompleteStage(CurrentLevel);
		// Reloads per-stage move data so each cell's move count text matches this level.
		sInitMain.GetComponent<ClearMoveDataControl> ().LoadLevelClearMoveData (CurrentLevel);
		// Expects BeginningCells to hold at least TotalStageCount entries; both are set by the
		// last BuildStageCell.
		for(int i=0; i < TotalStageCount; i++){
			sGameMain.GetComponent<GameMain> ().BeginningCells [i].GetComponent<StageCell> ().SetMoveCountText (sInitMain.GetComponent<ClearMoveDataControl> ().GetLevelStageMoveDataSpeed (i));
			if(i == 0 ){
				// A stored count of 0, -1 or -2 keeps the first stage playable. Without this
				// branch, a negative count would reach i > completeStage and lock it.
				if(completeStage == 0 || completeStage == -1 || completeStage == -2){
					sGameMain.GetComponent<GameMain> ().BeginningCells [i].GetComponent<StageCell> ().CellState = CellStateType.UNLOCK;
					continue;
				}
			}
			// Example: completeStage 3 gives stages 0 to 2 CLEAR, stage 3 UNLOCK and the rest
			// LOCK.
			if(i < completeStage){
				sGameMain.GetComponent<GameMain> ().BeginningCells [i].GetComponent<StageCell> ().CellState = CellStateType.CLEAR;
			}
			else if(i == completeStage){
					sGameMain.GetComponent<GameMain> ().BeginningCells [i].GetComponent<StageCell> ().CellState = CellStateType.UNLOCK;
			}
			else if(i > completeStage){
					sGameMain.GetComponent<GameMain> ().BeginningCells[i].GetComponent<StageCell>().CellState= CellStateType.LOCK;
			}
		}

		SetStageViewCellPosition (CurrentLevel);
	}

	private void BuildStageCell(int levelNum){

		int completeStage = Singleton<GameDataPlayControl>.Instance.GetCompleteStage(levelNum);

		if (sGameMain.GetComponent<GameMain> ().BeginningCells.Count > 0) {
			// Old references are dropped here because StageViewContentInit only destroys the
			// objects.
			sGameMain.GetComponent<GameMain> ().BeginningCells.Clear ();
		}

		sInitMain.GetComponent<ClearMoveDataControl> ().LoadLevelClearMoveData (levelNum);
		for(int i=0; i < TotalStageCount; i++){
			// StageNum is one-based, while levelDatas and the move data are indexed from zero.
			GameObject cell = Instantiate(sStageCell);
			cell.GetComponent<StageCell>().StageNum = i + 1;
			cell.GetComponent<StageCell> ().SPlayGame = sGameMain;
			cell.GetComponent<StageCell> ().SetMoveCountText (sInitMain.GetComponent<ClearMoveDataControl> ().GetLevelStageMoveDataSpeed(i));
			cell.GetComponent<StageCell> ().GameModeType = levelDatas [i].mode;
			cell.GetComponent<StageCell> ().BestMoveCount = levelDatas [i].rotateCount;
			cell.name = "StageCell_"+(i + 1);
			// The same state rule as ReBuildStage, with the first-stage case folded into one
			// condition.
			if(i == 0 && (completeStage == 0 || completeStage == -1 || completeStage == -2)){
				cell.GetComponent<StageCell>().CellState = CellStateType.UNLOCK;
			}
			else if(i < completeStage){
				cell.GetComponent<StageCell>().CellState = CellStateType.CLEAR;
			}
			else if(i == completeStage){
				cell.GetComponent<StageCell>().CellState = CellStateType.UNLOCK;
			}
			else if(i > completeStage){
				cell.GetComponent<StageCell>().CellState= CellStateType.LOCK;
			}
			// Parenting to the content lets its GridLayoutGroup place the cell in the grid.
			cell.transform.SetParent(sStageViewContent.transform);
			sGameMain.GetComponent<GameMain> ().BeginningCells.Add (cell);
		}

		SetStageViewCellPosition (CurrentLevel);
	}

	private void LoadLevelData(string fileName){

		string path = "Stage/"+fileName;

		levelDatas.Clear();

		TextAsset csvData = Resources.Load(path) as TextAsset;

		// A trailing '\r' from CRLF files stays on the last field; int.Parse's default style
		// allows trailing white space, so that field still parses.
		string[] line = csvData.text.Split('\n');
		foreach(string data in line){
			// Parsing stops at the first empty line, so a final newline ends the loop and any
			// lines after a blank one are ignored.
			if (data.Length < 1) {
				break;
			}
			string[] param = data.Split (',');
			Level levelData = new Level ();
			#region 하드코딩 파트 추가
			levelData.levelNum = int.Parse (param [0]);
			levelData.mode = int.Parse (param [1]);
			levelData.modeValue = int.Parse (param [2]);
			#endregion
			levelData.column = int.Parse (param [3]);
			levelData.row = int.Parse (param [4]);
			levelData.rotateCount = int.Parse (param [5]);
			levelData.blockData = new List<SaveBlock> ();

			// Fields 0 to 5 are the header. Each block then takes three fields (column, row,
			// color), with column × row blocks in all; a 3×3 stage uses fields 6 to 32.
			int forCount = 6;
			for (int j = 0; j < levelData.column; j++) {
				for (int k = 0; k < levelData.row;k++) {
					SaveBlock block = new SaveBlock ();
					block.column = int.Parse (param [forCount++]);
					block.row = int.Parse (param [forCount++]);
					block.color = int.Parse (param [forCount++]);
					levelData.blockData.Add (block);
				}
			}
			// The remaining fields are shuffle colors; for 9 blocks they start at index 6 + 27 =
			// 33.
			int shuffleColorStartNum = (levelData.blockData.Count * 3) + 6;

			levelData.shuffleColorData = new List<int>();
			for (int i = shuffleColorStartNum; i < param.Length; i++) {
				levelData.shuffleColorData.Add (int.Parse (param [i]));
			}
			levelDatas.Add(levelData);
		}
		// Resets play to the first stage. CurrentColumnRow reads the first entry, so the file
		// needs at least one non-empty line.
		TotalStageCount = levelDatas.Count;
		CurrentPlayStage = 0;
		PrevPlayStage = CurrentPlayStage;

		CurrentColumnRow = new Vector2 (levelDatas[0].column, levelDatas[0].row);
	}
	

	// Update is called once per frame
	void Update () {
		
	}
}
