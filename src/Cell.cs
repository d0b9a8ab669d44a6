/*
 * A reusable grid cell that shows a number, asks Managers.Self to judge each click and recolours
 * itself from the result. Open shows the cell's own score and SetErrorNumber shows a decoy derived
 * from the correct number, while Stone makes the cell inert. Close clears state before a pooled
 * cell is reused, and Recycle hands it back to CellPools. Update drives an optional colour pulse
 * that Glint starts.
 */
using UnityEngine;
using System.Collections.Generic;

public class Cell : MonoBehaviour {
	public UILabel label;
	public UISprite mSprite;
	public BoxCollider mCollider;
	/// <summary>
	/// Verdict from the last Click; only State.True locks the cell.
	/// </summary>
	State mState;
	NumberMode tempMode;
	ColorRaw tempColorRaw;

	/// <summary>
	/// Set by a correct click or by Stone; while true, Click does nothing.
	/// </summary>
	bool isClick;
	int tempCorrectNumber;

	/// <summary>
	/// Points the cell holds; Open sets them and Reset puts them back to zero.
	/// </summary>
	int selfScore;
	public int SelfScore {
		get { return selfScore; }
	}
	
	int tempRandom;

	// 闪烁动画
	bool isGlint;
	float factor_Glint;
	float tempFactor_Glint;
	float factorSpeed_Glint;
	Color fromColor_Glint;
	Color toColor_Glint;
	Color tempColor_Glint;
	int leftTimes_Glint;

	/// <summary>
	/// Cells of the same row that SetRawColor recolours together with this one.
	/// </summary>
	List<Cell> otherCellInRawList = new List<Cell>();
	
	// Update is called once per frame
	void Update () {
		if (isGlint) {
			// Each pulse takes 1/factorSpeed_Glint seconds; Sin(PI*f) rises 0→1→0, so the colour
			// goes from→to→from.
			factor_Glint += Time.deltaTime * factorSpeed_Glint;
			factor_Glint = Mathf.Clamp01(factor_Glint);
			tempFactor_Glint = Mathf.Sin(Mathf.PI * factor_Glint);
			tempColor_Glint = (1 - tempFactor_Glint) * fromColor_Glint + tempFactor_Glint * toColor_Glint;
			
			if (factor_Glint >= 1) {
				// leftTimes starts at times_Glint and the stop happens on the pulse after it
				// reaches 0, so times_Glint=2 gives three pulses.
				if (leftTimes_Glint == 0) {
					isGlint = false;
				} else {
					leftTimes_Glint -= 1;
				}
				factor_Glint = 0;
			}
			
			mSprite.color = tempColor_Glint;
		}
	}

	public int Width {
		get { return mSprite == null ? 0 : mSprite.width; }
	}
	public int Height {
		get { return mSprite == null ? 0 : mSprite.height; }
	}

	public void Glint(float duration, int times_Glint, Color fromColor) {
		isGlint = true;
		factor_Glint = 0;
		// For duration 1 and times 2 the speed is 2 per second, so each pulse lasts 0.5 s.
		factorSpeed_Glint = 1f * times_Glint / duration;
		leftTimes_Glint = times_Glint;
		fromColor_Glint = fromColor;
		toColor_Glint = Managers.Self.color_Normal;
	}
	
	public void SetScale(int width, int height) {
		mSprite.width = width - Managers.Self.cellBorderX;
		mSprite.height = height - Managers.Self.cellBorderY;
	}

	public void SetOtherCellInRaw(Cell otherCell) {
		otherCellInRawList.Add(otherCell);
	}

	// 开启cell
	public void Open(int z, int number) {
		// The open collider is 1.5 times the sprite and shifted a quarter-height up and -z deep;
		// Stone, Close and a correct Click shrink it back to sprite size at the origin.
		mCollider.center = new Vector3(0, mSprite.height * 0.25f, -z);
		mCollider.size = new Vector3(mSprite.width * 1.5f, mSprite.height * 1.5f, 0);
		label.color = Managers.Self.labelColor_Normal;
		selfScore = number;
		label.text = number.ToString();
	}

