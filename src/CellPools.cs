/*
 * A singleton pool of Cell objects, set up in Awake. GetSingleCell takes the oldest pooled cell or
 * instantiates a new inactive one. InstancleCell pre-fills the pool by creating a cell and calling
 * its Recycle, which calls RecycleCell.
 */
using UnityEngine;
using System.Collections.Generic;

public class CellPools : MonoBehaviour {
	public GameObject cellObj;

	static CellPools self;		// CellPools自身
	public static CellPools Self {
		get { return self; }
	}

	List<Cell> cellList;		// cell集合
	public List<Cell> CellList {
		get { return cellList; }
	}
	
	Cell tempCell;
	GameObject tempObj;
	
	/// <summary>
	/// Grows with every instantiation so that each cell gets its own name.
	/// </summary>
	int index;

	void Awake() {
		self = this;
		cellList = new List<Cell>();
	}
	
	public Cell GetSingleCell() {
		if (cellList.Count > 0) {
			tempCell = cellList[0];
			cellList.RemoveAt(0);
		} else {
			tempObj = Instantiate(cellObj) as GameObject;
			tempObj.name = "Cell_" + index++;
			if (tempObj.activeSelf) {
				tempObj.SetActive(false);
			}
			tempCell = tempObj.GetComponent<Cell>();
		}
		
		return tempCell;
	}
	
	public void InstancleCell() {
		tempObj = Instantiate(cellObj) as GameObject;
		tempObj.name = "Cell_" + index++;
		tempCell = tempObj.GetComponent<Cell>();
		tempCell.Recycle();
	}
	
	public void RecycleCell(Cell cell) {
		cellList.Add(cell);
	}
}
