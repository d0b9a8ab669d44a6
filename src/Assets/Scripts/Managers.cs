/*
 * Runs the board for a tap-the-open-cell game. It builds a grid of pooled Cell objects with one
 * open cell per row above a stone bottom row, and the player must tap those open cells in order.
 * In Distance and Time modes each correct tap eases the grid down one row, while Run mode scrolls
 * it steadily and speeds up. Update drives every animation from per-frame flags and sine-eased
 * factors, and each ending (a wrong tap, time running out, or falling behind in Run mode) goes
 * through PlayDeadAnim and then ShowScore. Start must finish InitCells before taps count, and
 * Button_Resume calls Reset and then RandomInit to rebuild the board.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Managers : MonoBehaviour
{
	/// <summary>
	/// Height/width threshold: taller screens fix the width at 640 units, and others fix the height
	/// at 960, keeping the 640x960 ratio.
	/// </summary>
	private const float DEFAULTSCREENRATE = 1.50f;
	/// <summary>
	/// A quarter turn, so Mathf.Sin(PI2 * t) maps t in 0..1 onto 0..1 with an ease-out curve.
	/// </summary>
	private const float PI2 = Mathf.PI / 2;
	
	/// <summary>
	/// Set in Awake, so the most recent instance to wake is the one returned by Self.
	/// </summary>
	private static Managers self;
	public static Managers Self
	{
	get
	{
		return self;
	}
	}
	
	/// <summary>
	/// Row count of the visible screen; Awake replaces it with WJData.Diff, and the built grid
	/// holds raw * 2 rows.
	/// </summary>
	[Range(2, 10)]
	public int raw = 4;
	[Range(2, 10)]
	public int column = 4;
	/// <summary>
	/// Correct taps needed to finish Distance mode; also sets leftCount.
	/// </summary>
	[Range(10, 1000)]
	public int maxCount = 100;
	[Range(1, 10)]
	public int times_Glint = 6;	
	
	/// <summary>
	/// Start of the countdown value passed as the first argument of Cell.Open; it wraps back here
	/// after 1.
	/// </summary>
	[Range(1, 100)]
	public int maxColliderZ = 8;
	
	[Range(1, 10)]
	public int cellBorderX = 3;
	
	[Range(1, 10)]
	public int cellBorderY = 3;
	
	/// <summary>
	/// minNumber and maxNumber bound curNumber as SetNumber doubles and halves it.
	/// </summary>
	[Range(2, 8192)]
	public int minNumber = 2;
	[Range(2, 8192)]
	public int maxNumber = 2048;
	[Range(0.1f, 10)]
	public float duration_deadGlint = 3f;
	[Range(0.01f, 0.5f)]
	public float testInterval = 0.1f;
	
	public GameObject loadingPanel;
	public GameObject tutorialPanel;
	public GameObject dontTouch;
	
	public Transform cellParent;
	public Transform windowTrans;
	
	public Transform finger;
	
	public GameObject cell;
	
	public GameObject finishPanel;
	public GameObject infoPanel_Finish;
	public GameObject result;
	public GameObject failed;
	public GameObject newScore;
	public UISprite mSpriteBG_Finish;
	public UILabel label_HighScore_Finish;
	public UILabel label_Score_Finish;
	public UILabel label_Title_Finish;
	public UILabel label_NewScore;
	private bool isShowFinishPanel = true;
	
	public GameObject deadPanel;
	public UISprite mSpriteBG_Dead;
	
	public UILabel label_ShowTime;
	public UILabel label_pressInterval;
	public UILabel label_Text;
				
	[Range(0.01f, 1f)]
	public float duration_Move = 0.15f;
	
	[Range(0.05f, 1f)]
	public float duration_ShowResult = 0.2f;
	
	[Range(1, 100)]
	public float totalTime_TimeMode = 30f;
	
	[Range(100, 10000)]
	public float speed_RunMode = 500f;
	
	[Range(0.01f, 5f)]
	public float perDuration_RunMode = 0.5f;
	
	[Range(0.05f, 0.2f)]
	public float perDuartionReduceFactor_RunMode = 0.1f;
	
	[Range(0.05f, 1f)]
	public float minPerDuartion_RunMode = 0.2f;
	
	[Range(10, 100)]
	public int recordCount_RunMode = 50;
	
	[Range(0.1f, 1f)]
	public float duration_RunFinish = 0.3f;
	
	[Range(0.1f, 5f)]
	public float duration_Dead = 0.5f;
	
	/// <summary>
	/// Every live cell in row-major order (index = row * column + col), with row 0 at the lowest y,
	/// so removing the first column entries drops the bottom row.
	/// </summary>
	private List<Cell> cellList;
	/// <summary>
	/// Open cells not yet tapped, bottom to top; element 0 is the only one CheckCell accepts.
	/// </summary>
	private List<Cell> openCellList;
	private List<Cell> rawCellList;
	/// <summary>
	/// Refilled before each row and passed by ref to SetErrorNumber for that row's wrong cells.
	/// </summary>
	private List<NumberMode> tempModeList;
	private Cell tempCell;
	
	private float screenWidth;
	private float screenHeight;
		
	/// <summary>
	/// begin_x and begin_y locate the bottom-left cell centre, and distance_x and distance_y are
	/// one cell's size.
	/// </summary>
	private float begin_x;
	private float begin_y;
	private float distance_x;
	private float distance_y;
	
	private float totalTime;
	
	private float tempY;
	
	private int tempRandom;
	
	private int totalScore;
	
	private int totalNumber;
	
	private int totalInitCellCount;
	private int targetIndex;
	
	/// <summary>
	/// Rows still to append in Distance mode; the first grid already holds raw * 2 - 1 open rows,
	/// so with maxCount 100 and raw 4 it starts at 93, giving 100 open cells in all.
	/// </summary>
	public int leftCount;
	public int curCount;
	private int curColliderZ;
	private int curNumber;
	private int tempNumber;
	
	/// <summary>
	/// Left at its default value until SetNumber switches it, and Reset does not restore it.
	/// </summary>
	private NumberMethod numberMode;
	
	private bool isBegin;
	
	public Color color_Open = Color.black;
	public Color color_Close = Color.white;
	public Color color_Stone = Color.white;
	public Color color_True = Color.white;
	public Color color_False = Color.white;
	public Color color_One = Color.white;
	public Color color_Two = Color.white;
	public Color color_Normal = Color.white;	
	public Color labelColor_Normal = Color.white;
	public Color color_TimeMode;
	public Color color_RunMode;
	public Color color_Dead;

	/// <summary>
	/// True only when the game ended on a wrong tap; ShowScore receives its negation as isFinish.
	/// </summary>
	private bool isDeadMode;
	
	/// <summary>
	/// When true, the open cell of every row is column 0 instead of a random column.
	/// </summary>
	public bool isTestMode = true;
	
	
	public string note1;
	public string note2;
	public string note3;
	
	private int tutorialStep;
	private bool isTutorial;

	//-----

	private bool isMove;
	/// <summary>
	/// Each animation below uses the same pattern: a flag, a 0..1 factor, a speed of 1/duration per
	/// second, and from/to values blended by the eased factor.
	/// </summary>
	private float factor_Move;
	private float tempFactor_Move;
	private float factorSpeed_Move;
	private float fromY_Move;
	private float toY_Move;
	private float tempY_Move;
			
	private bool isShowResult;
	private float factor_ShowResult;
	private float tempFactor_ShowResult;
	private float factorSpeed_ShowResult;
	private float fromY_ShowResult;
	private float toY_ShowResult;
	private float tempY_ShowResult;
			
	private bool isTimeMode;
	private float leftTime_TimeMode;
	
	//-----
	
	private bool isRunMode;
	
	/// <summary>
	/// Set by the first correct tap in Run mode, which starts the scrolling.
	/// </summary>
	private bool isBegin_RunMode;
	
	private float perDis_RunMode;
	
	private float curTime_RunMode;
	
	/// <summary>
	/// Seconds to scroll one row; speed_RunMode is kept at distance_y divided by this.
	/// </summary>
	private float tempPerDuration_RunMode;
	
	public int tempRecordCount_RunMode;
	
	/// <summary>
	/// Correct taps since the last speed-up, compared with tempRecordCount_RunMode.
	/// </summary>
	int curRecordCount_RunMode;
	
	/// <summary>
	/// Rows scrolled so far, counted once per RecordInfo call.
	/// </summary>
	int totalRecordCount_RunMode;
	
	private bool isRunFinish;
	private float factor_RunFinish;
	private float tempFactor_RunFinish;
	private float factorSpeed_RunFinish;
	private Vector3 fromPos_RunFinish;
	private Vector3 toPos_RunFinish;
	private Vector3 tempPos_RunFinish;
	
	private bool isDead;
	private float factor_Dead;
	private float tempFactor_Dead;
	private float factorSpeed_Dead;
	private float fromX_Dead;
	private float toX_Dead;
	private float tempX_Dead;
	private float fromY_Dead;
	private float toY_Dead;
	private float tempY_Dead;
	private Vector3 fromPos_Dead;
	private Vector3 toPos_Dead;
	private Vector3 tempPos_Dead;
	
	//-----
	
	void Awake()
	{
	self = this;

	cellList = new List<Cell>();
	openCellList = new List<Cell>();
	rawCellList = new List<Cell>();
	tempModeList = new List<NumberMode>();

	// Example: 1080x1920 gives 1.78 > 1.5, so 640 x 1138; 768x1024 gives 1.33, so 720 x 960.
	float tempRate = Screen.height * 1f / Screen.width;
	
	if (tempRate > DEFAULTSCREENRATE)
	{
		screenWidth = 640;
		screenHeight = 640 * tempRate;
	}
	else
	{
		screenWidth = 960 / tempRate;
		screenHeight = 960;
	}
	
	raw = WJData.Diff;
	// Must match the formula in Reset so restarts keep the same row budget.
	leftCount = maxCount - raw*2 + 1;
	}

	void Start () 
	{
	StartCoroutine(InitCells());
	}
	
	void Update () 
	{
	// isBegin turns on at the first correct tap, so the clock and labels wait for it.
	if (isBegin)
	{
		totalTime += Time.deltaTime;
		
		if (isTimeMode)
		{
			// Counts down from totalTime_TimeMode using the elapsed time; at zero the board ends
			// through Stop.
			leftTime_TimeMode = totalTime_TimeMode - totalTime;
			
			// Stop
			if (leftTime_TimeMode <= 0)
			{
				isTimeMode = false;
				leftTime_TimeMode = 0;
				
				dontTouch.SetActive(true);
				
				label_ShowTime.text = string.Empty;
				
				Stop();
			}
			else
			{
				label_ShowTime.text =  leftTime_TimeMode.ToString("f3") + "\"";
			}
		}
		else
		{
			// Distance mode shows elapsed seconds, and the other modes show the score.
			label_ShowTime.text = WJData.Mode == GameMode.Distance ? totalTime.ToString("f3") + "\"" : totalScore.ToString();
		}
	}
	
	// Move
	if (isMove)
	{
		// With duration_Move 0.15 the speed is about 6.67 per second, so the move completes in
		// 0.15 s however the frames fall.
		factor_Move += Time.deltaTime * factorSpeed_Move;
		factor_Move = Mathf.Clamp01(factor_Move);
		
		tempFactor_Move = Mathf.Sin(PI2 * factor_Move);
	
		tempY_Move = (1 - tempFactor_Move) * fromY_Move + tempFactor_Move * toY_Move;
	
		if (factor_Move >= 1)
		{
			// Called before the position is written, because it sets tempY_Move to the exact
			// target so the last frame lands on it.
			MoveFinish_DistanceMode();
		}
		
		cellParent.localPosition = new Vector3(cellParent.localPosition.x, tempY_Move, cellParent.localPosition.z);
	}
	
	// Dead
	if (isDead)
	{
		factor_Dead += Time.deltaTime * factorSpeed_Dead;
		factor_Dead = Mathf.Clamp01(factor_Dead);
		
		tempFactor_Dead = Mathf.Sin(PI2 * factor_Dead);
	
		tempX_Dead = (1 - tempFactor_Dead) * fromX_Dead + tempFactor_Dead * toX_Dead;
		tempY_Dead = (1 - tempFactor_Dead) * fromY_Dead + tempFactor_Dead * toY_Dead;
		// Grows the sprite from the failed cell's size to the screen plus border and slides it to
		// the world origin.
		tempPos_Dead = (1 - tempFactor_Dead) * fromPos_Dead + tempFactor_Dead * toPos_Dead;
	
		if (factor_Dead >= 1)
		{
			isDead = false;
			
			factor_Dead = 0;
			tempX_Dead = toX_Dead;
			tempY_Dead = toY_Dead;
			// A wrong tap shows the failed result; time-out and Run endings show a normal result.
			ShowScore(!isDeadMode);
		}
		
		mSpriteBG_Dead.width = (int)tempX_Dead;
		mSpriteBG_Dead.height = (int)tempY_Dead;
		mSpriteBG_Dead.transform.position = tempPos_Dead;
	}
	
	// Show Score
	if (isShowResult)
	{
		factor_ShowResult += Time.deltaTime * factorSpeed_ShowResult;
		factor_ShowResult = Mathf.Clamp01(factor_ShowResult);
		
		tempFactor_ShowResult = Mathf.Sin(PI2 * factor_ShowResult);
	
		tempY_ShowResult = (1 - tempFactor_ShowResult) * fromY_ShowResult + tempFactor_ShowResult * toY_ShowResult;
	
		if (factor_ShowResult >= 1)
		{
			isShowResult = false;
			
			factor_ShowResult = 0;
			tempY_ShowResult = toY_ShowResult;
			
			label_ShowTime.text = string.Empty;
			
			// Reached only after Distance mode completes, so the score is shown as finished.
			ShowScore(true);
		}
		
		cellParent.localPosition = new Vector3(cellParent.localPosition.x, tempY_ShowResult, cellParent.localPosition.z);
	}
	
	// RunMode - Start
	if (isRunFinish)
	{
		factor_RunFinish += Time.deltaTime * factorSpeed_RunFinish;
		factor_RunFinish = Mathf.Clamp01(factor_RunFinish);
		
		tempFactor_RunFinish = Mathf.Sin(PI2 * factor_RunFinish);
	
		tempPos_RunFinish = (1 - tempFactor_RunFinish) * fromPos_RunFinish + tempFactor_RunFinish * toPos_RunFinish;
	
		if (factor_RunFinish >= 1)
		{
			isRunFinish = false;
			
			factor_RunFinish = 0;
			tempPos_RunFinish = toPos_RunFinish;

			// The first open cell is the row the player failed to tap before it scrolled past.
			StartCoroutine(RunStop(openCellList[0]));	
		}
		
		cellParent.localPosition = tempPos_RunFinish;
	}
	
	// RunMode - Move
	if (isRunMode)
	{
		curTime_RunMode += Time.deltaTime;
		perDis_RunMode = Time.deltaTime * speed_RunMode;
		
		// Each period equals one row of travel; subtracting, not zeroing, keeps the leftover time
		// so rows stay in step with distance.
		if (curTime_RunMode >= tempPerDuration_RunMode)
		{
			curTime_RunMode -= tempPerDuration_RunMode;
			
			RecordInfo();
		}
		
		cellParent.localPosition = new Vector3(cellParent.localPosition.x, cellParent.localPosition.y - perDis_RunMode, cellParent.localPosition.z);
	}
	}
	
	//-----
	
	private void CheckoutIsShowTutorial()
	{
	// Only Distance mode with the tutorial flag at 1 shows the panel.
	if (WJData.Mode == GameMode.Distance && WJData.Tutorial == 1)
	{
		tutorialPanel.SetActive(true);
		isTutorial = true;	
	}
	}
	
	/// <summary>
	/// Called after the board is built and after each finished move; steps 0 to 2 show a note with
	/// the finger on the next open cell, and the fourth call hides the panel and clears the flag.
	/// </summary>
	private void ShowTutorial()
	{
	if (WJData.Mode == GameMode.Distance && WJData.Tutorial == 1)
	{
		if (tutorialStep > 2)
		{
			isTutorial = false;
			tutorialPanel.SetActive(false);
			WJData.Tutorial = 0;
		}
		else
		{
			finger.position = new Vector3(openCellList[0].transform.position.x, openCellList[0].transform.position.y, 0);
			switch(tutorialStep)
			{
				case 0: label_Text.text = note1; break;
				case 1: label_Text.text = note2; break;
				case 2: label_Text.text = note3; break;
			}
			tutorialStep++;
		}
	}
	}
	
	//-----
	
	private IEnumerator InitCells()
	{		
	if (!loadingPanel.activeSelf)
	{
		loadingPanel.SetActive(true);
	}
	
	// Fills the pool with twice the cells of a full grid, yielding one frame after each row's
	// worth so loading is spread out.
	totalInitCellCount = raw * column * 4;
	
	for (int i = 0; i < totalInitCellCount; i++)
	{
		CellPools.Self.InstancleCell();
		
		if (i != 0 && i % column == 0)
		{
			yield return 0;
		}
	}
	
	isShowFinishPanel = true;
	
	distance_x = screenWidth / column;
	distance_y = screenHeight / raw;
	
	// Centres the columns on x = 0; with column 4 and width 640, distance_x is 160 and begin_x is
	// -240, giving -240, -80, 80, 240, and column 3 uses integer division, 3 / 2 = 1.
	begin_x = column % 2 == 0 ? (column / 2 - 0.5f) * -distance_x : column / 2 * -distance_x;
	begin_y = raw % 2 == 0 ? (raw / 2 - 0.5f) * -distance_y : raw / 2 * -distance_y;
	
	tempRecordCount_RunMode = recordCount_RunMode;
	
	curColliderZ = maxColliderZ;
	curNumber = minNumber;
	curCount = 0;
	totalTime = 0;
	
	RandomInit();
	
	yield return 0;
	
	if (loadingPanel.activeSelf)
	{
		loadingPanel.SetActive(false);
	}
	
	CheckoutIsShowTutorial();
	}
	
	//-----
	
	private void RandomInit()
	{		
	#region Recycle All
	for (int i = 0; i != cellList.Count; i++)
	{
		cellList[i].Recycle();
	}
	cellList.Clear();
	#endregion
	
	#region Init Cell
	// Two screens of rows, so new rows can be added above while lower ones are still visible.
	int initCellCount = raw * column * 2;
	GameObject tempGameObject = null;
	
    for (int i = 0; i < initCellCount; i++)
    {
		tempGameObject = CellPools.Self.GetSingleCell().gameObject;
		tempGameObject.transform.parent = cellParent;
		tempGameObject.transform.localScale = Vector3.one;
		tempGameObject.transform.localPosition = new Vector3(begin_x + i % column * distance_x, begin_y + i / column * distance_y, 0);
		if (!tempGameObject.activeSelf)
		{
			tempGameObject.SetActive(true);
		}
		tempCell = tempGameObject.GetComponent<Cell>();
		tempCell.SetScale((int)distance_x, (int)distance_y);
		tempCell.Close();
		cellList.Add(tempCell);
    }
    	
	int tempIndex = 0;
	openCellList.Clear();
	// Row 0 is stone and has no open cell, so loops below start at row 1.
	for (int i = 0; i < column; i++)
	{
		cellList[i].Stone();
	}
	
	targetIndex = 0;
	for (int i = 1; i < raw * 2; i++)
	{
		tempModeList.Clear();
		tempModeList.Add(NumberMode.D2);
		tempModeList.Add(NumberMode.Random);
		tempModeList.Add(NumberMode.M2);
				
		tempRandom = isTestMode ? 0 : UnityEngine.Random.Range(0, column);
		tempNumber = curNumber;
		for (int j = 0; j < column; j++)
		{
			tempIndex = i * column + j;			
			if (j == tempRandom)
			{
				targetIndex = tempIndex;
				// The post-decrement passes the current value and then lowers it; with
				// maxColliderZ 8 rows get 8, 7, ... 1, then 8 again.
				cellList[tempIndex].Open(curColliderZ--, curNumber);
				if (curColliderZ < 1)
				{
					curColliderZ = maxColliderZ;
				}
				
        		// Advances curNumber for the next row; tempNumber still holds this row's value for
        		// the wrong cells.
        		SetNumber();
				openCellList.Add(cellList[tempIndex]);
			}
			else
			{
				cellList[tempIndex].SetErrorNumber(ref tempModeList, tempNumber);
			}
		}
		
		for (int j = 0; j < column; j++)
		{
			tempIndex = i * column + j;	
			if (j != tempRandom)
			{
				// The row's open cell is linked to every other cell in its row.
				cellList[targetIndex].SetOtherCellInRaw(cellList[tempIndex]);
			}
		}
	}

	// Colors only row 1, the first row with an open cell, as the next target.
	SetOneAndTwoRawColor(1);
	
	ShowTutorial();
	
	#endregion
	}
	
	//-----
	
	private void SetOneAndTwoRawColor(int beginIndex)
	{
	int tempIndex = 0;
	for (int i = beginIndex; i < beginIndex + 1; i++)
	{
		for (int j = 0; j < column; j++)
		{
			tempIndex = i * column + j;
			cellList[tempIndex].SetColor(ColorRaw.Two);
		}
	}
	}
	
	//-----
	
	private void SetNumber()
	{
	// Example with min 2 and max 2048: 1024 becomes 2048, then 4096 exceeds the max and drops to
	// 1024 in Division; later 2 halves to 1, becomes 4, and goes back to Multiply.
	switch(numberMode)
	{
		case NumberMethod.Multiply : curNumber *= 2;
							if (curNumber > maxNumber)
							{
								curNumber /= 4;
								numberMode = NumberMethod.Division;
							}
							break;
		case NumberMethod.Division : curNumber /= 2;
							if (curNumber < minNumber)
							{
								curNumber *= 4;
								numberMode = NumberMethod.Multiply;
							}
							break;
	}
	}
	
	//-----
	
	private void RecycleFirstColum()
	{
	// Removing index 0 column times drops exactly the bottom row.
	for (int i = 0; i < column; i++)
	{
		cellList[0].Recycle();
		cellList.RemoveAt(0);
	}
	}
	
	//-----
	
	private void GenericLastColum()
	{
	tempModeList.Clear();
	tempModeList.Add(NumberMode.D2);
	tempModeList.Add(NumberMode.Random);
	tempModeList.Add(NumberMode.M2);
			
	tempRandom = isTestMode ? 0 : UnityEngine.Random.Range(0, column);
	tempNumber = curNumber;
		
	// The new row is placed one cell height above the current top row.
	tempY = cellList[cellList.Count - 1].transform.localPosition.y;
	
	rawCellList.Clear();
	
	targetIndex = 0;
	for (int i = 0; i < column; i++)
	{
		tempCell = CellPools.Self.GetSingleCell();
		tempCell.Close();
		if (i == tempRandom)
		{
			// Here targetIndex indexes rawCellList, not cellList.
			targetIndex = i;
			tempCell.Open(curColliderZ--, curNumber);
			if (curColliderZ < 1)
			{
				curColliderZ = maxColliderZ;
			}
			
			SetNumber();
			openCellList.Add(tempCell);
		}
		else
		{
			tempCell.SetErrorNumber(ref tempModeList, tempNumber);
		}
		
		tempCell.transform.parent = cellParent;
		tempCell.transform.localScale = Vector3.one;
		tempCell.transform.localPosition = new Vector3(begin_x + i % column * distance_x, tempY + distance_y, 0);
		tempCell.SetScale((int)distance_x, (int)distance_y);
		if (!tempCell.gameObject.activeSelf)
		{
			tempCell.gameObject.SetActive(true);
		}
		cellList.Add(tempCell);
		rawCellList.Add(tempCell);
	}
	
	for (int i = 0; i < column; i++)
	{
		if (i != tempRandom)
		{
			rawCellList[targetIndex].SetOtherCellInRaw(rawCellList[i]);
		}
	}
	
	}
	
	//-----
	
	public State Click(Cell cell)
	{
	// The Time mode countdown starts on the first tap of any kind.
	if (WJData.Mode == GameMode.Time && !isTimeMode)
	{
		isTimeMode = true;
	}
	
	State state = CheckCell(cell);
	if (state == State.True)
	{
		isBegin = true;
		
		curCount++;
		curRecordCount_RunMode++;
		totalNumber ++;
		// The score adds the tapped cell's own SelfScore, not a fixed amount.
		totalScore += cell.SelfScore;
		
		if (WJData.Mode == GameMode.Run)
		{
		if (!isBegin_RunMode)
		{
			isBegin_RunMode = true;
			
			isRunMode = true;
			
			curTime_RunMode = 0;
			
			curRecordCount_RunMode = 0;
			totalRecordCount_RunMode = 0;
			
			tempPerDuration_RunMode = perDuration_RunMode;
			// Example: screenHeight 960 and raw 4 give distance_y 240, so at 0.5 s per row the
			// speed is 480 units per second.
			speed_RunMode = distance_y / tempPerDuration_RunMode;
		}
		}
		else
		{
		// Distance and Time modes move one row per correct tap; Run mode only scrolls.
		PlayAnim();
		}
		
		if (WJData.Mode == GameMode.Distance)
		{
			// Once the row budget is spent no rows are added, so the board runs out at maxCount.
			if (leftCount > 0)
			{
			leftCount--;
			GenericLastColum();
			}
			// The tapped cell gets the "one" row color and the next target gets "two".
			cell.SetRawColor("one");
			if (openCellList.Count > 0)
			{
				openCellList[0].SetRawColor("two");
			}
		}
		else
		{
			GenericLastColum();
			cell.SetRawColor("one");
			if (openCellList.Count > 0)
			{
				openCellList[0].SetRawColor("two");
			}
		}
	}
	else if (state == State.False && !isTutorial)
	{
		dontTouch.SetActive(true);
		
		StartCoroutine(Dead(cell));
	}
	// Tutorial
	if (isTutorial)
	{
		return State.None;
	}
	return state;
	}
	
	//-----
	
	private void MoveFinish_DistanceMode()
	{
		ShowTutorial();
		
		isMove = false;
		factor_Move = 0;
		tempY_Move = toY_Move;
		
		if (WJData.Mode == GameMode.Distance)
		{
		// The final tap: scroll one more row through the result animation before showing the
		// score.
		if (curCount == maxCount)// 完成
		{		
			isBegin = false;
			
			dontTouch.SetActive(true);
		
			isShowResult = true;
			factor_ShowResult = 0;
			factorSpeed_ShowResult = 1f/duration_ShowResult;
			fromY_ShowResult = toY_Move;
			toY_ShowResult = fromY_ShowResult - distance_y;
		}	
		else
		{
			// With no rows left, the finish panel is parked just above the top row under
			// cellParent, so it scrolls into view; returning early keeps the last rows from being
			// recycled.
			if (leftCount == 0)// 将completePanel放入窗口里
			{
				if (isShowFinishPanel)
				{
					isShowFinishPanel = false;
					
					finishPanel.transform.parent = cellParent;
			
					// Puts the panel's lower edge on the top row's upper edge: row y plus half the
					// row height plus half the screen height.
					finishPanel.transform.localPosition = new Vector3(0, cellList[cellList.Count - 1].transform.localPosition.y + (cellList[cellList.Count - 1].Height + screenHeight) / 2, 0);
					
					mSpriteBG_Finish.width = (int)screenWidth + cellBorderX;
					mSpriteBG_Finish.height = (int)screenHeight + cellBorderY;
					if (!mSpriteBG_Finish.gameObject.activeSelf)
					{
						mSpriteBG_Finish.gameObject.SetActive(true);
					}

					infoPanel_Finish.transform.parent = finishPanel.transform;
					infoPanel_Finish.transform.localPosition = new Vector3(0, 0, infoPanel_Finish.transform.localPosition.z);
		
					if (!finishPanel.activeSelf)
					{
						finishPanel.SetActive(true);
					}
					if (infoPanel_Finish.activeSelf)
					{
						infoPanel_Finish.SetActive(false);
					}
				}
				return;
			}
			
			RecycleFirstColum();
		}
		}
		else if (WJData.Mode == GameMode.Time) // Zen	
		{
			// Run mode recycles in RecordInfo instead.
			RecycleFirstColum();
		}
	}
	
	//-----
	
	private void RecordInfo()
	{
		// Stops once the rows scrolled exceed the correct taps, meaning an untapped row has
		// passed; the grid then eases back up one row.
		if (totalRecordCount_RunMode >= totalNumber + 1)
		{
			isRunMode = false;
			curTime_RunMode = 0;
			
			dontTouch.SetActive(true);
			
			isRunFinish = true;
			factor_RunFinish = 0;
			factorSpeed_RunFinish = 1f/duration_RunFinish;
			fromPos_RunFinish = cellParent.localPosition;
			toPos_RunFinish = new Vector3(cellParent.localPosition.x, cellParent.localPosition.y + distance_y, cellParent.localPosition.z);
		}
		else
		{
			// Example with recordCount 50 and reduce 0.1: after 50 taps the row time drops from
			// 0.5 to 0.4, after 100 more to 0.3, after 200 more to 0.2, and it never goes below
			// minPerDuartion_RunMode.
			if (curRecordCount_RunMode != 0 && curRecordCount_RunMode % tempRecordCount_RunMode == 0)
			{
				tempRecordCount_RunMode *= 2;
				
				tempPerDuration_RunMode -= perDuartionReduceFactor_RunMode;
				tempPerDuration_RunMode = Mathf.Clamp(tempPerDuration_RunMode, minPerDuartion_RunMode, 10);
				
				speed_RunMode = distance_y / tempPerDuration_RunMode;
				
				curRecordCount_RunMode = 0;
			}
			
			RecycleFirstColum();
		}
		
		totalRecordCount_RunMode ++;
	}
	
	//-----
	
	private IEnumerator Dead(Cell cell)
	{
	// Halts the clock, moves and scrolling first so nothing changes while the cell blinks red.
	isBegin = false;
	
	isMove = false;
	
	isRunMode = false;
	curTime_RunMode = 0;
		
	label_ShowTime.text = string.Empty;
	
	cell.Glint(duration_deadGlint, times_Glint, new Color(1f, 0f, 0f, 1f));
	
	// Waits for the blink plus half a second before the end panel grows.
	yield return new WaitForSeconds(duration_deadGlint + 0.5f);
	
	mSpriteBG_Dead.color = color_Dead;
	isDeadMode = true;
	
	PlayDeadAnim(cell.transform.position, cell.Width, cell.Height);
	}
	
	//-----
	
	private IEnumerator RunStop(Cell cell)
	{
	isBegin = false;
	
	isMove = false;

	label_ShowTime.text = string.Empty;
	
	// Blinks grey instead of red and ends with the Run mode color and a normal result.
	cell.Glint(duration_deadGlint, times_Glint, new Color(0.5f, 0.5f, 0.5f, 1f));
	
	yield return new WaitForSeconds(duration_deadGlint + 0.5f);
	
	mSpriteBG_Dead.color = color_RunMode;
	isDeadMode = false;
	
	PlayDeadAnim(cell.transform.position, cell.Width, cell.Height);
	}
	
	//-----
	
	private void Stop()
	{
	isBegin = false;
	
	isMove = false;
	
	label_ShowTime.text = string.Empty;
	
	mSpriteBG_Dead.color = color_TimeMode;
	isDeadMode = false;
	
	// Time-out has no failed cell, so the panel grows from the origin at one cell's size.
	PlayDeadAnim(Vector3.zero, cellList[0].Width, cellList[0].Height);
	}
	
	//-----
	
	private State CheckCell(Cell cell)
	{
	// An empty list means no target exists, and the tap is ignored.
	if (openCellList.Count == 0)
	{	
		Debug.LogWarning("CheckCell | Error : openCellList.Count == 0!");
		
		return State.None;
	}
	
	for (int i = 0; i < openCellList.Count; i++)
	{
		if (openCellList[i] == cell)
		{
			// Only the lowest untapped open cell counts; removing it makes the next row's cell the
			// target.
			if (i == 0)
			{					
				openCellList.RemoveAt(0);
				
				return State.True;
			}
			else
			{
				return State.None;
			}
		}
	}
	
	return State.False;
	}
	
	//-----
	
	private void PlayDeadAnim(Vector3 fromPos, int tempWidth, int tempHeight)
	{
	// The score info panel is moved onto the dead panel so it shows in whichever end panel
	// appears.
	infoPanel_Finish.transform.parent = deadPanel.transform;
	infoPanel_Finish.transform.localPosition = new Vector3(0, 0, infoPanel_Finish.transform.localPosition.z);
	
	
	isDead = true;
	factor_Dead = 0;
	factorSpeed_Dead = 1f/duration_Dead;
	fromPos_Dead = fromPos;
	toPos_Dead = Vector3.zero;
	fromX_Dead = tempWidth;
	toX_Dead = screenWidth + cellBorderX;
	fromY_Dead = tempHeight;
	toY_Dead = screenHeight + cellBorderY;
	
	mSpriteBG_Dead.width = tempWidth;
	mSpriteBG_Dead.height = tempHeight;
	mSpriteBG_Dead.transform.position = fromPos;
	mSpriteBG_Dead.gameObject.SetActive(true);
	}
	
	//-----
	
	private void ShowScore(bool isFinish)
	{
	if (!infoPanel_Finish.activeSelf)
	{
	infoPanel_Finish.SetActive(true);
	}
		
	if (WJData.Mode == GameMode.Distance)
	{
		if (!isFinish)
		{
		    result.SetActive(false);
		    newScore.SetActive(false);
			failed.SetActive(true);
		}
		else
		{
			// The default of 1000000 makes the first finished run always a new best.
			float tempMinTime = PlayerPrefs.GetFloat("minTime", 1000000);
			if (totalTime < tempMinTime)// New
			{
				// Stored truncated to milliseconds, for example 12.3456 becomes 12.345, and
				// reported as the integer 12345.
				float tempTime = (int)(totalTime * 1000) / 1000f;
				PlayerPrefs.SetFloat("minTime", tempTime);
				Social.ReportScore((int)(totalTime * 1000), "minTime", null);
			
				label_NewScore.text = totalTime.ToString("f3");
				failed.SetActive(false);
			    result.SetActive(false);
			    newScore.SetActive(true);
			}
			else
			{
				label_HighScore_Finish.text = tempMinTime.ToString() + "\"";
				failed.SetActive(false);
			    newScore.SetActive(false);
			    result.SetActive(true);
			}
		}
	}
	else if (WJData.Mode == GameMode.Time || WJData.Mode == GameMode.Run)
	{
		// Time and Run modes keep separate best scores under their own keys.
		int tempScore = WJData.Mode == GameMode.Time ? PlayerPrefs.GetInt("maxScore", 0) : PlayerPrefs.GetInt("maxRunScore", 0);
		if (totalScore > tempScore)// New
		{
			if (WJData.Mode == GameMode.Time)
			{
				PlayerPrefs.SetInt("maxScore", totalScore);
				Social.ReportScore(totalScore, "maxScore", null);
			}
			else
			{
				PlayerPrefs.SetInt("maxRunScore", totalScore);
				Social.ReportScore(totalScore, "maxRunScore", null);
			}
			
			label_NewScore.text = totalScore.ToString();
			failed.SetActive(false);
		    result.SetActive(false);
		    newScore.SetActive(true);
		}
		else
		{
			label_HighScore_Finish.text = tempScore.ToString();
			failed.SetActive(false);
		    newScore.SetActive(false);
		    result.SetActive(true);
		}
	}
	
	label_Score_Finish.text = WJData.Mode == GameMode.Distance ? totalTime.ToString("f3") + "\"" : totalScore.ToString();
	
		
	string tempTitle = string.Empty;
	if(WJData.Mode == GameMode.Distance)
	{
		tempTitle = "Classic";
	}
	else if (WJData.Mode == GameMode.Time)
	{
		tempTitle = "Zen";
	}
	else if (WJData.Mode == GameMode.Run)
	{
		tempTitle = "Arcade";
	}
	label_Title_Finish.text = tempTitle;
	
	// An interstitial is requested every time a result is shown.
	ChartboostAndroid.showInterstitial(CBLocation.ItemStore);
	}
	//-----
	
	private void PlayAnim()
	{
	// If a move is still running, it is finished and snapped to its target first, so quick taps
	// add up to whole rows.
	if (isMove)
	{
		MoveFinish_DistanceMode();
		cellParent.localPosition = new Vector3(cellParent.localPosition.x, toY_Move, cellParent.localPosition.z);
	}
	isMove = true;
	
	factor_Move = 0;
	factorSpeed_Move = 1f/duration_Move;
	fromY_Move = cellParent.localPosition.y;
	// Every move goes one row down from the current position.
	toY_Move = fromY_Move - distance_y;
	
	}
	
	//-----
	
	private void Button_Test()
	{
	StartCoroutine(Button_TestAsync());
	}
	private IEnumerator Button_TestAsync()
	{
		dontTouch.SetActive(true);
		// Taps the current target maxCount times at testInterval spacing.
		for (int i = 0; i < maxCount; i++)
		{
		openCellList[0].Click();
		yield return new WaitForSeconds(testInterval);
		}
		
		dontTouch.SetActive(false);
	}
	
	//-----
	
	private void Button_Resume()
	{
	// Reset must run first so flags and counters are clear before RandomInit rebuilds the grid.
	Reset();
	RandomInit();
	}
	
	//-----
	
	private void Button_Return()
	{
	if (!dontTouch.activeSelf)
	{
		dontTouch.SetActive(true);
	}
	Application.LoadLevel("First");
	}
	
	//-----
	
	private void Button_FaceBook()
	{
	Debug.Log("Button_FaceBook");
		// With a valid session it posts; otherwise it asks for a login with email read permission.
		bool tempLogined = FacebookAndroid.isSessionValid();
		
		if (tempLogined)
		{
			FacebookUIManager.Self.PostMessage();
		}	
		else
		{
			string[] requestPermissions = new string[] { "email" };     
			FacebookAndroid.loginWithReadPermissions(requestPermissions);
		}
	}
	
	//-----
	
	private void Reset()
	{
	isMove = false;
	factor_Move = 0;	
	
	isDead = false;
	factor_Dead = 0;
	
	isShowFinishPanel = true;
	
	totalTime = 0;
	
	isBegin = false;
	
	curCount = 0;
	
	label_ShowTime.text = string.Empty;
	
	isTimeMode = false;
	
	isDeadMode = false;
	
	isRunMode = false;
	isBegin_RunMode = false;
	curTime_RunMode = 0;
	curRecordCount_RunMode = 0;
	totalRecordCount_RunMode = 0;
	
	isRunFinish = false;
	factor_RunFinish = 0;
	
	tempPerDuration_RunMode = perDuration_RunMode;
	speed_RunMode = distance_y / tempPerDuration_RunMode;
	
	curColliderZ = maxColliderZ;
	curNumber = minNumber;
	
	isShowResult = false;
	factor_ShowResult = 0;
	
	totalNumber = 0;
	
	tempRecordCount_RunMode = recordCount_RunMode;
	
	// Same row budget as Awake.
	leftCount = maxCount - raw * 2 + 1;
	
	totalScore = 0;
	label_Score_Finish.text = string.Empty;
	
	mSpriteBG_Finish.gameObject.SetActive(false);
	mSpriteBG_Dead.gameObject.SetActive(false);
	
	if (dontTouch.activeSelf)
	{
		dontTouch.SetActive(false);
	}
	
	// Puts the existing cells back on the grid and closes them; RandomInit then recycles them.
	for (int i = 0; i < cellList.Count; i++)
	{
		cellList[i].transform.localPosition = new Vector3(begin_x + i % column * distance_x, begin_y + i / column * distance_y, 0);
		cellList[i].Close();
	}
	cellParent.localPosition = Vector3.zero;
	
	if (infoPanel_Finish.activeSelf)
	{
	infoPanel_Finish.SetActive(false);
	}
	
	if (finishPanel.activeSelf)
	{
	finishPanel.SetActive(false);
	}
	// Moves the finish panel back under the window so it no longer scrolls with the grid.
	finishPanel.transform.parent = windowTrans;
	}
}