	// 将cell设置为石头
	public void Stone() {
		mSprite.color = Managers.Self.color_Stone;
		mCollider.center = Vector3.zero;
		mCollider.size = new Vector3(mSprite.width, mSprite.height, 0);
		isClick = true;
		label.text = string.Empty;
	}

	// 开启cell时的不会重新new一个cell，而是直接在现有cell中进行操作
	// 先close掉cell
	public void Close() {
		mSprite.color = Managers.Self.color_Normal;
		mCollider.center = Vector3.zero;
		mCollider.size = new Vector3(mSprite.width, mSprite.height, 0);
		Reset();
	}
	
	public void SetColor(ColorRaw colorRaw) {
		switch(colorRaw) {
		case ColorRaw.Normal:
			mSprite.color = Managers.Self.color_Normal;
			break;
		case ColorRaw.One:
			mSprite.color = Managers.Self.color_One;
			break;
		case ColorRaw.Two:
			mSprite.color = Managers.Self.color_Two;
			break;
		}
	}

	public void SetRawColor(string mode) {
		// Only the exact string "one" selects One; anything else selects Two.
		tempColorRaw = mode.Equals("one") ? ColorRaw.One : ColorRaw.Two;
		for (int i = 0; i != otherCellInRawList.Count; ++i) {
			otherCellInRawList[i].SetColor(tempColorRaw);
		}
		SetColor(tempColorRaw);
	}

	public void Click() { // 对cell进行点击时会触发
		if (isClick)
			return;
		
		if (Managers.Self != null) {
			mState = Managers.Self.Click(this);
			// A correct answer locks the cell, but a wrong one only recolours it and it can still
			// be clicked.
			if (mState == State.True) {
				mSprite.color = Managers.Self.color_True;
				isClick = true;
				mCollider.center = Vector3.zero;
				mCollider.size = new Vector3(mSprite.width, mSprite.height, 0);
			} else if (mState == State.False) {
				mSprite.color = Managers.Self.color_False;
			}
		}
	}

	public void SetErrorNumber(ref List<NumberMode> tempModeList, int correctNumber) {
		tempCorrectNumber = correctNumber;
		// Removing the chosen mode from the shared list gives every decoy that draws from it a
		// different mode.
		tempRandom 	= Random.Range(0, tempModeList.Count);
		tempMode 	= tempModeList[tempRandom];
		tempModeList.RemoveAt(tempRandom);
		
		switch(tempMode) {
		case NumberMode.M2:
			tempCorrectNumber *= 2;
			break;
		case NumberMode.D2:
			// Integer halving rounds down, for example 7 gives 3.
			tempCorrectNumber /= 2;
			break;
		case NumberMode.Random:
			do {
				// Unity's integer Range excludes its upper bound, so correctNumber 10 draws from 6
				// to 19, and any draw of 10 itself is repeated.
				tempCorrectNumber = Random.Range(correctNumber / 2 + 1, correctNumber * 2);
			} while (correctNumber == tempCorrectNumber);
			break;
		}
		
		label.color = Managers.Self.labelColor_Normal;
		label.text = tempCorrectNumber.ToString();
	}
	
	void Reset() {
		isGlint = false;
		factor_Glint = 0;
		isClick = false;
		selfScore = 0;
		label.text = string.Empty;
	}
	
	public void Recycle() { // cell回收之后会将cell的父类变成CellPools
		if (gameObject.activeSelf) {
			gameObject.SetActive(false);
		}
		// The peer links are dropped so they do not carry over to the cell's next use.
		otherCellInRawList.Clear();
		transform.parent = CellPools.Self.transform;
		CellPools.Self.RecycleCell(this);
	}
}
